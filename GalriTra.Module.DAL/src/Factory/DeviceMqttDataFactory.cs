/*
 * Sends request-and-reply commands to meters over one shared MQTT client and tracks which meters
 * are still answering. Each command takes a fresh id from NextCommandId and publishes a message
 * built by ApplicationProtocolFactory to "ToUFM/" plus the serial number. PollingResult then waits
 * for an entry under that id in the client's ReceivedMessages. The reply is unwrapped, checked for
 * "JsonError", cast to the matching response type and accepted only when its Result is "OK".
 * Failures are logged and become false, null, an empty model or a failed ResultParameter.
 * LastReceiveTimeList, shared by PollingResult and KeepAlive, holds when each registered meter
 * last answered.
 */
using GC.DolphinProtocol.Application;
using GC.DolphinProtocol.Application.Command;
using GC.DolphinProtocol.Application.Entity;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Helper;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Module.DAL.Protocol;
using GalriTra.Util.Common;
using GalriTra.Util.Security;
using MQTTnet;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GalriTra.Module.DAL.Factory
{
    public partial class DeviceMqttDataFactory
    {
        /// <summary>
        /// Maps each device serial number to the last time a reply or heartbeat was seen from it.
        /// Only serials listed here get heartbeats, and KeepAlive drops an entry once it is older
        /// than ReceivDataOuttimeSeconds.
        /// </summary>
        public static ConcurrentDictionary<string, DateTime> LastReceiveTimeList = new ConcurrentDictionary<string, DateTime>();
        /// <summary>
        /// One client instance shared by every command and by the KeepAlive loop. Requests are
        /// published through it, and PollingResult takes replies out of its ReceivedMessages by
        /// command id.
        /// </summary>
        public static MqttSLClient mqttSLClient = new MqttSLClient();
        /// <summary>
        /// Guards commandId so NextCommandId can increment and read it as one step while several
        /// commands run at once on thread-pool tasks.
        /// </summary>
        static object lockCommandIdObj = new object();
        /// <summary>
        /// The last id handed out. It is 0 only before the first call, and NextCommandId keeps it
        /// between 1 and int.MaxValue after that.
        /// </summary>
        static int commandId = 0;

        /// <summary>
        /// Connects the shared client, then launches the KeepAlive loop.
        /// </summary>
        public static async Task Start()
        {
            // Checked first so that a Start while the client reports connected neither restarts
            // the client nor launches a second KeepAlive loop.
            if (mqttSLClient.IsConnected)
                return;
            // KeepAlive is reached only after the client's own Start completes. If that await
            // throws, the exception goes to the caller and no loop is launched.
            await mqttSLClient.Start();
            KeepAlive();
        }
        /// <summary>
        /// Stops the shared client only. The KeepAlive loop keeps running and, while the client
        /// reports disconnected, just waits in 3-second steps.
        /// </summary>
        public static async Task Stop()
        {
            await mqttSLClient.Stop();
        }
        /// <summary>
        /// Registers a serial for heartbeats and expiry, stamped with the current time. TryAdd
        /// leaves an existing entry and its time unchanged, so registering a serial twice does not
        /// refresh its timestamp.
        /// </summary>
        public static void AddAliveDevice(string sn)
        {
            LastReceiveTimeList.TryAdd(sn, DateTime.Now);
        }
        /// <summary>
        /// Stops tracking a serial and returns false when it was not listed. Commands to that
        /// serial still work, but their replies no longer refresh any timestamp, and KeepAlive no
        /// longer heartbeats it.
        /// </summary>
        public static bool RemoveAliveDevice(string sn)
        {
            return LastReceiveTimeList.TryRemove(sn, out DateTime _);
        }
        /// <summary>
        /// Sends an unsigned heartbeat (GetMessage, with no MAC key) and waits up to
        /// PollingDataOuttimeSeconds for the reply carrying the same id. KeepAlive calls it once
        /// per tracked serial in each round. When a reply arrives, PollingResult also refreshes
        /// that serial's time.
        /// </summary>
        public static async Task<bool> HeartBeat(string sn)
        {
            // The id is taken before the task starts and captured by the body builder, so the
            // published message and the wait below use the same number.
            bool result = false; int id = NextCommandId();
            // The lambda runs on the thread pool and writes result, a captured local. The method
            // returns that local only after awaiting t, and any exception thrown inside the lambda
            // faults t and is rethrown at that await.
            var t = Task.Run(async () =>
            {
                // The topic is "ToUFM/" followed by the serial, so a serial AB12 publishes to
                // ToUFM/AB12. The body builder sets only the Id.
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessage<HeartBeatRequest, HeartBeatRequest.Body>(
                              (HeartBeatRequest.Body body) =>
                              {
                                  body.Id = id;
                              }));
                // PollingResult is an instance method that touches only static state, so a
                // throwaway instance is created just to reach it.
                var response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                // Here ResultBool is false only when the window ran out, and Error then holds
                // "overtime".
                if (!response.ResultBool)
                {
                    // The failure is only logged. The method then returns false, and KeepAlive
                    // leaves the serial's timestamp as it was.
                    Logger.Instance.Error($"Received--HeartbeatHeck>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--HeartbeatHeck>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                }
                result = true;
            });
            await t;
            return result;
        }
        /// <summary>
        /// Signed logout command. Returns true only when a reply arrives in time, its body has no
        /// "JsonError" and the meter's Result is "OK".
        /// </summary>
        public static async Task<bool> Logout(DeviceInfoModel deviceInfoModel)
        {
            // The serial selects the topic and the MAC key signs the request. Both are read once,
            // before the task starts.
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            bool result = false; int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                // GetMessageWithMac signs the message with the device's MAC key, unlike the
                // unsigned heartbeat.
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<LogoutRequest, LogoutRequest.Body>(Mackey,
                              (LogoutRequest.Body body) =>
                              {
                                  body.Id = id;
                              }));
                // Waits at most PollingDataOuttimeSeconds, checking every 100 ms.
                var response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                // On timeout this is logged with the "overtime" text and false is returned. The
                // serial's time is not refreshed, because no reply was taken.
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--Logout>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--Logout>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var logoutResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as LogoutResponse;
                // Result is compared to "OK" as an exact, case-sensitive match, so any other text,
                // including "ok", counts as failure. The same comparison appears in every command
                // below.
                if (logoutResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--Logout>>Result:" + sn + " " + logoutResponse.Response.Result);
                    return;
                }
                result = true;
            });
            await t;
            return result;
        }
        /// <summary>
        /// Reads the device's user list. On timeout, a "JsonError" reply or a Result other than
        /// "OK" the list comes back empty rather than null, so callers cannot tell "no users" from
        /// "no answer".
        /// </summary>
        public static async Task<List<UserModel>> UserList(DeviceInfoModel deviceInfoModel)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            var result = new List<UserModel>();
            int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                // The list request carries only the id.
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<UserListRequest, UserListRequest.Body>(Mackey,
                    (UserListRequest.Body body) =>
                    {
                        body.Id = id;
                    }));
                var response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--UserList>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--UserList>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                // The "as" cast gives null if the parsed message is of another type, and the Result
                // check below would then throw inside the task. That exception resurfaces at the
                // await.
                var userListResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as UserListResponse;
                if (userListResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--UserList>>Result:" + sn + " " + userListResponse.Response.Result);
                    return;
                }
                // Users are appended in the order the device lists them. If the loop throws
                // partway, the exception comes out at the await and no list is returned.
                foreach (var item in userListResponse.Response.UserList)
                {
                    // Level is matched to an IdentificationEnum member by name, ignoring case, so
                    // any letter case maps to the member of that name. A Level that names no
                    // member makes Enum.Parse throw. AddUser sends the member name back with
                    // ToString, so reading and writing use the same text.
                    result.Add(new UserModel() { User = item.Name, Identification = (Enum.IdentificationEnum)System.Enum.Parse(typeof(Enum.IdentificationEnum), item.Level, true) });
                }
            });
            await t;
            return result;
        }
        /// <summary>
        /// Deletes the listed users by name in one signed request and returns true only on an "OK"
        /// Result. It waits up to 120 seconds rather than PollingDataOuttimeSeconds.
        /// </summary>
        public static async Task<bool> DeleteUser(DeviceInfoModel deviceInfoModel, List<UserModel> userModels)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            var result = false; int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<DeleteUserRequest, DeleteUserRequest.Body>(Mackey,
                    (DeleteUserRequest.Body body) =>
                    {
                        body.Id = id;
                        // The list is rebuilt here, so the request carries exactly the passed
                        // users, by name only. An empty userModels sends an empty list.
                        body.UserInfo = (from i in userModels select new DeleteUserRequest.Body.UserInfoArgs() { Name = i.User }).ToList();
                    }));
                // This fixed 120-second window does not depend on PollingDataOuttimeSeconds. With
                // checks every 100 ms, that is up to about 1200 checks before "overtime".
                var response = await new DeviceMqttDataFactory().PollingResult(id, sn, 120);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--DeleteUser>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--DeleteUser>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var deleteUserResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as DeleteUserResponse;
                // Only an exact "OK" Result for the whole request sets true.
                if (deleteUserResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--DeleteUser>>Result:" + sn + " " + deleteUserResponse.Response.Result);
                    return;
                }
                result = true;
            });
            await t;
            return result;
        }
        /// <summary>
        /// Sends the new password from userModel.PassWord, encrypted with the MAC key, matched to
        /// the account by user name only.
        /// </summary>
        public static async Task<bool> ChangeUserPassword(DeviceInfoModel deviceInfoModel, UserModel userModel)
        {
            // Changes the password of one account per request.
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            var result = false; int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<ChangeUserPasswordRequest, ChangeUserPasswordRequest.Body>(Mackey,
                              (ChangeUserPasswordRequest.Body body) =>
                              {
                                  body.Id = id;
                                  // The password is encrypted with Security.AES128ECBCEncrypt,
                                  // keyed with the same MAC key string that signs the message.
                                  // Only the user name identifies the account.
                                  body.UserInfo = new ChangeUserPasswordRequest.Body.UserInfoArgs()
                                  {
                                      Name = userModel.User,
                                      EncryptedPassword = Security.AES128ECBCEncrypt(userModel.PassWord, Mackey),
                                  };
                              }));
                var response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--ChangeUserPassword>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--ChangeUserPassword>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var changeUserPasswordResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as ChangeUserPasswordResponse;
                if (changeUserPasswordResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--ChangeUserPassword>>Result:" + sn + " " + changeUserPasswordResponse.Response.Result);
                    return;
                }
                result = true;
            });
            await t;
            return result;
        }
        /// <summary>
        /// The new user's name, password (encrypted with the MAC key) and level are copied as
        /// given. Nothing is validated before sending.
        /// </summary>
        public static async Task<bool> AddUser(DeviceInfoModel deviceInfoModel, UserModel userModel)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            var result = false; int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<AddUserRequest, AddUserRequest.Body>(Mackey,
                              (AddUserRequest.Body body) =>
                              {
                                  body.Id = id;
                                  // Level carries the enum member's name from ToString, the same
                                  // text that UserList parses back.
                                  body.UserInfo = new AddUserRequest.Body.UserInfoArgs()
                                  {
                                      Name = userModel.User,
                                      EncryptedPassword = Security.AES128ECBCEncrypt(userModel.PassWord, Mackey),
                                      Level = userModel.Identification.ToString(),
                                  };
                              }));
                var response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--AddUser>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--AddUser>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var addUserResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as AddUserResponse;
                if (addUserResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--AddUser>>Result:" + sn + " " + addUserResponse.Response.Result);
                    return;
                }
                result = true;
            });
            await t;
            return result;
        }
        /// <summary>
        /// Returns the raw ResultParameter instead of a bool, with a fixed 10-second window. A
        /// reply whose body has "JsonError" comes back with ResultBool false and that body as
        /// Error; a Result other than "OK" comes back with ResultBool false and the Result as Error.
        /// </summary>
        public static async Task<ResultParameter> ForceCurrent(DeviceInfoModel deviceInfoModel, int channel, int current, int stop = 0)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            // response starts as a fresh ResultParameter and is replaced inside the task by the
            // one PollingResult builds, so that instance is what the caller receives.
            var response = new ResultParameter(); int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                // channel, current and stop are copied into the body unchanged. stop defaults to
                // 0.
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<ForceCurrentRequest, ForceCurrentRequest.Body>(Mackey,
                              (ForceCurrentRequest.Body body) =>
                              {
                                  body.Id = id;
                                  body.Channel = channel;
                                  body.Current = current;
                                  body.Stop = stop;
                              }));
                // A fixed 10-second window, independent of PollingDataOuttimeSeconds, giving
                // roughly 100 checks of 100 ms each.
                response = await new DeviceMqttDataFactory().PollingResult(id, sn, 10);
                // On timeout the ResultParameter from PollingResult is returned unchanged, with
                // ResultBool false and Error "overtime".
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--ForceCurrent>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--ForceCurrent>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    response.ResultBool = false;
                    // Error gets the extracted body, while ResultString still holds the whole raw
                    // message.
                    response.Error = ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString);
                    return;
                }
                var forceCurrentResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as ForceCurrentResponse;
                // On "OK" nothing is changed: ResultBool stays true and ResultString keeps the
                // whole raw reply, not just the extracted body.
                if (forceCurrentResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--ForceCurrent>>Result:" + sn + " " + forceCurrentResponse.Response.Result);
                    response.ResultBool = false;
                    response.Error = forceCurrentResponse.Response.Result;
                }
            });
            await t;
            return response;
        }
        /// <summary>
        /// Follows the same flow as ForceCurrent. It uses a fixed 10-second window and returns the
        /// raw ResultParameter. A "JsonError" body or a non-"OK" Result becomes ResultBool false,
        /// with that text in Error.
        /// </summary>
        public static async Task<ResultParameter> ForceFrequency(DeviceInfoModel deviceInfoModel, int frequency, int stop = 0)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            var response = new ResultParameter(); int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<ForceFrecencyRequest, ForceFrecencyRequest.Body>(Mackey,
                              (ForceFrecencyRequest.Body body) =>
                              {
                                  body.Id = id;
                                  // frequency and stop are sent unchanged. stop defaults to 0.
                                  body.Frequency = frequency;
                                  body.Stop = stop;
                              }));
                response = await new DeviceMqttDataFactory().PollingResult(id, sn, 10);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--ForceFrequency>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--ForceFrequency>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    response.ResultBool = false;
                    response.Error = ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString);
                    return;
                }
                // When the Result is "OK", ResultString still holds the whole raw reply.
                var forceFrecencyResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as ForceFrecencyResponse;
                if (forceFrecencyResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--ForceFrequency>>Result:" + sn + " " + forceFrecencyResponse.Response.Result);
                    response.ResultBool = false;
                    response.Error = forceFrecencyResponse.Response.Result;
                }
            });
            await t;
            return response;
        }
        /// <summary>
        /// Returns null when the reply times out, carries "JsonError" or a Result other than "OK",
        /// so callers must check for null before using the model.
        /// </summary>
        public static async Task<LiveDataModel> ReadAllLiveData(DeviceInfoModel deviceInfoModel)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            LiveDataModel result = null; int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<ReadAllLiveDataRequest, ReadAllLiveDataRequest.Body>(Mackey,
                              (ReadAllLiveDataRequest.Body body) =>
                              {
                                  body.Id = id;
                              }));
                var response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--ReadAllLiveData>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--ReadAllLiveData>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var readAllLiveDataResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as ReadAllLiveDataResponse;
                if (readAllLiveDataResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--ReadAllLiveData>>Result:" + sn + " " + readAllLiveDataResponse.Response.Result);
                    return;
                }
                // The model is built from the reply's Data only after the Result check, so any
                // returned model comes from an "OK" reply.
                result = new LiveDataModel(readAllLiveDataResponse.Response.Data);
            });
            await t;
            return result;
        }
        /// <summary>
        /// Reads the device configuration. On timeout, a "JsonError" body or a Result other than
        /// "OK", it returns the empty DeviceConfigModel created up front rather than null.
        /// </summary>
        public static async Task<DeviceConfigModel> ReadConfig(DeviceInfoModel deviceInfoModel)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            var result = new DeviceConfigModel(); int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<ReadConfigRequest, ReadConfigRequest.Body>(Mackey,
                              (ReadConfigRequest.Body body) =>
                              {
                                  body.Id = id;
                              }));
                var response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--ReadConfig>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--ReadConfig>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var readConfigResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as ReadConfigResponse;
                if (readConfigResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--ReadConfig>>Result:" + sn + " " + readConfigResponse.Response.Result);
                    return;
                }
                result = new DeviceConfigModel(readConfigResponse.Response.Data, "");
            });
            await t;
            return result;
        }
        /// <summary>
        /// Fills the passed model in place from the device's fixed data and returns that same
        /// instance. On any failure the model comes back unchanged, so the return value alone does
        /// not show whether the read worked.
        /// </summary>
        public static async Task<DeviceInfoModel> ReadAllFixedData(DeviceInfoModel deviceInfoModel)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<ReadAllFixedDataRequest, ReadAllFixedDataRequest.Body>(Mackey,
                              (ReadAllFixedDataRequest.Body body) =>
                              {
                                  body.Id = id;
                              }));
                var response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--ReadAllFxiedData>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--ReadAllFxiedData>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var readAllFixedDataResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as ReadAllFixedDataResponse;
                if (readAllFixedDataResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--ReadFixedData>>Result:" + sn + " " + readAllFixedDataResponse.Response.Result);
                    return;
                }
                // UpDate changes the caller's own object from the task's thread, before the outer
                // await returns.
                deviceInfoModel.UpDate(readAllFixedDataResponse.Response);
            });
            await t;
            return deviceInfoModel;
        }
        /// <summary>
        /// Sends a partial configuration as JSON and returns true on an "OK" Result. An outtime of
        /// -1 (the default) means PollingDataOuttimeSeconds. Any other value is the window in
        /// seconds, so 30 allows about 300 checks.
        /// </summary>
        public static async Task<bool> ConfigChange(DeviceInfoModel deviceInfoModel, JObject data, double outtime = -1)
        {
            // -1 is the marker for the global default. The exact comparison works because -1 is
            // exactly representable as a double.
            if (outtime == -1)
            {
                outtime = GlobalDataParameter.PollingDataOuttimeSeconds;
            }
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            var result = false; int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                // data goes to the meter as it is, so it carries only the settings to change.
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<ConfigChangeRequest, ConfigChangeRequest.Body>(Mackey,
                              (ConfigChangeRequest.Body body) =>
                              {
                                  body.Id = id;
                                  body.Data = data;
                              }));
                // The resolved outtime is used as the window, so a caller can give a long-running
                // setting change more time than the default.
                var response = await new DeviceMqttDataFactory().PollingResult(id, sn, outtime);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--ConfigChange>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--ConfigChange>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var configChangeResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as ConfigChangeResponse;
                if (configChangeResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--ConfigChange>>Result:" + sn + " " + configChangeResponse.Response.Result);
                    return;
                }
                result = true;
            });
            await t;
            return result;
        }
        /// <summary>
        /// Sends a configuration action, "Load" by default, and returns true only on an "OK"
        /// Result. The action text is passed through without a check.
        /// </summary>
        public static async Task<bool> ConfigLoad(DeviceInfoModel deviceInfoModel, string action = "Load")
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            bool result = false; int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<ConfigLoadRequest, ConfigLoadRequest.Body>(Mackey,
                                             (ConfigLoadRequest.Body body) =>
                                             {
                                                 body.Id = id;
                                                 // The action text sits in an Action object under
                                                 // Data, not directly in the body.
                                                 body.Data = new ConfigLoadRequest.Body.ActionArgs() { Action = action };
                                             }));
                var response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--ConfigLoad>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--ConfigLoad>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var configLoadResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as ConfigLoadResponse;
                if (configLoadResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--ConfigLoad>>Result:" + sn + " " + configLoadResponse.Response.Result);
                    return;
                }
                result = true;
            });
            await t;
            return result;
        }
        /// <summary>
        /// Index 0 selects the A waveform path and index 1 the B path; a missing entry sends 0
        /// (path 1), so the empty list that ends a recording or closes the waveform page is sent
        /// instead of throwing. Entries past the second are ignored.
        /// </summary>
        public static async Task<bool> SelectWaveform(DeviceInfoModel deviceInfoModel, List<int> paths)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            bool result = false; int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<SelectWaveformPathRequest, SelectWaveformPathRequest.Body>(Mackey,
                                         (SelectWaveformPathRequest.Body body) =>
                                         {
                                             body.Id = id;
                                             // ElementAtOrDefault returns 0 for a missing index
                                             // instead of throwing. With paths = [3], A gets 3 and
                                             // B gets 0.
                                             body.ARecordWaveformPath = paths.ElementAtOrDefault(0);
                                             body.BRecordWaveformPath = paths.ElementAtOrDefault(1);
                                         }));
                var response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--SelectWaveform>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--SelectWaveform>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var selectWaveformPathResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as SelectWaveformPathResponse;
                if (selectWaveformPathResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--SelectWaveform>>Result:" + sn + " " + selectWaveformPathResponse.Response.Result);
                    return;
                }
                result = true;
            });
            await t;
            return result;
        }
        /// <summary>
        /// Reads the captured waveform and turns it into chart points. On any failure it returns
        /// the empty WaveFormModel created up front rather than null.
        /// </summary>
        public static async Task<WaveFormModel> ReadWaveform(DeviceInfoModel deviceInfoModel)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            var result = new WaveFormModel(); int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<ReadWaveformRequest, ReadWaveformRequest.Body>(Mackey,
                              (ReadWaveformRequest.Body body) =>
                              {
                                  body.Id = id;
                              }));
                var response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--ReadWaveform>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--ReadWaveform>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var readWaveformResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as ReadWaveformResponse;
                if (readWaveformResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--ReadWaveform>>Result:" + sn + " " + readWaveformResponse.Response.Result);
                    return;
                }
                // Path is taken from the A-channel field of the waveform data only.
                result.Path = readWaveformResponse.Response.Waveform.Data.WaveformAChannel;
                // Each point's X is Time multiplied by 1,000,000, and Y is Value unchanged, so
                // Time 0.000025 with Value 40 becomes the point (25, 40). Points keep the reply's
                // order.
                foreach (var item in readWaveformResponse.UpList)
                {
                    result.UpDataItems.Add(new System.Windows.Point(item.Time * 1000000, item.Value));
                }
                // Down points are scaled the same way and go to their own list.
                foreach (var item in readWaveformResponse.DownList)
                {
                    result.DownDataItems.Add(new System.Windows.Point(item.Time * 1000000, item.Value));
                }
            });
            await t;
            return result;
        }
        /// <summary>
        /// Rebuilds a WaveFormModel from a whole raw reply kept by ReadWaveformString, using the
        /// same conversion as ReadWaveform. It makes no Result or "JsonError" check. A reply that
        /// parses to another type makes the as cast null, and the next line then throws.
        /// </summary>
        public static WaveFormModel StringToWavefom(string waveform)
        {
            var model = new WaveFormModel();
            var readWaveformResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(waveform)) as ReadWaveformResponse;
            model.Path = readWaveformResponse.Response.Waveform.Data.WaveformAChannel;
            foreach (var item in readWaveformResponse.UpList)
            {
                model.UpDataItems.Add(new System.Windows.Point(item.Time * 1000000, item.Value));
            }
            foreach (var item in readWaveformResponse.DownList)
            {
                model.DownDataItems.Add(new System.Windows.Point(item.Time * 1000000, item.Value));
            }
            return model;
        }
        /// <summary>
        /// Returns the whole raw reply, not just the body, so StringToWavefom can parse it later.
        /// It returns an empty string on timeout, a "JsonError" reply or a Result other than "OK".
        /// </summary>
        public static async Task<string> ReadWaveformString(DeviceInfoModel deviceInfoModel)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            var result = ""; int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<ReadWaveformRequest, ReadWaveformRequest.Body>(Mackey,
                              (ReadWaveformRequest.Body body) =>
                              {
                                  body.Id = id;
                              }));
                var response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--ReadWaveform>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--ReadWaveform>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var readWaveformResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as ReadWaveformResponse;
                if (readWaveformResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--ReadWaveform>>Result:" + sn + " " + readWaveformResponse.Response.Result);
                    return;
                }
                result = response.ResultString;
            });
            await t;
            return result;
        }
        /// <summary>
        /// Sends the zero command with no parameters beyond the id. It returns true only on an "OK"
        /// Result within PollingDataOuttimeSeconds.
        /// </summary>
        public static async Task<bool> ZeroMeter(DeviceInfoModel deviceInfoModel)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            bool result = false; int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<ZeroMeterRequest, ZeroMeterRequest.Body>(Mackey,
                                             (ZeroMeterRequest.Body body) =>
                                             {
                                                 body.Id = id;
                                             }));
                var response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--ZeroMeter>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--ZeroMeter>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var zeroMeterResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as ZeroMeterResponse;
                if (zeroMeterResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--ZeroMeter>>Result:" + sn + " " + zeroMeterResponse.Response.Result);
                    return;
                }
                result = true;
            });
            await t;
            return result;
        }
        /// <summary>
        /// Reads stored records by index. startIndex, count (sent as Cnt), type ("Second" by
        /// default) and Step go out unchanged. It returns null on any failure, so callers must
        /// check before enumerating.
        /// </summary>
        public static async Task<IEnumerable<LiveDataModel>> HistoricalData(DeviceInfoModel deviceInfoModel, int startIndex = 0, int count = 0, string type = "Second", int Step = 1)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            IEnumerable<LiveDataModel> result = null;
            int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                // The body fields are set exactly as passed. count defaults to 0 and Step to 1.
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<HistoricalDataRequest, HistoricalDataRequest.Body>(Mackey,
                              (HistoricalDataRequest.Body body) =>
                              {
                                  body.Id = id;
                                  body.Type = type;
                                  body.StartIndex = startIndex;
                                  body.Cnt = count;
                                  body.Step = Step;
                              }));
                ResultParameter response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--HistoricalData>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--HistoricalData>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var historicalDataResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as HistoricalDataResponse;
                if (historicalDataResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--HistoricalData>>Result:" + sn + " " + historicalDataResponse.Response.Result);
                    return;
                }
                // Select is deferred, so each JSON string is parsed into a LiveDataModel only when
                // the caller enumerates, and again on every enumeration. A malformed record
                // therefore throws in the caller, not inside this task.
                result = historicalDataResponse.HistoricalList.Select(p => new LiveDataModel(JObject.Parse(p)));
            });
            await t;
            return result;
        }
        /// <summary>
        /// Reads up to readCount alarm records starting at startIndex (defaults 0 and 10000). On
        /// failure the list comes back empty, not null.
        /// </summary>
        public static async Task<List<AlarmModel>> ReadAlarmLogs(DeviceInfoModel deviceInfoModel, int startIndex = 0, int readCount = 10000)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            var result = new List<AlarmModel>(); int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<AlarmLogRequest, AlarmLogRequest.Body>(Mackey,
                              (AlarmLogRequest.Body body) =>
                              {
                                  body.Id = id;
                                  body.StartIndex = startIndex;
                                  body.ReadCount = readCount;
                              }));
                ResultParameter response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--ReadAlarmLogs>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--ReadAlarmLogs>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var alarmLogResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as AlarmLogResponse;
                if (alarmLogResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--ReadAlarmLogs>>Result:" + sn + " " + alarmLogResponse.Response.Result);
                    return;
                }
                // Each log entry gets its own AlarmModel, filled by Parse and kept in reply order.
                foreach (var item in alarmLogResponse.Response.LogList)
                {
                    var alarmModel = new AlarmModel();
                    alarmModel.Parse(item);
                    result.Add(alarmModel);
                }
            });
            await t;
            return result;
        }
        /// <summary>
        /// Uses the same request shape as ReadAlarmLogs, but for events. On failure the list is
        /// empty, not null.
        /// </summary>
        public static async Task<List<EventModel>> ReadEvents(DeviceInfoModel deviceInfoModel, int startIndex = 0, int readCount = 10000)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            var result = new List<EventModel>(); int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<ReadEventsRequest, ReadEventsRequest.Body>(Mackey,
                              (ReadEventsRequest.Body body) =>
                              {
                                  body.Id = id;
                                  body.StartIndex = startIndex;
                                  body.ReadCount = readCount;
                              }));
                ResultParameter response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--ReadEvents>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--ReadEvents>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var eventLogResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as ReadEventsResponse;
                if (eventLogResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--ReadEvents>>Result:" + sn + " " + eventLogResponse.Response.Result);
                    return;
                }
                // Events are read from EventList on the response object itself, not from
                // Response.LogList as in the alarm reads.
                foreach (var item in eventLogResponse.EventList)
                {
                    var eventModel = new EventModel();
                    eventModel.Parse(item);
                    result.Add(eventModel);
                }
            });
            await t;
            return result;
        }
        /// <summary>
        /// Sends an alarm-info request carrying only the id and maps each entry of Response.LogList
        /// through AlarmModel.Parse. The list is empty on any failure.
        /// </summary>
        public static async Task<List<AlarmModel>> ReadAlarmLogsInfo(DeviceInfoModel deviceInfoModel)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            var result = new List<AlarmModel>(); int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<AlarmLogInfoRequest, AlarmLogInfoRequest.Body>(Mackey,
                              (AlarmLogInfoRequest.Body body) =>
                              {
                                  body.Id = id;
                              }));
                ResultParameter response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--ReadAlarmLogsInfo>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--ReadAlarmLogsInfo>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var alarmLogInfoResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as AlarmLogInfoResponse;
                if (alarmLogInfoResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--ReadAlarmLogsInfo>>Result:" + sn + " " + alarmLogInfoResponse.Response.Result);
                    return;
                }
                foreach (var item in alarmLogInfoResponse.Response.LogList)
                {
                    var alarmModel = new AlarmModel();
                    alarmModel.Parse(item);
                    result.Add(alarmModel);
                }
            });
            await t;
            return result;
        }
        /// <summary>
        /// Acknowledges all listed alarm indexes in one request and returns true only on an "OK"
        /// Result.
        /// </summary>
        public static async Task<bool> AckAlarm(DeviceInfoModel deviceInfoModel, List<int> indexList)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            var result = false; int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<AckAlarmRequest, AckAlarmRequest.Body>(Mackey,
                              (AckAlarmRequest.Body body) =>
                              {
                                  body.Id = id;
                                  body.IndexList = indexList;
                              }));
                ResultParameter response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--AckAlarms>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--AckAlarms>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var ackAlarmResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as AckAlarmResponse;
                if (ackAlarmResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--AckAlarms>>Result:" + sn + " " + ackAlarmResponse.Response.Result);
                    return;
                }
                result = true;
            });
            await t;
            return result;
        }
        /// <summary>
        /// Deletes one event, identified by its index, event number and device-side time. The log
        /// lines name ClearEventsRequest. With DeviceConfig.TimeZone at 60, a local 10:30:00 is
        /// sent as 09:30:00.
        /// </summary>
        public static async Task<bool> DelectEvent(DeviceInfoModel deviceInfoModel, EventModel model)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            var result = false; int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<DelectEventRequest, DelectEventRequest.Body>(Mackey,
                              (DelectEventRequest.Body body) =>
                              {
                                  body.Id = id;
                                  // The local event time is shifted back by the device's TimeZone
                                  // minutes and formatted as "yyyy-MM-dd HH:mm:ss" in any culture.
                                  body.Time = model.Time.AddMinutes(-(deviceInfoModel.DeviceConfig.TimeZone)).ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                                  body.Index = model.Index;
                                  body.Event = model.EventInt;
                              }));
                var response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--ClearEventsRequest>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--ClearEventsRequest>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var delectEventResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as DelectEventResponse;
                if (delectEventResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--ClearEventsRequest>>Result:" + sn + " " + delectEventResponse.Response.Result);
                    return;
                }
                result = true;
            });
            await t;
            return result;
        }
        /// <summary>
        /// Sets the device clock to dateTime as given, with no time-zone shift, unlike DelectEvent.
        /// </summary>
        public static async Task<bool> SetTime(DeviceInfoModel deviceInfoModel, DateTime dateTime)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            var result = false; int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<SetTimeRequest, SetTimeRequest.Body>(Mackey,
                                             (SetTimeRequest.Body body) =>
                                             {
                                                 body.Id = id;
                                                 // Assembled field by field with dashes between date
                                                 // parts and two-digit month, day, hour, minute and
                                                 // second, so 7:05:09 becomes 07:05:09. This differs
                                                 // from DateTimeToString, which uses slashes.
                                                 body.DateTimeString = $"{dateTime.Year}-{dateTime.Month.ToString("00")}-{dateTime.Day.ToString("00")} {dateTime.Hour.ToString("00")}:{dateTime.Minute.ToString("00")}:{dateTime.Second.ToString("00")}";
                                             }));
                ResultParameter response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--SetTime>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--SetTime>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var setTimeResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as SetTimeResponse;
                if (setTimeResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--SetTime>>Result:" + sn + " " + setTimeResponse.Response.Result);
                    return;
                }
                result = true;
            });
            await t;
            return result;
        }
        /// <summary>
        /// totalizers and type are sent as two lists paired by position: totalizers[i] is the value
        /// for type[i].
        /// </summary>
        public static async Task<bool> ResetTotalizers(DeviceInfoModel deviceInfoModel, List<double> totalizers, List<string> type)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            var result = false; int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<ResetTotalizersRequest, ResetTotalizersRequest.Body>(Mackey,
                                             (ResetTotalizersRequest.Body body) =>
                                             {
                                                 body.Id = id;
                                                 body.Totalizers = totalizers;
                                                 body.Type = type;
                                             }));
                ResultParameter response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--ResetTotalizers>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--ResetTotalizers>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var resetTotalizersResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as ResetTotalizersResponse;
                if (resetTotalizersResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--ResetTotalizers>>Result:" + sn + " " + resetTotalizersResponse.Response.Result);
                    return;
                }
                result = true;
            });
            await t;
            return result;
        }
        /// <summary>
        /// Reads records between two times. Both bounds are formatted by DateTimeToString and Type
        /// is passed through. Datas stays empty on failure, and the index range is set only when
        /// the reply reports both indexes.
        /// </summary>
        public static async Task<InquireModel> HistoricalDataByTime(DeviceInfoModel deviceInfoModel, DateTime startTime, DateTime endTime, string Type)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            var result = new InquireModel();
            int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<HistoricalDataByTimeRequest,
                    HistoricalDataByTimeRequest.Body>(Mackey, body =>
                    {
                        body.Id = id;
                        // Both bounds go out as slash-separated values with no time-zone shift,
                        // unlike DelectEvent.
                        body.StartTime = DateTimeToString(startTime);
                        body.EndTime = DateTimeToString(endTime);
                        body.Type = Type;
                    }));
                var response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--HistoricalDataByTime>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--HistoricalDataByTime>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var historicalDataByTimeResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as HistoricalDataByTimeResponse;
                if (historicalDataByTimeResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--HistoricalDataByTime>>Result:" + sn + " " + historicalDataByTimeResponse.Response.Result);
                    return;
                }
                // Each DataList entry becomes a LiveDataModel, appended to Datas in reply order.
                foreach (var item in historicalDataByTimeResponse.Response.DataList)
                {
                    var liveDataModel = new LiveDataModel(item);
                    result.Datas.Add(liveDataModel);
                }
                // Both indexes must be positive. If either is 0 or less, the model's own start and
                // stop values stay; for example, FirstIndex 0 with LastIndex 40 leaves them
                // untouched.
                if (historicalDataByTimeResponse.Response.FirstIndex > 0 && historicalDataByTimeResponse.Response.LastIndex > 0)
                {
                    result.CurrentStopIndex = historicalDataByTimeResponse.Response.LastIndex;
                    result.CurrentStartIndex = historicalDataByTimeResponse.Response.FirstIndex;
                }
            });
            await t;
            return result;
        }
        /// <summary>
        /// Runs the same time-range query for alarms through the FilterAlarmLogs messages. Each
        /// entry is converted by NewAlarmModel and added to AlarmInfo.
        /// </summary>
        public static async Task<InquireModel> ReadAlarmLogsByTime(DeviceInfoModel deviceInfoModel, DateTime startTime, DateTime endTime)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            var result = new InquireModel(); int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<FilterAlarmLogsRequest,
                    FilterAlarmLogsRequest.Body>(Mackey, body =>
                    {
                        body.Id = id;
                        // The two bounds are nested in a Request object inside the body.
                        body.Request = new FilterAlarmLogsRequest.Body.AlarmLogsRequest()
                        {
                            StartTime = DateTimeToString(startTime),
                            EndTime = DateTimeToString(endTime)
                        };
                    }));
                ResultParameter response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--ReadAlarmLogsByTime>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--ReadAlarmLogsByTime>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var readAlarmLogsByTimeResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as FilterAlarmLogsResponse;
                if (readAlarmLogsByTimeResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--ReadAlarmLogsByTime>>Result:" + sn + " " + readAlarmLogsByTimeResponse.Response.Result);
                    return;
                }
                foreach (var item in readAlarmLogsByTimeResponse.Response.LogList)
                {
                    result.AlarmInfo.Add(NewAlarmModel(item));
                }
                // The stop and start indexes are copied only when both the last and the first
                // alarm-log index are above zero.
                if (readAlarmLogsByTimeResponse.Response.LastAlarmLogIndex > 0
                && readAlarmLogsByTimeResponse.Response.FirstAlarmLogIndex > 0)
                {
                    result.CurrentStopIndex = readAlarmLogsByTimeResponse.Response.LastAlarmLogIndex;
                    result.CurrentStartIndex = readAlarmLogsByTimeResponse.Response.FirstAlarmLogIndex;
                }
            });
            await t;
            return result;
        }
        /// <summary>
        /// Runs the time-range query for events through FilterEventLogs. Entries go into EventInfo
        /// through NewEventModel, and the index range is copied under the same both-positive rule
        /// as the alarm query.
        /// </summary>
        public static async Task<InquireModel> ReadEventsByTime(DeviceInfoModel deviceInfoModel, DateTime startTime, DateTime endTime)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            var result = new InquireModel(); int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<FilterEventLogsRequest,
                    FilterEventLogsRequest.Body>(Mackey, body =>
                    {
                        body.Id = id;
                        body.Request = new FilterEventLogsRequest.Body.EventLogsRequest()
                        {
                            StartTime = DateTimeToString(startTime),
                            EndTime = DateTimeToString(endTime)
                        };
                    }));
                ResultParameter response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--ReadEventsByTime>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--ReadEventsByTime>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var readEventsByTimeResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as FilterEventLogsResponse;
                if (readEventsByTimeResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--ReadEventsByTime>>Result:" + sn + " " + readEventsByTimeResponse.Response.Result);
                    return;
                }
                foreach (var item in readEventsByTimeResponse.Response.LogList)
                {
                    result.EventInfo.Add(NewEventModel(item));
                }
                if (readEventsByTimeResponse.Response.LastEventLogIndex > 0
                && readEventsByTimeResponse.Response.FirstEventLogIndex > 0)
                {
                    result.CurrentStopIndex = readEventsByTimeResponse.Response.LastEventLogIndex;
                    result.CurrentStartIndex = readEventsByTimeResponse.Response.FirstEventLogIndex;
                }
            });
            await t;
            return result;
        }
        /// <summary>
        /// Reads the Modbus master device list and maps each row to a ModbusModel field by field,
        /// in reply order. The list is empty on any failure.
        /// </summary>
        public static async Task<List<ModbusModel>> ReadModbusMasterDeviceConfigList(DeviceInfoModel deviceInfoModel)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            var result = new List<ModbusModel>(); int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<ReadModbusMasterDeviceConfigListRequest,
                    ReadModbusMasterDeviceConfigListRequest.Body>(Mackey, body =>
                    {
                        body.Id = id;
                    }));
                var response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--ReadModbusMasterDeviceConfigList>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--ReadModbusMasterDeviceConfigList>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var readModbusMasterDeviceConfigListResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as ReadModbusMasterDeviceConfigListResponse;
                if (readModbusMasterDeviceConfigListResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--ReadModbusMasterDeviceConfigList>>Result:" + sn + " " + readModbusMasterDeviceConfigListResponse.Response.Result);
                    return;
                }
                // Rows come from ModbusList on the response object.
                foreach (var item in readModbusMasterDeviceConfigListResponse.ModbusList)
                {
                    var modbusModel = new ModbusModel();
                    modbusModel.Description = item.Description;
                    modbusModel.SlaveAddress = item.SlaveAddress;
                    // FunctionCode and DataType are cast to the enums without a range check.
                    modbusModel.FunctionCode = (FunctionCodeEnum)item.FunctionCode;
                    modbusModel.StartAddr = item.StartAddr;
                    modbusModel.IsEnable = item.Enable;
                    modbusModel.DataType = (DataTypeEnum)item.DataType;
                    modbusModel.Unit = item.Unit;
                    modbusModel.DefaultValue = item.DefaultValue;
                    modbusModel.MinValue = item.MinValue;
                    modbusModel.MaxValue = item.MaxValue;
                    result.Add(modbusModel);
                }
            });
            await t;
            return result;
        }
        /// <summary>
        /// Reads the analog-input scaling calibration pairs: Measure goes into InputScalingCalMeas
        /// and Accurate into InputScalingCalAccur, index by index.
        /// </summary>
        public static async Task<AnalogInputResultCalModel> ReadAnalogInputResultScalingCalList(DeviceInfoModel deviceInfoModel)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            var result = new AnalogInputResultCalModel(); int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<ReadAnalogInputResultScalingCalListRequest,
                    ReadAnalogInputResultScalingCalListRequest.Body>(Mackey, body =>
                    {
                        body.Id = id;
                    }));
                var response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--ReadAnalogInputResultScalingCalList>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--ReadAnalogInputResultScalingCalList>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var readAnalogInputResultScalingCalListResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as ReadAnalogInputResultScalingCalListResponse;
                if (readAnalogInputResultScalingCalListResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--ReadAnalogInputResultScalingCalList>>Result:" + sn + " " + readAnalogInputResultScalingCalListResponse.Response.Result);
                    return;
                }
                // ToArray copies both lists, so the model does not share them with the parsed
                // reply.
                result.InputScalingCalMeas = readAnalogInputResultScalingCalListResponse.Response.Measure.ToArray();
                result.InputScalingCalAccur = readAnalogInputResultScalingCalListResponse.Response.Accurate.ToArray();
            });
            await t;
            return result;
        }
        /// <summary>
        /// Sends the full list of settings in one request; the device receives exactly the entries
        /// passed, as rows of values in the column order of Profile. Entry order is the only
        /// position information carried.
        /// </summary>
        public static async Task<bool> ChangeModbusMasterDeviceConfigList(DeviceInfoModel deviceInfoModel, List<ModbusModel> ModbusModels)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            var result = false; int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<ChangeModbusMasterDeviceConfigListRequest,
                    ChangeModbusMasterDeviceConfigListRequest.Body>(Mackey, body =>
                    {
                        body.Id = id;
                        // Profile names the column order once, and every row below lists its
                        // values in that same order.
                        body.Profile = new List<string>() { "Description", "SlaveAddress", "FunctionCode", "StartAddr", "Enable", "DataType", "Unit", "DefaultValue", "MinValue", "MaxValue" };
                        var modbusAddressComList = new List<List<object>>();
                        // An empty ModbusModels sends the Profile with no rows.
                        foreach (var modbusModel in ModbusModels)
                        {
                            // IsEnable is sent as 0 or 1 and the enums as their numbers, as the
                            // read side takes them back.
                            modbusAddressComList.Add(new List<object>() { modbusModel.Description, modbusModel.SlaveAddress, (int)modbusModel.FunctionCode, modbusModel.StartAddr, Convert.ToInt16(modbusModel.IsEnable), (int)modbusModel.DataType, modbusModel.Unit, modbusModel.DefaultValue, modbusModel.MinValue, modbusModel.MaxValue });
                        }
                        body.ModbusMasterDeviceConfigList = modbusAddressComList;
                    }));
                var response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--ChangeModbusMasterDeviceConfigList>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--ChangeModbusMasterDeviceConfigList>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var changeModbusMasterDeviceConfigListResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as ChangeModbusMasterDeviceConfigListResponse;
                if (changeModbusMasterDeviceConfigListResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--ChangeModbusMasterDeviceConfigList>>Result:" + sn + " " + changeModbusMasterDeviceConfigListResponse.Response.Result);
                    return;
                }
                result = true;
            });
            await t;
            return result;
        }
        /// <summary>
        /// Writes the measured values and the matching accurate values of all calibration points
        /// in a single request.
        /// </summary>
        public static async Task<bool> ChangeAnalogInputResultScalingCalList(DeviceInfoModel deviceInfoModel, AnalogInputResultCalModel CalModels)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            var result = false; int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<ChangeAnalogInputResultScalingCalListRequest,
                    ChangeAnalogInputResultScalingCalListRequest.Body>(Mackey, body =>
                    {
                        body.Id = id;
                        // new List<float>(array) copies each array, so later changes to CalModels
                        // do not reach the request.
                        body.Measure = new List<float>(CalModels.InputScalingCalMeas);
                        body.Accurate = new List<float>(CalModels.InputScalingCalAccur);
                    }));
                var response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--ChangeAnalogInputResultScalingCalList>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--ChangeAnalogInputResultScalingCalList>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var changeAnalogInputResultScalingCalListResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as ChangeAnalogInputResultScalingCalListResponse;
                if (changeAnalogInputResultScalingCalListResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--ChangeAnalogInputResultScalingCalList>>Result:" + sn + " " + changeAnalogInputResultScalingCalListResponse.Response.Result);
                    return;
                }
                result = true;
            });
            await t;
            return result;
        }
        /// <summary>
        /// mode defaults to "On" and is sent as the mode value unchanged.
        /// </summary>
        public static async Task<bool> COMBoardIntoTestMode(DeviceInfoModel deviceInfoModel, string mode = "On")
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            var result = false; int id = NextCommandId();
            var t = Task.Run(async () =>
            {
                mqttSLClient.Publish($"ToUFM/{sn}", ApplicationProtocolFactory.GetMessageWithMac<COMBoardIntoTestModeRequest,
                  COMBoardIntoTestModeRequest.Body>(Mackey, body =>
                  {
                      body.Id = id;
                      body.Mode = mode;
                  }));
                var response = await new DeviceMqttDataFactory().PollingResult(id, sn, GlobalDataParameter.PollingDataOuttimeSeconds);
                if (!response.ResultBool)
                {
                    Logger.Instance.Error($"Received--COMBoardIntoTestMode>>Error:{sn} {response.Error}");
                    return;
                }
                if (ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString).Contains("JsonError"))
                {
                    Logger.Instance.Error($"Received--COMBoardIntoTestMode>>Error:{sn} {ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)}");
                    return;
                }
                var cOMBoardIntoTestModeResponse = ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString)) as COMBoardIntoTestModeResponse;
                if (cOMBoardIntoTestModeResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--COMBoardIntoTestMode>>Result:" + sn + " " + cOMBoardIntoTestModeResponse.Response.Result);
                    return;
                }
                result = true;
            });
            await t;
            return result;
        }
        /// <summary>
        /// Runs the self-test item named by the enum and returns a ResultParameter instead of a
        /// bool. Unlike the other commands, it publishes and waits without Task.Run. It also goes
        /// through GetResponse, which has already reduced ResultString to the body.
        /// </summary>
        public static async Task<ResultParameter> DeviceSelfCheck(DeviceInfoModel deviceInfoModel, DeviceSelfTestEnum deviceSelfTest)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            var response = new ResultParameter(); int id = NextCommandId();
            string jsonData = ApplicationProtocolFactory.GetMessageWithMac<DeviceSelfCheckRequest,
                  DeviceSelfCheckRequest.Body>(Mackey, body =>
                  {
                      body.Id = id;
                      // Items carries the member name from ToString, not its number.
                      body.Items = deviceSelfTest.ToString();
                  });
            // The message is built before publishing, outside any task, so an error while building
            // it reaches the caller directly.
            mqttSLClient.Publish($"ToUFM/{sn}", jsonData);
            // No window is passed, so GetResponse uses PollingDataOuttimeSeconds. It logs its own
            // failures under the name "DeviceSelfCheck".
            response = await new DeviceMqttDataFactory().GetResponse(id, sn, "DeviceSelfCheck");
            if (response.ResultBool)
            {
                // ResultString is already the body here, so it goes to FromJson without another
                // GetJsonInReceiveMessage.
                var deviceSelfCheckResponse = ApplicationProtocolFactory.FromJson(response.ResultString) as DeviceSelfCheckResponse;
                // A reply that arrived but is not "OK" becomes a failure, with the Result text as
                // Error.
                response.ResultBool = deviceSelfCheckResponse.Response.Result == "OK";
                if (!response.ResultBool)
                {
                    response.Error = deviceSelfCheckResponse.Response.Result;
                    Logger.Instance.Error($"Received--DeviceSelfCheck>>Result:{sn} {deviceSelfCheckResponse.Response.Result}");
                }
            }
            return response;
        }
        /// <summary>
        /// Publishes a self-check request with the caller's Items text and returns at once. No
        /// reply is awaited or read, so the caller gets no confirmation.
        /// </summary>
        public static void StopDeviceSelfCheck(DeviceInfoModel deviceInfoModel, string deviceSelfTest)
        {
            string sn = deviceInfoModel.SN;
            string Mackey = deviceInfoModel.MAC_Key;
            int id = NextCommandId();
            string jsonData = ApplicationProtocolFactory.GetMessageWithMac<DeviceSelfCheckRequest,
                  DeviceSelfCheckRequest.Body>(Mackey, body =>
                  {
                      body.Id = id;
                      // Items is free text here, not an enum name.
                      body.Items = deviceSelfTest;
                  });
            mqttSLClient.Publish($"ToUFM/{sn}", jsonData);
        }

        /// <summary>
        /// Shared wait-and-unwrap step. It polls for the reply with this id, then GetJson reduces
        /// it to the body or marks it failed. command only names the step in log lines.
        /// </summary>
        async Task<ResultParameter> GetResponse(int id, string sn, string command, double outtime = -1)
        {
            // -1 means PollingDataOuttimeSeconds, as in ConfigChange.
            if (outtime == -1)
            {
                outtime = GlobalDataParameter.PollingDataOuttimeSeconds;
            }
            ResultParameter response = await new DeviceMqttDataFactory().PollingResult(id, sn, outtime);
            if (!response.ResultBool)
            {
                Logger.Instance.Error($"Received--" + command + $">>Error:{sn} {response.Error}");
                // A timeout is returned at once, with Error "overtime" and no message.
                return response;
            }
            // After this step ResultString is the body only, or ResultBool is false with the body
            // in Error.
            response = GetJson(response);
            if (!response.ResultBool)
            {
                // A failure at this point means the body contained "JsonError", and that body is
                // what gets logged.
                Logger.Instance.Error($"Received--" + command + $">>Error:{sn} {response.Error}");
            }
            return response;
        }

        /// <summary>
        /// Background liveness loop, started once from Start. About once a second it drops devices
        /// silent for more than ReceivDataOuttimeSeconds. Every HeartInterval passes it
        /// heartbeats each tracked device.
        /// </summary>
        static void KeepAlive()
        {
            // The task StartNew returns is not kept, and the loop has no exit condition, so
            // nothing awaits or ends it from here.
            Task.Factory.StartNew(async () =>
            {
                // Counts completed connected passes of about one second each and decides when a
                // heartbeat round is due.
                int second = 0;
                List<string> list;
                while (true)
                {
                    // While disconnected the loop only waits, 3 seconds per pass, as the client
                    // connects again by itself. The heartbeat counter and the expiry check are
                    // both paused, so devices are not dropped during an outage.
                    if (mqttSLClient?.IsConnected == false)
                    {
                        await Task.Delay(new TimeSpan(TimeSpan.TicksPerSecond * 3));
                        continue;
                    }
                    // This is an exact match. With HeartInterval 5, passes run with second at 0 to
                    // 4, and the round runs on the pass where it reaches 5. The count then
                    // restarts at 0, so a round comes about every 5 passes plus the time the round
                    // itself takes.
                    if (second == GlobalDataParameter.AppConfig.HeartInterval)
                    {
                        second = 0;
                        // The keys are copied first, so serials added or removed during the round
                        // do not change which serials get a heartbeat in it.
                        list = new List<string>();
                        list.AddRange(LastReceiveTimeList.Keys);
                        foreach (var item in list)
                        {
                            // Heartbeats go out one device at a time. A round with 3 silent
                            // devices can take 3 times PollingDataOuttimeSeconds, and the expiry
                            // check waits until the round ends.
                            // A failed publish is logged and counts as no reply, so the loop goes on.
                            bool result = false;
                            try
                            {
                                result = await HeartBeat(item);
                            }
                            catch (Exception ex)
                            {
                                Logger.Instance.Error("KeepAlive--HeartBeat>>Error", ex);
                            }
                            // With no reply the serial keeps its old time, so repeated misses let
                            // it age past ReceivDataOuttimeSeconds, and the expiry check below
                            // drops it.
                            if (!result)
                            {
                                continue;
                            }
                            LastReceiveTimeList[item] = DateTime.Now;
                        }
                    }
                    // Expiry runs on every connected pass, not only after heartbeats. It collects
                    // the serials first and removes them in a second loop.
                    List<string> removeList = new List<string>();
                    foreach (var item in LastReceiveTimeList)
                    {
                        DateTime lastTime = item.Value;
                        TimeSpan timeSpan = DateTime.Now - lastTime;
                        // Duration makes the age positive, so a clock moved back also counts as
                        // elapsed time; a stamp 40 seconds in the future reads as 40 seconds old.
                        timeSpan = timeSpan.Duration();
                        // The comparison is strictly greater. With ReceivDataOuttimeSeconds at 30,
                        // an age of 30.5 s drops the serial and 30.0 s keeps it. Once dropped, it
                        // gets no more heartbeats until AddAliveDevice lists it again.
                        if (timeSpan.TotalSeconds > GlobalDataParameter.ReceivDataOuttimeSeconds)
                        {
                            removeList.Add(item.Key);
                            continue;
                        }
                    }
                    foreach (var item in removeList)
                    {
                        // TryRemove returns false if the serial is already gone, and that result
                        // is ignored.
                        LastReceiveTimeList.TryRemove(item, out DateTime _);
                    }
                    // A one-second step between passes. With each pass's own work added, the
                    // counter runs slightly slower than real seconds.
                    await Task.Delay(new TimeSpan(TimeSpan.TicksPerSecond));
                    second = second + 1;
                }
            }, TaskCreationOptions.LongRunning);
        }
        /// <summary>
        /// Splits a raw reply into its body. A body containing "JsonError" sets ResultBool false
        /// with the body as Error and leaves ResultString raw. Otherwise ResultBool becomes true
        /// and ResultString is replaced by the body. It changes and returns the same object it was
        /// given.
        /// </summary>
        static ResultParameter GetJson(ResultParameter response)
        {
            var body = ApplicationProtocolFactory.GetJsonInReceiveMessage(response.ResultString);
            if (body.Contains("JsonError"))
            {
                response.ResultBool = false;
                response.Error = body;
            }
            else
            {
                response.ResultBool = true;
                response.ResultString = body;
            }
            return response;
        }
        /// <summary>
        /// A string-returning variant with the same 100 ms polling. Its window is always
        /// PollingDataOuttimeSeconds, and commmand only labels the timeout log line.
        /// </summary>
        async Task<string> PollingResult(int id, string sn, string commmand)
        {
            // TryRemove sets its out argument to null when the id is absent, so after a timeout
            // this returns null rather than the empty string set here.
            string result = "";
            DateTime startTime = DateTime.Now;
            while (true)
            {
                // TryRemove takes the reply out, so each reply is handed to one waiter only.
                if (mqttSLClient.ReceivedMessages.TryRemove(id, out result))
                {
                    // Unlisted serials are not added. Only an existing entry gets its time
                    // refreshed.
                    if (!LastReceiveTimeList.ContainsKey(sn))
                    {
                        break;
                    }
                    LastReceiveTimeList[sn] = DateTime.Now;
                    break;
                }
                TimeSpan timeSpan = DateTime.Now - startTime;
                timeSpan = timeSpan.Duration();
                if (timeSpan.TotalSeconds > GlobalDataParameter.PollingDataOuttimeSeconds)
                {
                    Logger.Instance.Error($"Received--{commmand}>>Error: {sn}+overtime");
                    break;
                }
                await Task.Delay(new TimeSpan(TimeSpan.TicksPerMillisecond * 100));
            }
            return result;
        }
        /// <summary>
        /// Waits for the reply keyed by id in ReceivedMessages, checking every 100 ms until it
        /// appears or more than outtime seconds have passed. On success ResultBool is true and
        /// ResultString holds the raw message. On timeout ResultBool is false and Error is
        /// "overtime". A listed serial gets its timestamp refreshed, which keeps devices that
        /// answer commands from expiring in KeepAlive.
        /// </summary>
        async Task<ResultParameter> PollingResult(int id, string sn, double outtime)
        {
            ResultParameter result = new ResultParameter();
            string resultString = "";
            DateTime startTime = DateTime.Now;
            while (true)
            {
                // Replies are matched by id alone, not by serial, so ids must differ across all
                // commands in flight to any device; NextCommandId hands out distinct ones.
                if (mqttSLClient.ReceivedMessages.TryRemove(id, out resultString))
                {
                    if (LastReceiveTimeList.ContainsKey(sn))
                    {
                        LastReceiveTimeList[sn] = DateTime.Now;
                    }
                    result.ResultBool = true;
                    result.ResultString = resultString;
                    break;
                }
                TimeSpan timeSpan = DateTime.Now - startTime;
                timeSpan = timeSpan.Duration();
                // With outtime 5, the first check after 5 s of waiting ends the loop, after
                // roughly 50 checks. An outtime of 0 still tries TryRemove at least once before
                // giving up.
                if (timeSpan.TotalSeconds > outtime)
                {
                    result.ResultBool = false;
                    result.Error = "overtime";
                    break;
                }
                // With 100 ms between checks, a reply is noticed up to about 100 ms after it
                // arrives.
                await Task.Delay(new TimeSpan(TimeSpan.TicksPerMillisecond * 100));
            }
            return result;
        }
        /// <summary>
        /// The time text of the queries by time: "yyyy/MM/dd HH:mm:ss", 24-hour clock, the value
        /// as given.
        /// </summary>
        static string DateTimeToString(DateTime dateTime)
        {
            // InvariantCulture keeps "/" and ":" as written; under some machine cultures these
            // format characters would otherwise become the local date or time separator. The hours
            // use a 24-hour clock, so 9:05:03 in the afternoon becomes 21:05:03.
            return dateTime.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Builds one AlarmModel from a log entry through Parse. ReadAlarmLogsByTime passes its
        /// FilterAlarmLogs entries here, so those entries are of type
        /// AlarmLogResponse.Body.AlarmLogInfo.
        /// </summary>
        static AlarmModel NewAlarmModel(AlarmLogResponse.Body.AlarmLogInfo item)
        {
            var alarmModel = new AlarmModel();
            alarmModel.Parse(item);
            return alarmModel;
        }
        /// <summary>
        /// Builds one EventModel from an entry through Parse. ReadEventsByTime passes its
        /// FilterEventLogs entries here, so those entries are of type
        /// ReadEventsResponse.Body.EventInfo.
        /// </summary>
        static EventModel NewEventModel(ReadEventsResponse.Body.EventInfo item)
        {
            var eventModel = new EventModel();
            eventModel.Parse(item);
            return eventModel;
        }
        /// <summary>
        /// Hands out command ids 1, 2, 3 and so on under the lock. At int.MaxValue the counter
        /// resets to 0 and the call returns 1, so 0 and negative ids are never returned and the
        /// increment never overflows.
        /// </summary>
        static int NextCommandId()
        {
            lock (lockCommandIdObj)
            {
                if (commandId == int.MaxValue)
                {
                    commandId = 0;
                }
                return ++commandId;
            }
        }

    }
}
