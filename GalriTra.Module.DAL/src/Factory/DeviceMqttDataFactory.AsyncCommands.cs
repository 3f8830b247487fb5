/*
 * Sends commands to a device over MQTT and turns its replies into booleans or models. Each public
 * method follows the same path: it builds a message with GetMessageWithMac from a string joining
 * MacKey.Key with mqttSLClient.Sn, publishes it to "ToUFM/{sn}", and awaits GetResponse with the
 * same id, the same sn and a command name. When a reply arrives, its ResultString is parsed with
 * FromJson and its Result field is checked against "OK". Failures are signalled by a default value
 * rather than an exception: false, a freshly constructed model, or an empty list. The two
 * list-reading methods also return null when building their result throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using GC.DolphinProtocol.Application.Command;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Util.Common;

namespace GalriTra.Module.DAL.Factory
{
    /// <summary>
    /// 报文数据处理
    /// </summary>
    public partial class DeviceMqttDataFactory
    {
        /// <summary>
        /// 发送heartbeat命令
        /// </summary>
        /// <param name="id"></param>
        /// <param name="sn"></param>
        /// <returns></returns>
        public async Task<bool> HeartBeatAsync(int id, string sn)
        {
            // The first argument joins MacKey.Key, "!", this client's Sn and "@", and every
            // command in this class builds it the same way. The callback fills the request body
            // before GetMessageWithMac returns the message text.
            string messageWithMac = GC.DolphinProtocol.Application.ApplicationProtocolFactory.GetMessageWithMac<HeartBeatRequest, HeartBeatRequest.Body>($"{GalriTra.Util.MQTT.MacKey.Key}!{mqttSLClient.Sn}@",
                body =>
                {
                    body.Id = id;
                });

            // Replies are not read from this client directly; the matching reply is awaited
            // afterwards through GetResponse using the same id and sn.
            mqttSLClient.Publish($"ToUFM/{sn}", messageWithMac);
            // Heartbeat is the only command that passes 5 here, while every other method relies on
            // GetResponse's default for that parameter. The await goes through a newly created
            // DeviceMqttDataFactory rather than this instance.
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "HeartBeat", 5);
            // Success means only that a matching reply arrived; the reply body is never parsed, so
            // its content does not affect the result.
            var result = response.ResultBool;

            if (!result)
            {
                // A false ResultBool is logged as a timeout at Debug level, whereas the other
                // commands log a non-OK result at Error level.
                Logger.Instance.Debug("Received--HeartBeatResponse>>Timeout:" + sn);
            }
            return result;
        }

        /// <summary>
        /// 发送SetTime命令
        /// </summary>
        /// <param name="id"></param>
        /// <param name="sn"></param>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public async Task<bool> SetTimeAsync(int id, string sn, DateTime dateTime)
        {
            // Stays false unless a reply arrives and its Result is exactly "OK".
            bool result = false;
            string mac = $"{GalriTra.Util.MQTT.MacKey.Key}!{mqttSLClient.Sn}@";

            string jsonData = GC.DolphinProtocol.Application.ApplicationProtocolFactory.GetMessageWithMac<SetTimeRequest, SetTimeRequest.Body>(mac, (body) =>
            {
                body.Id = id;
                // Only the year through second fields are copied, so sub-second parts are dropped,
                // and the DateTime's Kind is not used: the values are sent exactly as they are
                // held.
                body.Data = new SetTimeRequest.Body.Date()
                {
                    Year = dateTime.Year,
                    Month = dateTime.Month,
                    Day = dateTime.Day,
                    Hour = dateTime.Hour,
                    Minute = dateTime.Minute,
                    Second = dateTime.Second
                };
            });

            mqttSLClient.Publish($"ToUFM/{sn}", jsonData);
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "SetTime");

            // No reply gives false without any log entry here.
            if (!response.ResultBool) return result;

            // FromJson returns a general object, which "as" narrows to SetTimeResponse; the
            // comparison that follows is an exact, case-sensitive match on "OK".
            var setTimeResponse = GC.DolphinProtocol.Application.ApplicationProtocolFactory.FromJson(response.ResultString) as SetTimeResponse;
            result = setTimeResponse.Response.Result == "OK";
            if (result == false)
            {
                Logger.Instance.Error("Received--SetTime>>Result:" + sn + " " + setTimeResponse.Response.Result);
            }

            return result;
        }

 
        /// <summary>
        /// 发送ResetTotalizers命令
        /// </summary>
        /// <param name="id"></param>
        /// <param name="sn"></param>
        /// <returns></returns>
        public async Task<bool> ResetTotalizersAsync(int id, string sn, List<double> totalizers, List<string> type)
        {
            // Stays false on a missing reply, a non-OK Result, or a parse failure.
            bool result = false;
            string mac = $"{GalriTra.Util.MQTT.MacKey.Key}!{mqttSLClient.Sn}@";

            string jsonData = GC.DolphinProtocol.Application.ApplicationProtocolFactory.GetMessageWithMac<ResetTotalizersRequest, ResetTotalizersRequest.Body>(mac, (body) =>
            {
                body.Id = id;
                // Both lists are assigned by reference, not copied, so they are serialized in
                // whatever state they have when GetMessageWithMac runs.
                body.Totalizers = totalizers;
                body.Type = type;
            });

            mqttSLClient.Publish($"ToUFM/{sn}", jsonData);
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "ResetTotalizers");

            if (!response.ResultBool) return result;

            // Unlike SetTime, parsing is wrapped so that a reply that cannot be parsed, or that is
            // not a ResetTotalizersResponse, is logged and reported as false instead of throwing
            // to the caller.
            try
            {
                var resetTotalizersResponse = GC.DolphinProtocol.Application.ApplicationProtocolFactory.FromJson(response.ResultString) as ResetTotalizersResponse;
                result = resetTotalizersResponse.Response.Result == "OK";
                if (result == false)
                {
                    Logger.Instance.Error("Received--ResetTotalizers>>Result:" + sn + " " + resetTotalizersResponse.Response.Result);
                }
            }
            catch (Exception)
            {
                Logger.Instance.Error("Received--ResetTotalizers>>Parse error");
            }

            return result;
        }

        #region 获取历史日志
        /// <summary>
        /// 获取历史日志次数
        /// </summary>
        /// <param name="id"></param>
        /// <param name="sn"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public async Task<InquireModel> HistoricalDataByTimeAsync(int id, string sn, DateTime startTime, DateTime endTime, string Type)
        {
            // Returned untouched, with its default values, when no reply arrives or the device
            // reports something other than "OK", so callers cannot tell these two cases apart from
            // the returned model alone.
            InquireModel result = new InquireModel();

            string mac = $"{GalriTra.Util.MQTT.MacKey.Key}!{mqttSLClient.Sn}@";


            string jsonData = GC.DolphinProtocol.Application.ApplicationProtocolFactory.GetMessageWithMac<HistoricalDataByTimeRequest, HistoricalDataByTimeRequest.Body>(mac, (body) =>
            {
                body.Id = id;
                // The custom "/" is the culture's date separator, so InvariantCulture keeps it a
                // literal slash. The result is a four-digit year, two-digit month, day, 24-hour
                // hour, minute and second.
                body.StartTime = startTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
                body.EndTime = endTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
                body.Type = Type;
            });

            mqttSLClient.Publish($"ToUFM/{sn}", jsonData);
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "HistoricalDataByTime");

            if (!response.ResultBool) return result;

            var commandResponse = GC.DolphinProtocol.Application.ApplicationProtocolFactory.FromJson(response.ResultString) as HistoricalDataByTimeResponse;
            if (commandResponse.Response.Result != "OK")
            {
                Logger.Instance.Error("Received--HistoricalDataByTime>>Result:" + sn + " " + commandResponse.Response.Result);
                return result;
            }

            // Only StartIndex, ReadCount and Step are copied from the reply; any other fields of
            // InquireModel keep their defaults.
            result.StartIndex = commandResponse.Response.StartIndex;
            result.ReadCount = commandResponse.Response.ReadCount;
            result.Step = commandResponse.Response.Step;

            return result;
        }
        #endregion



        #region 调试
        /// <summary>
        /// 获取日志次数
        /// </summary>
        /// <param name="id"></param>
        /// <param name="sn"></param>
        /// <returns></returns>
        public async Task<InquireModel> ReadAlarmLogsByTimeAsync(int id, string sn, DateTime startTime, DateTime endTime)
        {
            // Returned with default values when no reply arrives or the reply's Result is not
            // "OK".
            InquireModel result = new InquireModel();

            string mac = $"{GalriTra.Util.MQTT.MacKey.Key}!{mqttSLClient.Sn}@";


            string jsonData = GC.DolphinProtocol.Application.ApplicationProtocolFactory.GetMessageWithMac<ReadAlarmLogsByTimeRequest, ReadAlarmLogsByTimeRequest.Body>(mac, (body) =>
            {
                body.Id = id;
                // Uses the same invariant "yyyy/MM/dd HH:mm:ss" formatting as
                // HistoricalDataByTime. Unlike that command, there is no Type field.
                body.StartTime = startTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
                body.EndTime = endTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
            });

            mqttSLClient.Publish($"ToUFM/{sn}", jsonData);
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "ReadAlarmLogsByTime");

            if (!response.ResultBool) return result;

            var commandResponse = GC.DolphinProtocol.Application.ApplicationProtocolFactory.FromJson(response.ResultString) as ReadAlarmLogsByTimeResponse;
            if (commandResponse.Response.Result != "OK")
            {
                Logger.Instance.Error("Received--ReadAlarmLogsByTime>>Result:" + sn + " " + commandResponse.Response.Result);
                return result;
            }

            // Step is not set here, unlike HistoricalDataByTime, so it keeps InquireModel's
            // default.
            result.StartIndex = commandResponse.Response.StartIndex;
            result.ReadCount = commandResponse.Response.ReadCount;

            return result;
        }

        /// <summary>
        /// 获取事件日志次数
        /// </summary>
        /// <param name="id"></param>
        /// <param name="sn"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public async Task<InquireModel> ReadEventsByTimeAsync(int id, string sn, DateTime startTime, DateTime endTime)
        {
            // Returned with default values on no reply or a non-OK Result.
            InquireModel result = new InquireModel();

            string mac = $"{GalriTra.Util.MQTT.MacKey.Key}!{mqttSLClient.Sn}@";


            string jsonData = GC.DolphinProtocol.Application.ApplicationProtocolFactory.GetMessageWithMac<ReadEventsByTimeRequest, ReadEventsByTimeRequest.Body>(mac, (body) =>
            {
                body.Id = id;
                // Formatted with InvariantCulture so the slashes and the 24-hour clock do not
                // depend on the machine's culture settings.
                body.StartTime = startTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
                body.EndTime = endTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
            });

            mqttSLClient.Publish($"ToUFM/{sn}", jsonData);
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "ReadEventsByTime");

            if (!response.ResultBool) return result;

            var commandResponse = GC.DolphinProtocol.Application.ApplicationProtocolFactory.FromJson(response.ResultString) as ReadEventsByTimeResponse;
            if (commandResponse.Response.Result != "OK")
            {
                Logger.Instance.Error("Received--ReadEventsByTime>>Result:" + sn + " " + commandResponse.Response.Result);
                return result;
            }

            // Only StartIndex and ReadCount come from the reply; Step stays at its default.
            result.StartIndex = commandResponse.Response.StartIndex;
            result.ReadCount = commandResponse.Response.ReadCount;

            return result;
        }

        /// <summary>
        /// 发送ReadModbusMasterDeviceConfigList命令
        /// </summary>
        /// <param name="id"></param>
        /// <param name="sn"></param>
        /// <returns></returns>
        public async Task<List<ModbusModel>> ReadModbusMasterDeviceConfigListAsync(int id, string sn)
        {
            // Three outcomes are possible for the caller: an empty list when no reply arrives, a
            // filled list on success, and null when converting the reply entries throws.
            List<ModbusModel> result = new List<ModbusModel>();

            string mac = $"{GalriTra.Util.MQTT.MacKey.Key}!{mqttSLClient.Sn}@";


            var jsonData = GC.DolphinProtocol.Application.ApplicationProtocolFactory.GetMessageWithMac<ReadModbusMasterDeviceConfigListRequest, ReadModbusMasterDeviceConfigListRequest.Body>(mac, (body) =>
            {
                body.Id = id;
            });

            mqttSLClient.Publish($"ToUFM/{sn}", jsonData);
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "ReadModbusMasterDeviceConfigList");

            if (!response.ResultBool) return result;

            // Parsing happens outside the try block, so only failures while walking ModbusList and
            // copying its entries are turned into a null result.
            var modbusListResponse = GC.DolphinProtocol.Application.ApplicationProtocolFactory.FromJson(response.ResultString) as ReadModbusMasterDeviceConfigListResponse;
            try
            {
                foreach (var item in modbusListResponse.ModbusList)
                {
                    var modbusAddressCom = new ModbusModel();

                    modbusAddressCom.Description = item.Description;
                    modbusAddressCom.SlaveAddress = item.SlaveAddress;
                    // FunctionCode and DataType arrive as numbers and are cast directly to the
                    // enums, so an out-of-range number becomes an unnamed enum value rather than
                    // an error. The write path in ChangeModbusMasterDeviceConfigListRequestAsync
                    // casts them back to int.
                    modbusAddressCom.FunctionCode = (GalriTra.Module.DAL.Enum.FunctionCodeEnum)item.FunctionCode;
                    modbusAddressCom.StartAddr = item.StartAddr;
                    modbusAddressCom.IsEnable = item.Enable;
                    modbusAddressCom.DataType = (GalriTra.Module.DAL.Enum.DataTypeEnum)item.DataType;
                    modbusAddressCom.Unit = item.Unit;
                    modbusAddressCom.DefaultValue = item.DefaultValue;
                    modbusAddressCom.MinValue = item.MinValue;
                    modbusAddressCom.MaxValue = item.MaxValue;
                    result.Add(modbusAddressCom);
                }
            }
            catch (Exception e)
            {
                // Any entries already added are discarded by returning null instead of a partial
                // list.
                result = null;
                Logger.Instance.Error("Received--ReadModbusMasterDeviceConfigList>>ToObject-Error:" + sn + " " + e.ToString());
            }
            return result;
        }

        /// <summary>
        /// 发送ReadAnalogInputResultScalingCalList命令
        /// </summary>
        /// <param name="id"></param>
        /// <param name="sn"></param>
        /// <returns></returns>
        public async Task<AnalogInputResultCalModel> ReadAnalogInputResultScalingCalListAsync(int id, string sn)
        {
            // Returned empty when no reply arrives, filled on success, or replaced by null when
            // reading AICal throws.
            AnalogInputResultCalModel result = new AnalogInputResultCalModel();

            string mac = $"{GalriTra.Util.MQTT.MacKey.Key}!{mqttSLClient.Sn}@";


            var jsonData = GC.DolphinProtocol.Application.ApplicationProtocolFactory.GetMessageWithMac<ReadAnalogInputResultScalingCalListRequest, ReadAnalogInputResultScalingCalListRequest.Body>(mac, (body) =>
            {
                body.Id = id;
            });

            mqttSLClient.Publish($"ToUFM/{sn}", jsonData);
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "ReadAnalogInputResultScalingCalList");

            if (!response.ResultBool) return result;

            var scalingCalListResponse = GC.DolphinProtocol.Application.ApplicationProtocolFactory.FromJson(response.ResultString) as ReadAnalogInputResultScalingCalListResponse;
            try
            {
                // Both fields are taken from the reply's AICal section; if it is missing, the
                // resulting exception is caught below and the method returns null.
                result.InputScalingCalMeas = scalingCalListResponse.AICal.InputScalingCalMeas;
                result.InputScalingCalAccur = scalingCalListResponse.AICal.InputScalingCalAccur;
            }
            catch (Exception e)
            {
                result = null;
                Logger.Instance.Error("Received--AnalogInputResultScalingCalList>>ToObject-Error:" + sn + " " + e.ToString());
            }
            return result;
        }

        /// <summary>
        /// 发送ChangeListRequest命令
        /// </summary>
        /// <param name="id"></param>
        /// <param name="sn"></param>
        /// <returns></returns>
        public async Task<bool> ChangeModbusMasterDeviceConfigListRequestAsync(int id, string sn, List<ModbusModel> ModbusModels)
        {
            // Stays false unless a reply arrives with Result exactly "OK".
            bool result = false;

            string mac = $"{GalriTra.Util.MQTT.MacKey.Key}!{mqttSLClient.Sn}@";

            var jsonData = GC.DolphinProtocol.Application.ApplicationProtocolFactory.GetMessageWithMac<ChangeModbusMasterDeviceConfigListRequest, ChangeModbusMasterDeviceConfigListRequest.Body>(mac, (body) =>
            {
                body.Id = id;
                // These column names are sent once, and each row built below lists its values in
                // exactly this order, so adding or reordering a field means changing both this
                // list and the row in step.
                body.Profile = new List<string>() { "Description", "SlaveAddress", "FunctionCode", "StartAddr", "Enable", "DataType", "Unit", "DefaultValue", "MinValue", "MaxValue" };

                var modbusAddressComList = new List<List<dynamic>>();
                // An empty ModbusModels produces an empty row list, which is still sent with the
                // Profile header.
                foreach (var modbusModel in ModbusModels)
                {
                    // Enums go out as their int values, and IsEnable goes through Convert.ToInt16,
                    // which yields a 16-bit number. This mirrors the read path, which casts the
                    // numbers back to enums.
                    modbusAddressComList.Add(new List<dynamic>() { modbusModel.Description, modbusModel.SlaveAddress, (int)modbusModel.FunctionCode, modbusModel.StartAddr, Convert.ToInt16(modbusModel.IsEnable), (int)modbusModel.DataType, modbusModel.Unit, modbusModel.DefaultValue, modbusModel.MinValue, modbusModel.MaxValue });
                }
                body.ModbusMasterDeviceConfigList = modbusAddressComList;
            });

            mqttSLClient.Publish($"ToUFM/{sn}", jsonData);
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "ChangeModbusMasterDeviceConfigList");

            if (!response.ResultBool) return result;

            var writeModbusAddressResponse = GC.DolphinProtocol.Application.ApplicationProtocolFactory.FromJson(response.ResultString) as ChangeModbusMasterDeviceConfigListResponse;
            result = writeModbusAddressResponse.Response.Result == "OK";
            if (result == false)
            {
                Logger.Instance.Error("Received--ChangeModbusMasterDeviceConfigList>>Result:" + sn + " " + writeModbusAddressResponse.Response.Result);
            }

            return result;
        }

        /// <summary>
        /// 发送AnalogInputResultScalingCalListRequest命令
        /// </summary>
        /// <param name="id"></param>
        /// <param name="sn"></param>
        /// <returns></returns>
        public async Task<bool> ChangeAnalogInputResultScalingCalListRequestAsync(int id, string sn, AnalogInputResultCalModel CalModels)
        {
            // Stays false unless the device replies with Result exactly "OK".
            bool result = false;

            string mac = $"{GalriTra.Util.MQTT.MacKey.Key}!{mqttSLClient.Sn}@";

            var jsonData = GC.DolphinProtocol.Application.ApplicationProtocolFactory.GetMessageWithMac<ChangeAnalogInputResultScalingCalListRequest, ChangeAnalogInputResultScalingCalListRequest.Body>(mac, (body) =>
            {
                body.Id = id;
                // The List<float> constructor copies the elements, so later changes to CalModels
                // do not alter the body being serialized. Measure and Accurate take the values
                // that ReadAnalogInputResultScalingCalListAsync reads as InputScalingCalMeas and
                // InputScalingCalAccur.
                body.Measure = new List<float>(CalModels.InputScalingCalMeas);
                body.Accurate = new List<float>(CalModels.InputScalingCalAccur);
            });

            mqttSLClient.Publish($"ToUFM/{sn}", jsonData);
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "ChangeAnalogInputResultScalingCalList");

            if (!response.ResultBool) return result;

            var analogInputResultScalingCalListResponse = GC.DolphinProtocol.Application.ApplicationProtocolFactory.FromJson(response.ResultString) as ChangeAnalogInputResultScalingCalListResponse;
            result = analogInputResultScalingCalListResponse.Response.Result == "OK";
            if (result == false)
            {
                Logger.Instance.Error("Received--ChangeAnalogInputResultScalingCalList>>Result:" + sn + " " + analogInputResultScalingCalListResponse.Response.Result);
            }

            return result;
        }

        /// <summary>
        /// 发送COMBoardIntoTestMode命令
        /// </summary>
        /// <param name="id"></param>
        /// <param name="sn"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public async Task<bool> COMBoardIntoTestModeAsync(int id, string sn, string mode)
        {
            // Stays false unless a reply arrives and its Result is "OK".
            bool result = false;

            string mac = $"{GalriTra.Util.MQTT.MacKey.Key}!{mqttSLClient.Sn}@";


            string jsonData = GC.DolphinProtocol.Application.ApplicationProtocolFactory.GetMessageWithMac<COMBoardIntoTestModeRequest, COMBoardIntoTestModeRequest.Body>(mac, (body) =>
            {
                body.Id = id;
                // The mode string is passed through unchanged; no value is checked here.
                body.Mode = mode;
            });

            mqttSLClient.Publish($"ToUFM/{sn}", jsonData);
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "COMBoardIntoTestMode");

            if (!response.ResultBool) return result;

            var cOMBoardIntoTestModeResponse = GC.DolphinProtocol.Application.ApplicationProtocolFactory.FromJson(response.ResultString) as COMBoardIntoTestModeResponse;
            // Same exact "OK" comparison as the other write commands; any other Result string is
            // logged with the device's sn.
            result = cOMBoardIntoTestModeResponse.Response.Result == "OK";
            if (result == false)
            {
                Logger.Instance.Error("Received--COMBoardIntoTestModeResponse>>Result:" + sn + " " + cOMBoardIntoTestModeResponse.Response.Result);
            }
            return result;
        }
        #endregion
    }
}
