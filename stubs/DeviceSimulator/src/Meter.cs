// Meter stand-in: the state of the simulated flow meter and its answers to discovery, login and
// every command GalriTra sends over MQTT.
using GC.DolphinProtocol.Application;
using GC.DolphinProtocol.Application.Command;
using GC.DolphinProtocol.Application.Entity;
using GC.DolphinProtocol.Discovery;
using GC.DolphinProtocol.Discovery.Command;
using GalriTra.Util.Extension;
using GalriTra.Util.Security;
using MQTTnet;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace DeviceSimulator
{
    /// <summary>
    /// One meter: it checks each request as a meter does (check value, MAC keyed by
    /// Md5(password + Random)) and answers from its own state: live values that move with time, a
    /// configuration changed by ConfigChange and taken over by ConfigLoad, users, alarm and event
    /// logs, waveforms, historical records, Modbus and analog calibration tables.
    /// </summary>
    public class Meter
    {
        private static readonly string[] HistoryProfile = { "Time", "Flow", "VELOCITY", "SOS", "Temperature", "Pressure" };
        private static readonly string[] ModbusProfile = { "Description", "SlaveAddress", "FunctionCode", "StartAddr", "Enable", "DataType", "Unit", "DefaultValue", "MinValue", "MaxValue" };
        private static readonly Dictionary<string, string> ResetTypes = new Dictionary<string, string>
        {
            ["ResetTotalizers"] = "Totalizers",
            ["ResetBaseTotalizers"] = "BaseTotalizers",
            ["ResetEnergyTotalizers"] = "Energys",
            ["ResetMassTotalizers"] = "Mass",
        };

        private readonly object sync = new object();
        private string sn;
        private readonly string password;
        private readonly bool corruptCheck;
        private readonly DateTime started = DateTime.Now;
        private readonly string random = Security.Get32DigitHEXString();
        private string macKey;
        private IMqttClient mqttClient;

        private TimeSpan clockOffset;
        private JObject config;
        private JObject pendingConfig;
        private readonly List<UserListResponse.Body.UserInfoArgs> users = new List<UserListResponse.Body.UserInfoArgs>();
        private readonly Dictionary<string, string> userPasswords = new Dictionary<string, string>();
        private readonly List<AlarmLogResponse.Body.AlarmLogInfo> alarms = new List<AlarmLogResponse.Body.AlarmLogInfo>();
        private readonly List<ReadEventsResponse.Body.EventInfo> events = new List<ReadEventsResponse.Body.EventInfo>();
        private List<List<object>> modbusRows;
        private List<string> modbusProfile = ModbusProfile.ToList();
        private List<float> calMeasure = new List<float> { 4, 8, 12, 16, 20, 4, 8, 12, 16, 20 };
        private List<float> calAccurate = new List<float> { 4, 8, 12, 16, 20, 4, 8, 12, 16, 20 };
        private readonly Dictionary<string, double[]> totalizers = new Dictionary<string, double[]>
        {
            ["Totalizers"] = new double[] { 1200.5, 0, 1200.5, 0, 0, 0, 0, 0, 0 },
            ["BaseTotalizers"] = new double[] { 1150.2, 0, 1150.2, 0, 0, 0, 0, 0, 0 },
            ["Energys"] = new double[] { 45210, 0, 45210, 0, 0, 0, 0, 0, 0 },
            ["Mass"] = new double[] { 860.4, 0, 860.4, 0, 0, 0, 0, 0, 0 },
        };
        private int waveformA;
        private int waveformB = 8;

        public Meter(string sn, string password, bool corruptCheck)
        {
            this.sn = sn;
            this.password = password;
            this.corruptCheck = corruptCheck;
            config = new JObject
            {
                ["SerialNumber"] = sn,
                ["DeviceModel"] = "TUS_6_4",
                ["DeviceName"] = "Meter stand-in",
                ["Company"] = "",
                ["TimeZone"] = 480,
                ["NumberPaths"] = 4,
                ["Diam"] = 0.095,
                ["Y"] = new JArray(0.0384, 0.0147, -0.0147, -0.0384, 0, 0, 0, 0),
                ["Lff"] = new JArray(0.07, 0.11, 0.11, 0.07, 1, 1, 1, 1),
                ["Thresh1"] = new JArray(0.3, 0.3, 0.3, 0.3, 0.3, 0.3, 0.3, 0.3),
            };
            pendingConfig = (JObject)config.DeepClone();
            users.Add(new UserListResponse.Body.UserInfoArgs { Name = "Admin", Level = "Administrator" });
            users.Add(new UserListResponse.Body.UserInfoArgs { Name = "Service", Level = "Maintenance" });
            var t0 = started.AddHours(-2);
            alarms.Add(new AlarmLogResponse.Body.AlarmLogInfo { Index = 1, Log = 100, Time = Text(t0.AddMinutes(5)), ClearTime = Text(t0.AddMinutes(9)), Ack = 1 });
            alarms.Add(new AlarmLogResponse.Body.AlarmLogInfo { Index = 2, Log = 30105, Time = Text(t0.AddMinutes(30)), ClearTime = "Null", Ack = 0 });
            alarms.Add(new AlarmLogResponse.Body.AlarmLogInfo { Index = 3, Log = 40312, Time = Text(t0.AddMinutes(60)), ClearTime = "Null", Ack = 0 });
            for (int i = 1; i <= 5; i++)
            {
                events.Add(new ReadEventsResponse.Body.EventInfo { Index = i, Time = Text(t0.AddMinutes(20 * i)), Event = i, Description = $"Event {i}" });
            }
            modbusRows = Enumerable.Range(0, 32).Select(i => new List<object> { $"Register {i + 1}", 1, 3, 100 + 2 * i, i < 4 ? 1 : 0, 9, "", 0f, 0f, 100f }).ToList();
        }

        /// <summary>
        /// Answers a Discover with this meter's SN and its Random, and a LogIn whose SN and
        /// encrypted password match; a good login connects to the named broker before it is
        /// answered. Frames that fail their check are dropped.
        /// </summary>
        public string Discovery(string frame)
        {
            // A serial number changed by ConfigLoad is the meter's own from its next discovery on.
            sn = (string)config["SerialNumber"];
            string json = DiscoveryProtocolFactory.GetJsonInReceiveMessage(frame);
            if (json.Contains("Error"))
            {
                return null;
            }
            var message = DiscoveryProtocolFactory.Match(json);
            if (message is Discover)
            {
                return DiscoveryProtocolFactory.GetMessage<DiscoverAck, DiscoverAck.DiscoverAckInfo>(body =>
                {
                    body.SN = sn;
                    body.Random = random;
                    body.State = "Ready";
                    body.Name = "Meter stand-in";
                    body.Model = "TUS_6_4";
                    body.Comment = "loopback";
                });
            }
            if (message is LogIn logIn)
            {
                var body = logIn.Body;
                var user = users.FirstOrDefault(u => u.Name == body.User);
                string password = userPasswords.TryGetValue(body.User ?? "", out var own) ? own : this.password;
                string result = "OK";
                if (body.SN != sn)
                    result = "SNError";
                else if (body.EncryptedUserPassword != Security.SHA256Encrypt(password + random))
                    result = "PasswordError";
                else if (user == null)
                    result = "UserError";
                if (result == "OK")
                {
                    macKey = Security.Md5Encrypt(password + random);
                    string mqttPassword = Decrypt(body.EncryptedMQTTPassword, Security.Md5Encrypt(password + body.RandomKey));
                    // On the broker before the ack: the program's first command follows the ack.
                    ConnectAsync(body.MQTT_IP, body.MQTT_PORT, mqttPassword).Wait();
                }
                return DiscoveryProtocolFactory.GetMessage<LogInAck, LogInAck.LoginAckInfo>(ack =>
                {
                    ack.SN = sn;
                    ack.Result = result;
                    ack.YourLevel = user?.Level;
                });
            }
            return null;
        }

        /// <summary>
        /// AES-128-ECB with PKCS7 padding, the key being the 16 bytes of a 32-hex-digit MD5 value:
        /// the reverse of what the program does to the MQTT and user passwords.
        /// </summary>
        private static string Decrypt(string cipherHex, string keyHex)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Convert.FromHexString(keyHex);
                return Encoding.UTF8.GetString(aes.DecryptEcb(Convert.FromHexString(cipherHex), PaddingMode.PKCS7));
            }
        }

        private async Task ConnectAsync(string host, int port, string mqttPassword)
        {
            try
            {
                if (mqttClient != null)
                {
                    mqttClient.Dispose();
                }
                var client = new MqttClientFactory().CreateMqttClient();
                client.ApplicationMessageReceivedAsync += async e =>
                {
                    string reply = Answer(e.ApplicationMessage.ConvertPayloadToString());
                    if (reply != null)
                    {
                        await client.PublishStringAsync($"FromUFM/{sn}", reply);
                    }
                };
                await client.ConnectAsync(new MqttClientOptionsBuilder().WithTcpServer(host, port).WithCredentials(sn, mqttPassword).WithClientId(sn).Build());
                await client.SubscribeAsync($"ToUFM/{sn}");
                mqttClient = client;
                Console.WriteLine($"Meter {sn} connected to {host}:{port}");
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"Meter {sn} cannot connect to {host}:{port}: {ex.Message}");
            }
        }

        /// <summary>
        /// Checks the frame and answers it. A wrong check value or MAC, or an unknown command, gets
        /// a reply with that error as its Result; only HeartBeat may come without a MAC.
        /// </summary>
        public string Answer(string frame)
        {
            var lines = frame.Split(new string[] { "\r\n" }, StringSplitOptions.None);
            string json = lines.Last();
            JObject body;
            try
            {
                body = JObject.Parse(json)["Request"] as JObject;
            }
            catch (Exception)
            {
                return null;
            }
            if (body == null)
            {
                return null;
            }
            string cmd = (string)body["cmd"];
            int id = (int?)body["ID"] ?? 0;
            if (ApplicationProtocolFactory.GetJsonInReceiveMessage(frame).Contains("JsonError"))
            {
                return Error(cmd, id, "CheckValueError");
            }
            string mac = lines.FirstOrDefault(l => l.StartsWith("MAC:"))?.Substring(4);
            if (mac == null ? cmd != "HeartBeat" : macKey == null || mac != json.ToHMACSHA256AsString(macKey))
            {
                return Error(cmd, id, "MACError");
            }
            lock (sync)
            {
                return Handle(ApplicationProtocolFactory.FromJson(json), id) ?? Error(cmd, id, "UnknownCommand");
            }
        }

        private string Handle(IApplication request, int id)
        {
            switch (request)
            {
                case HeartBeatRequest _:
                    return Reply<HeartBeatResponse, HeartBeatResponse.Body>(id, null);
                case LogoutRequest _:
                    return Reply<LogoutResponse, LogoutResponse.Body>(id, null);
                case ZeroMeterRequest _:
                    return Reply<ZeroMeterResponse, ZeroMeterResponse.Body>(id, null);
                case ForceCurrentRequest _:
                    return Reply<ForceCurrentResponse, ForceCurrentResponse.Body>(id, null);
                case ForceFrecencyRequest _:
                    return Reply<ForceFrecencyResponse, ForceFrecencyResponse.Body>(id, null);
                case COMBoardIntoTestModeRequest _:
                    return Reply<COMBoardIntoTestModeResponse, COMBoardIntoTestModeResponse.Body>(id, null);
                case UserListRequest _:
                    return Reply<UserListResponse, UserListResponse.Body>(id, b => b.UserList = users.ToList());
                case AddUserRequest add:
                    return AddUser(id, add.Request.UserInfo);
                case DeleteUserRequest delete:
                    return DeleteUser(id, delete.Request.UserInfo?.Select(u => u.Name).ToList() ?? new List<string>());
                case ChangeUserPasswordRequest change:
                    if (!users.Any(u => u.Name == change.Request.UserInfo?.Name))
                        return Error("ChangeUserPassword", id, "UserNotFound");
                    userPasswords[change.Request.UserInfo.Name] = Decrypt(change.Request.UserInfo.EncryptedPassword, macKey);
                    return Reply<ChangeUserPasswordResponse, ChangeUserPasswordResponse.Body>(id, null);
                case ReadAllLiveDataRequest _:
                    return Reply<ReadAllLiveDataResponse, ReadAllLiveDataResponse.Body>(id, b => b.Data = LiveData());
                case ReadConfigRequest _:
                    return Reply<ReadConfigResponse, ReadConfigResponse.Body>(id, b => b.Data = config);
                case ConfigChangeRequest change:
                    if (change.Request.Data == null)
                        return Error("ConfigChange", id, "DataError");
                    pendingConfig.Merge(change.Request.Data, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
                    return Reply<ConfigChangeResponse, ConfigChangeResponse.Body>(id, null);
                case ConfigLoadRequest load:
                    if (load.Request.Data?.Action != "Load")
                        return Error("ConfigLoad", id, "ActionError");
                    config = (JObject)pendingConfig.DeepClone();
                    return Reply<ConfigLoadResponse, ConfigLoadResponse.Body>(id, null);
                case ReadAllFixedDataRequest _:
                    return Reply<ReadAllFixedDataResponse, ReadAllFixedDataResponse.Body>(id, b => b.Data = FixedData());
                case SelectWaveformPathRequest select:
                    waveformA = select.Request.ARecordWaveformPath;
                    waveformB = select.Request.BRecordWaveformPath;
                    return Reply<SelectWaveformPathResponse, SelectWaveformPathResponse.Body>(id, null);
                case ReadWaveformRequest _:
                    return Reply<ReadWaveformResponse, ReadWaveformResponse.Body>(id, b => b.Waveform = Waveform());
                case HistoricalDataRequest historical:
                    return Historical(id, historical.Request);
                case HistoricalDataByTimeRequest byTime:
                    return HistoricalByTime(id, byTime.Request.Type, Parse(byTime.Request.StartTime), Parse(byTime.Request.EndTime));
                case AlarmLogRequest alarmLog:
                    return Reply<AlarmLogResponse, AlarmLogResponse.Body>(id, b => b.LogList = alarms.Skip(alarmLog.Request.StartIndex).Take(alarmLog.Request.ReadCount).ToList());
                case AlarmLogInfoRequest _:
                    return Reply<AlarmLogInfoResponse, AlarmLogInfoResponse.Body>(id, b => b.LogList = alarms.Where(a => a.Ack == 0).ToList());
                case FilterAlarmLogsRequest filterAlarms:
                    return FilterAlarms(id, filterAlarms.Request.Request);
                case AckAlarmRequest ack:
                    return AckAlarm(id, ack.Request.IndexList ?? new List<int>());
                case ReadEventsRequest readEvents:
                    return Reply<ReadEventsResponse, ReadEventsResponse.Body>(id, b =>
                    {
                        b.EventFields = new List<string> { "Index", "Time", "Event", "Description" };
                        b.Events = events.Skip(readEvents.Request.StartIndex).Take(readEvents.Request.ReadCount)
                            .Select(e => new List<object> { e.Index, e.Time, e.Event, e.Description }).ToList();
                    });
                case FilterEventLogsRequest filterEvents:
                    return FilterEvents(id, filterEvents.Request.Request);
                case DelectEventRequest delect:
                    if (events.RemoveAll(e => e.Index == delect.Request.Index) == 0)
                        return Error("DelectEvent", id, "IndexError");
                    return Reply<DelectEventResponse, DelectEventResponse.Body>(id, null);
                case SetTimeRequest setTime:
                    if (!DateTime.TryParseExact(setTime.Request.DateTimeString, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime time))
                        return Error("SetTime", id, "TimeError");
                    clockOffset = time - DateTime.Now;
                    return Reply<SetTimeResponse, SetTimeResponse.Body>(id, null);
                case ResetTotalizersRequest reset:
                    var values = reset.Request.Totalizers;
                    foreach (var totalizer in reset.Request.Type.Where(ResetTypes.ContainsKey).Select(type => totalizers[ResetTypes[type]]))
                    {
                        for (int i = 0; i < values.Count && i < totalizer.Length - 1; i++)
                        {
                            totalizer[i] = values[i];
                        }
                    }
                    return Reply<ResetTotalizersResponse, ResetTotalizersResponse.Body>(id, null);
                case ReadModbusMasterDeviceConfigListRequest _:
                    return Reply<ReadModbusMasterDeviceConfigListResponse, ReadModbusMasterDeviceConfigListResponse.Body>(id, b =>
                    {
                        b.Profile = modbusProfile;
                        b.ModbusMasterDeviceConfigList = modbusRows;
                    });
                case ChangeModbusMasterDeviceConfigListRequest changeModbus:
                    if (changeModbus.Request.Profile == null || changeModbus.Request.ModbusMasterDeviceConfigList == null)
                        return Error("ChangeModbusMasterDeviceConfigList", id, "DataError");
                    modbusProfile = changeModbus.Request.Profile;
                    modbusRows = changeModbus.Request.ModbusMasterDeviceConfigList;
                    return Reply<ChangeModbusMasterDeviceConfigListResponse, ChangeModbusMasterDeviceConfigListResponse.Body>(id, null);
                case ReadAnalogInputResultScalingCalListRequest _:
                    return Reply<ReadAnalogInputResultScalingCalListResponse, ReadAnalogInputResultScalingCalListResponse.Body>(id, b =>
                    {
                        b.Measure = calMeasure;
                        b.Accurate = calAccurate;
                    });
                case ChangeAnalogInputResultScalingCalListRequest changeCal:
                    if (changeCal.Request.Measure == null || changeCal.Request.Measure.Count != changeCal.Request.Accurate?.Count)
                        return Error("ChangeAnalogInputResultScalingCalList", id, "LengthError");
                    calMeasure = changeCal.Request.Measure;
                    calAccurate = changeCal.Request.Accurate;
                    return Reply<ChangeAnalogInputResultScalingCalListResponse, ChangeAnalogInputResultScalingCalListResponse.Body>(id, null);
                case DeviceSelfCheckRequest selfCheck:
                    // This meter has no HART module fitted.
                    if (selfCheck.Request.Items == "Hart")
                        return Error("DeviceSelfCheck", id, "NotFitted");
                    return Reply<DeviceSelfCheckResponse, DeviceSelfCheckResponse.Body>(id, null);
                default:
                    return null;
            }
        }

        private string AddUser(int id, AddUserRequest.Body.UserInfoArgs user)
        {
            if (user?.Name == null || users.Any(u => u.Name == user.Name))
            {
                return Error("AddUser", id, "UserExists");
            }
            users.Add(new UserListResponse.Body.UserInfoArgs { Name = user.Name, Level = user.Level });
            userPasswords[user.Name] = Decrypt(user.EncryptedPassword, macKey);
            return Reply<AddUserResponse, AddUserResponse.Body>(id, null);
        }

        private string DeleteUser(int id, List<string> names)
        {
            if (names.Count == 0 || names.Any(n => !users.Any(u => u.Name == n)))
            {
                return Error("DeleteUser", id, "UserNotFound");
            }
            users.RemoveAll(u => names.Contains(u.Name));
            return Reply<DeleteUserResponse, DeleteUserResponse.Body>(id, null);
        }

        private string AckAlarm(int id, List<int> indexList)
        {
            foreach (var alarm in alarms.Where(a => indexList.Contains(a.Index) && a.Ack == 0))
            {
                alarm.Ack = 2;
                alarm.ClearTime = Text(Now);
            }
            return Reply<AckAlarmResponse, AckAlarmResponse.Body>(id, b =>
            {
                b.Acked = indexList;
                b.AlarmActive = alarms.Where(a => a.Ack == 0).Select(a => a.Index).ToList();
            });
        }

        private string Historical(int id, HistoricalDataRequest.Body request)
        {
            int step = Math.Max(1, request.Step);
            var records = History(request.Type).Skip(request.StartIndex).Where((r, i) => i % step == 0).Take(request.Cnt).Select(r => r.ToList()).ToList();
            return Reply<HistoricalDataResponse, HistoricalDataResponse.Body>(id, b => b.HistoricalData = new HistoricalDataResponse.Body.HistoricalDataInfo
            {
                Profile = HistoryProfile.ToList(),
                Count = records.Count,
                Step = step,
                Type = request.Type,
                Records = records,
            });
        }

        private string HistoricalByTime(int id, string type, DateTime start, DateTime end)
        {
            var history = History(type);
            var indexes = Enumerable.Range(0, history.Count).Where(i => InRange((string)history[i][0], start, end)).ToList();
            return Reply<HistoricalDataByTimeResponse, HistoricalDataByTimeResponse.Body>(id, b =>
            {
                b.DataList = indexes.Select(i => new JObject(HistoryProfile.Select((name, c) => new JProperty(name, JToken.FromObject(history[i][c]))))).ToList();
                b.FirstIndex = indexes.Count == 0 ? 0 : indexes.First() + 1;
                b.LastIndex = indexes.Count == 0 ? 0 : indexes.Last() + 1;
            });
        }

        private string FilterAlarms(int id, FilterAlarmLogsRequest.Body.AlarmLogsRequest request)
        {
            var list = alarms.Where(a => InRange(a.Time, Parse(request?.StartTime), Parse(request?.EndTime))).ToList();
            return Reply<FilterAlarmLogsResponse, FilterAlarmLogsResponse.Body>(id, b =>
            {
                b.LogList = list;
                b.FirstAlarmLogIndex = list.FirstOrDefault()?.Index ?? 0;
                b.LastAlarmLogIndex = list.LastOrDefault()?.Index ?? 0;
            });
        }

        private string FilterEvents(int id, FilterEventLogsRequest.Body.EventLogsRequest request)
        {
            var list = events.Where(e => InRange(e.Time, Parse(request?.StartTime), Parse(request?.EndTime))).ToList();
            return Reply<FilterEventLogsResponse, FilterEventLogsResponse.Body>(id, b =>
            {
                b.LogList = list;
                b.FirstEventLogIndex = list.FirstOrDefault()?.Index ?? 0;
                b.LastEventLogIndex = list.LastOrDefault()?.Index ?? 0;
            });
        }

        /// <summary>
        /// Live values of the configured paths (NumberPaths); flow and velocity follow a slow sine
        /// of the meter clock, and the totalizers grow with it. Every field the program reads is
        /// sent: the per-path values, the meter and gas values, two analog inputs, two analog and
        /// frequency outputs and the 21 gas components.
        /// </summary>
        private JObject LiveData()
        {
            double seconds = (DateTime.Now - started).TotalSeconds;
            double wave = Math.Sin(seconds / 5);
            double meterVelocity = Math.Round(5 + wave, 3);
            double flow = Math.Round(150 + 30 * wave, 3);
            Func<int, double> velocity = p => Math.Round(5 + wave + p / 10.0, 3);
            foreach (var totalizer in totalizers.Values)
            {
                totalizer[0] += 0.1;
                totalizer[2] += 0.1;
            }
            var data = new JObject
            {
                ["Time"] = Text(Now),
                ["MeterState"] = 0,
                ["MCUState"] = 0,
                ["APUState"] = 0,
                ["FPGAState"] = 0,
                ["CloudComState"] = 0,
                ["Cksum"] = 0x5A3C,
                ["SWCksum"] = new JArray(0x1A2B, 0x3C4D, 0x5E6F, 0x7081),
                ["InputStates"] = new JArray(0, 0),
                ["InputStateRTD"] = 0,
                ["OutputStates"] = new JArray(0, 0),
                ["NumSamp"] = (int)seconds,
                ["PATHSTATE"] = new JArray(Paths(p => 0)),
                ["Events"] = new JArray(Paths(p => 0)),
                ["PercentGood"] = new JArray(Paths(p => 100)),
                ["SNRUp"] = new JArray(Paths(p => 60 + p)),
                ["SNRDn"] = new JArray(Paths(p => 61 + p)),
                ["SNRAvg"] = new JArray(Paths(p => 60.5 + p)),
                ["GainUp"] = new JArray(Paths(p => 40 + p)),
                ["GainDn"] = new JArray(Paths(p => 41 + p)),
                ["GainAvg"] = new JArray(Paths(p => 40.5 + p)),
                ["TUP"] = new JArray(Paths(p => 0.000592 + p * 0.000001)),
                ["TDOWN"] = new JArray(Paths(p => 0.000590 + p * 0.000001)),
                ["DELTAT"] = new JArray(Paths(p => 0.000002)),
                ["StdDev"] = new JArray(Paths(p => 0.00000001 * (1 + p))),
                ["StdDevPercent"] = new JArray(Paths(p => 0.5 + p / 10.0)),
                ["DTDevLim"] = new JArray(Paths(p => 0.00000006)),
                ["VELOCITY"] = new JArray(Paths(velocity)),
                ["Vnorm"] = new JArray(Paths(p => Math.Round(velocity(p) / meterVelocity, 4))),
                ["SOS"] = new JArray(Paths(p => 340.0 + p / 10.0)),
                ["Flow"] = new JArray(Paths(p => flow)),
                ["MeterVelocity"] = meterVelocity,
                ["MeterSOS"] = 340.2,
                ["AGASOS"] = 340.0,
                ["Temperature"] = 20.5,
                ["TempMB"] = 35.0,
                ["Pressure"] = 101.3,
                ["CalorificValues"] = 38.2,
                ["ZFactor"] = 0.998,
                ["Zf"] = 0.998,
                ["Zb"] = 0.9997,
                ["Density"] = 0.7,
                ["CorrectDensity"] = 0.68,
                ["Viscosity"] = 0.011,
                ["Reyn"] = Math.Round(260000 * meterVelocity),
                ["MeterFactor"] = 1.0,
                ["PF"] = 0.85,
                ["Swirl"] = 0.05,
                ["AR"] = 1.0,
                ["PB"] = 1.0,
                ["AnalogInputValueEngineeringUnits"] = new JArray(20.5, 101.3),
                ["AnalogInputValueEUCali"] = new JArray(20.5, 101.3),
                ["ScaledAnalogInputValuemA"] = new JArray(10.56, 12.1),
                ["RawAnalogInputValuemA"] = new JArray(10.57, 12.11),
                ["RTDInputValue"] = 20.5,
                ["RTDInputValue(ohms)"] = 107.99,
                ["RawRTDInputValue(ohms)"] = 108.0,
                ["AnalogOutputValueEngineeringUnits"] = new JArray(flow, meterVelocity),
                ["ScaledAnalogOutputValuemA"] = new JArray(4 + flow * 16 / 300, 4 + meterVelocity * 16 / 10),
                ["RawAnalogOutputValuemA"] = new JArray(4 + flow * 16 / 300, 4 + meterVelocity * 16 / 10),
                ["FrequencyOutputValueHz"] = new JArray(flow * 10, flow * 10),
                ["GCData"] = new JArray(0.02, 0.015, 0, 0, 0, 0, 0.9, 0.045, 0.012, 0.003, 0.003, 0, 0.001, 0.001, 0, 0, 0, 0, 0, 0, 0),
                ["CSQ"] = 23,
            };
            for (int range = 0; range < 10; range++)
            {
                data["Vnorm" + range] = new JArray(Paths(p => 1));
            }
            foreach (var totalizer in totalizers)
            {
                data[totalizer.Key] = new JArray(totalizer.Value);
            }
            return data;
        }

        /// <summary>
        /// 120 records of the given type (Second, Minute, Hour or Day; Minute when another) up to
        /// the start of the meter, one per step of that type.
        /// </summary>
        private List<object[]> History(string type)
        {
            var step = type == "Second" ? TimeSpan.FromSeconds(1) : type == "Hour" ? TimeSpan.FromHours(1) : type == "Day" ? TimeSpan.FromDays(1) : TimeSpan.FromMinutes(1);
            return Enumerable.Range(0, 120)
                .Select(i => new object[] { Text(started - step * (120 - i)), Paths(p => 100 + i + p), Paths(p => 5 + i / 100.0 + p / 10.0), Paths(p => 340 + p), 20 + i / 60.0, 101.3 })
                .ToList();
        }

        private ReadAllFixedDataResponse.Body.FixedDataInfo FixedData()
        {
            return new ReadAllFixedDataResponse.Body.FixedDataInfo
            {
                MCU = new[] { 1, 2, 3 },
                APU = new[] { 1, 0, 5 },
                FPGA = new[] { 2, 1, 0 },
                COM = new[] { 1, 2, 3 },
                MCUHw = new[] { 1, 0 },
                APUHw = new[] { 1, 65 },
                FPGAHw = new[] { 1, 0 },
                COMHw = new[] { 1, 0 },
                CSQ = "23",
                ICCID = "89860000000000000001",
                IMEI = "860000000000001",
                IMSI = "460000000000001",
                Latitude = (string)config["Latitude"] ?? "31.23",
                Longitude = (string)config["Longitude"] ?? "121.47",
                Company = (string)config["Company"],
                Address = (string)config["Address"] ?? "Loopback 1",
            };
        }

        /// <summary>
        /// Two received bursts of 200 samples, 0.1 µs apart from 50 µs on: channel A holds the
        /// selected A path, channel B the selected B path.
        /// </summary>
        private ReadWaveformResponse.Body.WaveformInfo Waveform()
        {
            // A 200 kHz burst sampled every microsecond, centred on the transit times that live data
            // gives path 1 (TUP 592 µs, TDOWN 590 µs).
            Func<double, int[]> burst = shift => Enumerable.Range(0, 200)
                .Select(i => (int)Math.Round(8000 * Math.Exp(-Math.Pow((i - 100 - shift) / 60.0, 2)) * Math.Sin(2 * Math.PI * i / 5.0)))
                .ToArray();
            return new ReadWaveformResponse.Body.WaveformInfo
            {
                Data = new ReadWaveformResponse.Body.DataInfo
                {
                    WaveformATimeStart = 0.000492,
                    WaveformATimeStep = 0.000001,
                    WaveformAData = burst(0),
                    WaveformAChannel = waveformA,
                    WaveformBTimeStart = 0.000492,
                    WaveformBTimeStep = 0.000001,
                    WaveformBData = burst(-2),
                    WaveformBChannel = waveformB,
                },
            };
        }

        private DateTime Now => DateTime.Now + clockOffset;

        private double[] Paths(Func<int, double> value)
        {
            return Enumerable.Range(0, (int)config["NumberPaths"]).Select(value).ToArray();
        }

        private static string Text(DateTime time)
        {
            return time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        private static DateTime Parse(string text)
        {
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime time) ? time : DateTime.MinValue;
        }

        private static bool InRange(string time, DateTime start, DateTime end)
        {
            var value = Parse(time);
            return value >= start && value <= end;
        }

        /// <summary>
        /// An "OK" reply signed with the MAC key; its check value is spoilt when asked to.
        /// </summary>
        private string Reply<T, TBody>(int id, Action<TBody> fill)
            where T : IApplication, new()
            where TBody : ResponseResultBody, new()
        {
            return Spoil(ApplicationProtocolFactory.GetMessageWithMac<T, TBody>(macKey, body =>
            {
                body.Id = id;
                body.Result = "OK";
                fill?.Invoke(body);
            }));
        }

        private string Error(string cmd, int id, string result)
        {
            string json = new JObject { ["Response"] = new JObject { ["cmd"] = cmd, ["ID"] = id, ["Result"] = result } }.ToString(Newtonsoft.Json.Formatting.None);
            return Spoil($"Channel:Ethernet\r\nLength:{Encoding.UTF8.GetByteCount(json)}\r\nCheckValue:{json.ToCrc16AsString()}\r\nData:\r\n{json}");
        }

        private string Spoil(string frame)
        {
            if (!corruptCheck)
            {
                return frame;
            }
            var lines = frame.Split(new string[] { "\r\n" }, StringSplitOptions.None);
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].StartsWith("CheckValue:"))
                {
                    lines[i] = "CheckValue:" + (Convert.ToUInt16(lines[i].Substring(11), 16) ^ 0xFFFF).ToString("X4");
                }
            }
            return string.Join("\r\n", lines);
        }
    }
}
