/*
 * Sends MAC-keyed request messages to a device over MQTT and turns the device's replies into
 * results the caller can use. Each method builds a JSON request through
 * ApplicationProtocolFactory.GetMessageWithMac and fills the body with the caller's id and
 * arguments. It publishes the request on "ToUFM/" plus the device serial number through the shared
 * static mqttSLClient. Then, except in ConfigSysControl_Change, it awaits GetResponse on a new
 * DeviceMqttDataFactory instance, passing the same id, the serial number and a command name. When
 * GetResponse reports success, FromJson turns the reply text back into a typed response, and its
 * Result is compared with "OK"; failures are logged through Logger.Instance. Boolean methods
 * return false, and data methods other than responseJson_Change return null, when no success is
 * reported or the result is not "OK".
 */
using GalriTra.Module.DAL.Common;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using GC.DolphinProtocol.Application;
using GC.DolphinProtocol.Application.Command;
using GC.DolphinProtocol.Application.Entity;
using MQTTnet;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using GalriTra.Util.Common;
using System;
using System.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Linq;
using System.Globalization;
using System.Windows;

namespace GalriTra.Module.DAL.Factory
{
    public partial class DeviceMqttDataFactory
    {

        #region Config_Change

        /// <summary>
        /// Config_Change>>配置系统
        /// </summary>
        /// <returns>是否成功</returns>
        public static async Task<bool> Config_Change(string Mackey, int id, JObject data, string sn, double outtime)
        {
            // The caller's JObject goes into the body unchanged, so its shape is whatever the
            // device's configuration format needs; the same id is handed to GetResponse below.
            string jsonData = ApplicationProtocolFactory.GetMessageWithMac<ConfigChangeRequest, ConfigChangeRequest.Body>(Mackey, (body) =>
            {
                body.Id = id;
                body.Data = data;
            });
            // The request is published first and the reply is then awaited through GetResponse,
            // which receives the serial number and the id that was put in the body.
            DeviceMqttDataFactory.mqttSLClient.Publish("ToUFM/" + sn, jsonData);
            // Unlike every other awaiting method here, which passes -1, this one forwards the
            // caller's outtime to GetResponse.
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "ConfigChange", outtime);
            if (response.ResultBool)
            {
                // Only the exact text "OK" counts as success; any other Result is logged together
                // with the serial number and reported to the caller as false.
                var configChangeResponse = ApplicationProtocolFactory.FromJson(response.ResultString) as ConfigChangeResponse;
                var result = configChangeResponse.Response.Result == "OK";
                if (!result)
                {
                    Logger.Instance.Error("Received--ConfigChange>>Result:" + sn +" "+ configChangeResponse.Response.Result);

                }
                return result;
            }
            return false;
        }

        #endregion

        #region ConfigSysControl_Change

        /// <summary>
        /// ConfigSysControl_Change>>配置系统
        /// </summary>
        public static void ConfigSysControl_Change(string Mackey, int id, string action, string sn)
        {
            // The request is a ConfigLoadRequest whose body carries only the action string wrapped
            // in ActionArgs. Nothing is awaited after publishing, so the caller gets no word on
            // whether the device accepted the action.
            string jsonData = ApplicationProtocolFactory.GetMessageWithMac<ConfigLoadRequest, ConfigLoadRequest.Body>(Mackey, (body) =>
            {
                body.Id = id;
                body.Data = new ConfigLoadRequest.Body.ActionArgs() { Action = action };
            });
            DeviceMqttDataFactory.mqttSLClient.Publish("ToUFM/" + sn, jsonData);
        }

        #endregion

        #region SelectWaveform_Change

        /// <summary>
        /// SelectWaveform_Change>>选择波形
        /// </summary>
        /// <returns>是否成功</returns>
        public static async Task<bool> SelectWaveform_Change(string Mackey, int id, List<int> paths, string sn)
        {
            // The path list is placed in the body exactly as passed; no check for empty or
            // repeated entries is made here.
            string jsonData = ApplicationProtocolFactory.GetMessageWithMac<SelectWaveformRequest, SelectWaveformRequest.Body>(Mackey, (body) =>
            {
                body.Id = id;
                body.Paths = paths;
            });
            DeviceMqttDataFactory.mqttSLClient.Publish("ToUFM/" + sn, jsonData);
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "SelectWaveform", -1);
            if (response.ResultBool)
            {
                var selectWaveformResponse = ApplicationProtocolFactory.FromJson(response.ResultString) as SelectWaveformResponse;
                var result = selectWaveformResponse.Response.Result == "OK";
                if (!result)
                {
                    Logger.Instance.Error("Received--SelectWaveform>>Result:" + sn +" "+ selectWaveformResponse.Response.Result);
                }
                return result;

            }
            return false;
        }

        #endregion


        #region ReadWaveform_Change

        /// <summary>
        /// ReadWaveform_Change>>波形数据
        /// </summary>
        /// <returns>是否成功</returns>
        public static async Task<WaveFormModel> ReadWaveform_Change(string Mackey, int id, string sn)
        {

            // Only the id goes into the request body; all waveform data comes back in the reply.
            string jsonData = ApplicationProtocolFactory.GetMessageWithMac<ReadWaveformRequest, ReadWaveformRequest.Body>(Mackey, (body) =>
            {
                body.Id = id;
            });
            DeviceMqttDataFactory.mqttSLClient.Publish("ToUFM/" + sn, jsonData);
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "ReadWaveform", -1);
            if (response.ResultBool)
            {
                // The model is created before the Result check but is returned only when the
                // device answers "OK"; a non-OK answer gives null, the same as no reply at all.
                WaveFormModel result = new WaveFormModel();
                var readWaveformResponse = ApplicationProtocolFactory.FromJson(response.ResultString) as ReadWaveformResponse;
                if (readWaveformResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--ReadWaveform>>Result:" + sn +" "+ readWaveformResponse.Response.Result);
                    return null;

                }
                // Path is taken from the A-channel entry of the reply's waveform data.
                result.Path = readWaveformResponse.Response.Waveform.Data.WaveformAChannel;
                foreach (var item in readWaveformResponse.UpList)
                {
                    // Each sample time is multiplied by 1,000,000 and becomes the X of a
                    // System.Windows.Point, with the sample value as Y. For example, a time of
                    // 0.000025 becomes X = 25. Up and down samples go into separate lists, each in
                    // the order the reply gives them.
                    result.UpDataItems.Add(new Point(item.Time * 1000000, item.Value));
                }
                foreach (var item in readWaveformResponse.DownList)
                {
                    result.DownDataItems.Add(new Point(item.Time * 1000000, item.Value));
                }
                return result;

            }
            // Null here means GetResponse did not report success, and callers cannot tell this
            // apart from the null given for a non-OK reply.
            return null;
        }

        #endregion


        #region responseJson_Change

        /// <summary>
        /// ReadWaveform_Change>>波形数据
        /// </summary>
        /// <returns>不做解析返回JSON</returns>
        public static async Task<string> responseJson_Change(string Mackey, int id, string sn)
        {

            // This sends the same ReadWaveformRequest and waits under the same "ReadWaveform" name
            // as ReadWaveform_Change. It then hands back the raw reply text without parsing it or
            // checking its Result, so a non-OK reply still reaches the caller as a string.
            string jsonData = ApplicationProtocolFactory.GetMessageWithMac<ReadWaveformRequest, ReadWaveformRequest.Body>(Mackey, (body) =>
            {
                body.Id = id;
            });
            DeviceMqttDataFactory.mqttSLClient.Publish("ToUFM/" + sn, jsonData);
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "ReadWaveform", -1);
            if (response.ResultBool)
            {
                return response.ResultString;
            }
            return null;
        }

        #endregion


        #region ZeroMeter_Change

        /// <summary>
        /// ZeroMeter_Change>>归零
        /// </summary>
        /// <returns>是否成功</returns>
        public static async Task<bool> ZeroMeter_Change(string Mackey, int id, string sn)
        {

            string jsonData = ApplicationProtocolFactory.GetMessageWithMac<ZeroMeterRequest, ZeroMeterRequest.Body>(Mackey, (body) =>
            {
                body.Id = id;
            });
            DeviceMqttDataFactory.mqttSLClient.Publish("ToUFM/" + sn, jsonData);
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "ZeroMeter", -1);
            if (response.ResultBool)
            {
                var zeroMeterResponse = ApplicationProtocolFactory.FromJson(response.ResultString) as ZeroMeterResponse;
                var result = zeroMeterResponse.Response.Result == "OK";
                if (!result)
                {
                    Logger.Instance.Error("Received--ZeroMeter>>Result:" + sn + " "+ zeroMeterResponse.Response.Result);
                }
                return result;
            }
            return false;
        }

        #endregion

        #region HistoricalData_Change

        /// <summary>
        /// HistoricalData_Change>>获取缓存历史数据
        /// </summary>
        /// <param name="sn">设备序列号</param>
        ///<param name="startIndex">历史数据存储时的索引序号[开始位置]</param>
        ///<param name="count">读取数</param>
        ///<param name="Step">数据采集过程中的步骤标识[1:第一次采集 2:加载电缆数据 3:采集段均值 4:采集峰值]</param>
        ///<param name="type">0:升序 1:降序</param>
        /// <returns>Model</returns>
        public static async Task<IEnumerable<LiveDataModel>> HistoricalData_Change(string Mackey, int id, int startIndex, int count, int Step, string type, string sn)
        {

            // StartIndex, Cnt, Step and Type are sent as passed, with no range checks here. Type
            // is a string, so the ascending or descending choice travels as text.
            string jsonData = ApplicationProtocolFactory.GetMessageWithMac<HistoricalDataRequest, HistoricalDataRequest.Body>(Mackey, body =>
            {
                body.Id = id;
                body.StartIndex = startIndex;
                body.Cnt = count;
                body.Step = Step;
                body.Type = type;
            });
            DeviceMqttDataFactory.mqttSLClient.Publish("ToUFM/" + sn, jsonData);
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "HistoricalData", -1);
            if (response.ResultBool)
            {
                var historicalDataResponse = ApplicationProtocolFactory.FromJson(response.ResultString) as HistoricalDataResponse;
                // A non-OK Result is logged and gives null, the same value returned when no reply
                // is reported or an entry fails to parse.
                if (historicalDataResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--HistoricalData>>Result:" + sn + " " + historicalDataResponse.Response.Result);
                    return null;
                }
                try
                {
                    // Each history entry arrives as a JSON string and is parsed into a
                    // LiveDataModel. ToList forces the whole Select to run inside the try, so a
                    // malformed entry is caught here; without it, the deferred query would throw
                    // later, when the caller enumerates it. One bad entry makes the whole call
                    // return null instead of a partial list.
                    return historicalDataResponse.HistoricalList.Select(item => JObject.Parse(item)?.ToObject<LiveDataModel>()).ToList();
                }
                catch (Exception e)
                {
                    Logger.Instance.Error("Received--HistoricalData>>Parse Error:" + e.ToString());
                    return null;
                }
            }
            return null;
          
        }

        #endregion

        #region ReadAlarmLogs_Change

        /// <summary>
        ///ReadAlarmLogs_Change>>获取报警日志
        /// </summary>
        /// <param name="sn">设备序列号</param>
        /// <param name="startIndex">起始位置[默认最后一条]</param>
        ///<param name="readCount">读取数[最大读取10条数据]</param>
        /// <returns>报警数据集合</returns>
        public static async Task<List<AlarmModel>> ReadAlarmLogs_Change(string Mackey, int id, int startIndex, int readCount, string sn)
        {
            // StartIndex and ReadCount are sent unchanged; this method applies no limit to
            // readCount itself.
            string jsonData = ApplicationProtocolFactory.GetMessageWithMac<ReadAlarmLogsRequest, ReadAlarmLogsRequest.Body>(Mackey, body =>
            {
                body.Id = id;
                body.StartIndex = startIndex;
                body.ReadCount = readCount;
            });
            DeviceMqttDataFactory.mqttSLClient.Publish("ToUFM/" + sn, jsonData);
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "ReadAlarmLogs", -1);
            if (response.ResultBool)
            {
                var readAlarmLogsResponse = ApplicationProtocolFactory.FromJson(response.ResultString) as ReadAlarmLogsResponse;
                if (readAlarmLogsResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--ReadAlarmLogs>>Result:" + sn + " " + readAlarmLogsResponse.Response.Result);
                    return null;
                }
                List<AlarmModel> result = new List<AlarmModel>();
                // Entries whose Ack equals EAlarmAck.ManualClear are skipped, so the returned list
                // can hold fewer items than the device sent.
                foreach (var item in readAlarmLogsResponse.LogList)
                {
                    if (item.Ack != (int)Enum.EAlarmAck.ManualClear)
                    {
                        // Times are read with Convert.ToDateTime, which parses under the current
                        // culture. A ClearTime sent as the text "Null" becomes DateTime.MaxValue,
                        // which marks an alarm without a clear time.
                        result.Add(new AlarmModel
                        {
                            Index = item.Index,
                            Alarm = item.Log,
                            CreatTime = Convert.ToDateTime(item.Time),
                            ClearTime = (item.ClearTime != "Null") ? Convert.ToDateTime(item.ClearTime) : DateTime.MaxValue,
                            Ack = item.Ack
                        });
                    }
                }
                // An empty list means the device answered "OK" but sent no entries or every entry
                // was filtered out; null is kept for failure.
                return result;
            }
            return null;
        }

        #endregion

        #region ReadEvents_Change

        /// <summary>
        ///ReadEvents_Change>>获取事件
        /// </summary>
        /// <param name="sn">设备序列号</param>
        /// <param name="startIndex">起始位置[默认最后一条]</param>
        ///<param name="readCount">读取数[最大读取10条数据]</param>
        /// <returns>事件数据集合</returns>
        public static async Task<List<EventModel>> ReadEvents_Change(string Mackey, int id, int startIndex, int readCount, string sn)
        {
            // The request has the same shape as in ReadAlarmLogs_Change, but it is sent as a
            // ReadEventsRequest and awaited under "ReadEvents".
            string jsonData = ApplicationProtocolFactory.GetMessageWithMac<ReadEventsRequest, ReadEventsRequest.Body>(Mackey, body =>
            {
                body.Id = id;
                body.StartIndex = startIndex;
                body.ReadCount = readCount;
            });
            DeviceMqttDataFactory.mqttSLClient.Publish("ToUFM/" + sn, jsonData);
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "ReadEvents", -1);
            if (response.ResultBool)
            {
                var readEventsResponse = ApplicationProtocolFactory.FromJson(response.ResultString) as ReadEventsResponse;
                if (readEventsResponse.Response.Result != "OK")
                {
                    Logger.Instance.Error("Received--ReadEvents>>Result:" + sn + " " + readEventsResponse.Response.Result);
                    return null;
                }
                List<EventModel> result = new List<EventModel>();
                // Unlike the alarm log, every event is kept. The numeric event code goes into
                // EventInt, and the time text is converted under the current culture, which throws
                // if the text cannot be read.
                foreach (var item in readEventsResponse.EventList)
                {
                    result.Add(new EventModel
                    {
                        Index = item.Index,
                        EventInt = item.Event,
                        Time = Convert.ToDateTime(item.Time),
                        Description =item.Description
                    });
                }
                return result;
            }
            return null;
        }


        #endregion

        #region ReadAlarmLogsInfo_Change

        /// <summary>
        ///ReadAlarmLogsInfo_Change>>获取当前报警状态
        /// </summary>
        /// <param name="sn">设备序列号</param>
        /// <returns>当前报警状态集合</returns>
        public static async Task<List<AlarmModel>> ReadAlarmLogsInfo_Change(string Mackey, int id, string sn)
        {
            // The whole exchange, from building the message to converting times, sits in one try,
            // so any exception is logged with the serial number and turned into null instead of
            // reaching the caller.
            try
            {
                string jsonData = ApplicationProtocolFactory.GetMessageWithMac<ReadAlarmLogsInfoRequest, ReadAlarmLogsInfoRequest.Body>(Mackey, body =>
                {
                    body.Id = id;
                });
                DeviceMqttDataFactory.mqttSLClient.Publish("ToUFM/" + sn, jsonData);
                var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "ReadAlarmLogsInfo", -1);
                if (response.ResultBool)
                {
                    var readAlarmLogsInfoResponse = ApplicationProtocolFactory.FromJson(response.ResultString) as ReadAlarmLogsInfoResponse;
                    if (readAlarmLogsInfoResponse.Response.Result != "OK")
                    {
                        Logger.Instance.Error("Received--ReadEvents>>Result:" + sn + " "+ readAlarmLogsInfoResponse.Response.Result);
                        return null;
                    }
                    List<AlarmModel> result = new List<AlarmModel>();
                    foreach (var item in readAlarmLogsInfoResponse.AlarmInfoList)
                    {
                        // Only Index, Alarm and CreatTime are set here; ClearTime and Ack are not
                        // filled, unlike the entries built by ReadAlarmLogs_Change.
                        result.Add(new AlarmModel
                        {
                            Index = item.Index,
                            Alarm = item.Alarm,
                            CreatTime = Convert.ToDateTime(item.Time)
                        });
                    }
                    return result;
                }
                return null;
            }
            catch (Exception e)
            {
                Logger.Instance.Error("Received--ReadAlarmLogsInfo>>Error:" + sn + " " + e.ToString());
                return null;
            }
        }
        #endregion

        #region AckAlarm_Change

        /// <summary>
        /// AckAlarm_Change>>报警确认
        /// </summary>
        /// <returns>是否成功</returns>
        public static async Task<bool> AckAlarm_Change(string Mackey, int id, List<int> indexList, string sn)
        {

            // The index list is placed in the body unchanged, so the device receives exactly the
            // indexes the caller passed.
            string jsonData = ApplicationProtocolFactory.GetMessageWithMac<AckAlarmRequest, AckAlarmRequest.Body>(Mackey, (body) =>
            {
                body.Id = id;
                body.IndexList = indexList;
            });
            DeviceMqttDataFactory.mqttSLClient.Publish("ToUFM/" + sn, jsonData);
            // The command name given to GetResponse here is "AckAlarmRequest", and the same text
            // appears in the log line below.
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "AckAlarmRequest", -1);
            if (response.ResultBool)
            {
                var ackAlarmResponse = ApplicationProtocolFactory.FromJson(response.ResultString) as AckAlarmResponse;
                var result = ackAlarmResponse.Response.Result == "OK";
                if (!result)
                {
                    Logger.Instance.Error("Received--AckAlarmRequest>>Result:" + sn + " "+ ackAlarmResponse.Response.Result);
                }
                return result;
            }
            return false;
        }

        #endregion

        #region DelectEvent_Change

        /// <summary>
        /// DelectEvent_Change>>事件命令
        /// </summary>
        /// <returns>是否成功</returns>
        public static async Task<bool> DelectEvent_Change(string Mackey, int id, EventModel model, DeviceInfoModel deviceInfoModel, string sn)
        {

            // The event is described to the device by three values together: its index, its
            // numeric code and its shifted time.
            string jsonData = ApplicationProtocolFactory.GetMessageWithMac<DelectEventRequest, DelectEventRequest.Body>(Mackey, (body) =>
            {
                body.Id = id;
                // The local event time is shifted back by the device's TimeZone minutes before it
                // is sent. For example, 10:00 with TimeZone 480 is sent as 02:00. It is then
                // formatted with the fixed "yyyy-MM-dd HH:mm:ss" pattern, independent of the
                // current culture.
                body.Time = model.Time.AddMinutes(-(deviceInfoModel.DeviceConfig.TimeZone)).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                body.Index = model.Index;
                body.Event = model.EventInt;
           });
            DeviceMqttDataFactory.mqttSLClient.Publish("ToUFM/" + sn, jsonData);
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "DelectEvent", -1);
            if (response.ResultBool)
            {
                var ackDelectEventResponse = ApplicationProtocolFactory.FromJson(response.ResultString) as DelectEventResponse;
                var result = ackDelectEventResponse.Response.Result == "OK";
                if (!result)
                {
                    Logger.Instance.Error("Received--AckAlarmRequest>>Result:" + sn + " "+ ackDelectEventResponse.Response.Result);
                }
                return result;
            }
            return false;
        }

        #endregion


        #region SetTime_Change

        /// <summary>
        /// SetTime_Change>>校时
        /// </summary>
        /// <returns>是否成功</returns>
        public static async Task<bool> SetTime_Change(string Mackey, int id, DateTime dateTime, string sn)
        {

            // Unlike DelectEvent_Change, no time zone offset is applied here. dateTime is
            // formatted as given with the invariant "yyyy-MM-dd HH:mm:ss" pattern, so 10:00 is
            // sent as 10:00, and any zone handling is left to the caller.
            string jsonData = ApplicationProtocolFactory.GetMessageWithMac<SetTimeRequest, SetTimeRequest.Body>(Mackey, (body) =>
            {
                body.Id = id;
                body.Time = dateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            });
            DeviceMqttDataFactory.mqttSLClient.Publish("ToUFM/" + sn, jsonData);
            var response = await new DeviceMqttDataFactory().GetResponse(id, sn, "SetTime", -1);
            if (response.ResultBool)
            {
                var setTimeResponse = ApplicationProtocolFactory.FromJson(response.ResultString) as SetTimeResponse;
                // As in the other boolean commands, only "OK" counts as success, and any other
                // Result is logged with the serial number before false is returned.
                var result = setTimeResponse.Response.Result == "OK";
                if (!result)
                {
                    Logger.Instance.Error("Received--SetTimeRequest>>Result:" + sn + " "+ setTimeResponse.Response.Result);
                }
                return result;
            }
            return false;
        }

        #endregion
    }
}
