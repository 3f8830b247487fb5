/*
 * Asks one device over MQTT for its fixed data and copies the reply into a DeviceInfoModel. A
 * signed request carrying the given id is published to the device's topic. GetResponse then awaits
 * the ReadFixedData reply for that id and serial number. Only a received reply whose Result is
 * "OK" changes the model; a non-OK result is logged and the model is left as it was.
 */
using System;
using System.Windows.Forms;
using GC.DolphinProtocol.Application;
using GC.DolphinProtocol.Application.Command;
using System.Linq.Expressions;
using GC.DolphinProtocol.Application.Entity;
using GalriTra.Module.DAL.PublicParameter;
using Newtonsoft.Json;
using GalriTra.Module.DAL.Report.ReportModel;
using GalriTra.Resource.Model;
using GC.DolphinProtocol.Base.Body;
using RestSharp;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using GalriTra.Util.LanguageHelper;
using System.Data.Common;
using System.Data.SQLite;
using GalriTra.Module.DAL.Model;
using static GalriTra.Util.Common.CommonUtil;

namespace GalriTra.Module.DAL.Factory
{
    public partial class DeviceMqttDataFactory
    {
        /// <summary>
        /// 读取基本信息
        /// </summary>
        /// <param name="deviceInfoModel"></param>
        /// <param name="sn"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task ReadBaseInfo(DeviceInfoModel deviceInfoModel, string sn, string id = "0")
        {
            // The request body is built and signed with Mackey in one call, and the same id, "0"
            // by default, is passed to GetResponse below.
            string jsonData = ApplicationProtocolFactory.GetMessageWithMac<ReadAllFixedDataRequest, ReadAllFixedDataRequest.Body>(Mackey, body =>
             {
                 body.Id = id;
             });
            // The serial number selects the device's inbound topic, and publishing happens before
            // the wait begins.
            mqttSLClient.Publish($"ToUFM/{sn}", jsonData);
            var result = await new DeviceMqttDataFactory().GetResponse(id, sn, "ReadFixedData");
            // When ResultBool is false, the method returns without logging anything and leaves
            // deviceInfoModel untouched.
            if (result.ResultBool)
            {
                var readAllFixedDataResponse = ApplicationProtocolFactory.FromJson(result.ResultString) as ReadAllFixedDataResponse;
                // A reply that arrived but reports anything other than "OK" is logged with the
                // serial number, and the method returns before any field is written.
                if (readAllFixedDataResponse.Response.Result != "OK")
                {
                    GalriTra.Util.Common.Logger.Instance.Error("Received--ReadFixedData>>Result:" + sn + " " + readAllFixedDataResponse.Response.Result);
                    return;
                }
                // Version arrays become dotted strings, so an MCU of [1, 2, 3] gives "1.2.3".
                deviceInfoModel.MCUSoftNum = string.Join(".", readAllFixedDataResponse.Response.Data.MCU);
                deviceInfoModel.APUSoftNum = string.Join(".", readAllFixedDataResponse.Response.Data.APU);
                deviceInfoModel.FPGASoftNum = string.Join(".", readAllFixedDataResponse.Response.Data.FPGA);
                // COM is zero-padded and joined without dots, and it needs at least three
                // elements: [1, 2, 3] gives "001" + "002" + "03" = "00100203".
                deviceInfoModel.COMSoftNum = readAllFixedDataResponse.Response.Data.COM[0].ToString().PadLeft(3, '0') +
                    readAllFixedDataResponse.Response.Data.COM[1].ToString().PadLeft(3, '0') +
                    readAllFixedDataResponse.Response.Data.COM[2].ToString().PadLeft(2, '0');
                deviceInfoModel.MCUHardNum = string.Join(".", readAllFixedDataResponse.Response.Data.MCUHw);
                deviceInfoModel.APUHardNum = string.Join(".", readAllFixedDataResponse.Response.Data.APUHw);
                deviceInfoModel.FPGAHardNum = string.Join(".", readAllFixedDataResponse.Response.Data.FPGAHw);
                deviceInfoModel.COMHardNum = string.Join(".", readAllFixedDataResponse.Response.Data.COMHw);
                // The remaining fields are copied as received, without conversion.
                deviceInfoModel.CSQNum = readAllFixedDataResponse.Response.Data.CSQ;
                deviceInfoModel.ICCIDNum = readAllFixedDataResponse.Response.Data.ICCID;
                deviceInfoModel.IMEINum = readAllFixedDataResponse.Response.Data.IMEI;
                deviceInfoModel.IMSINum = readAllFixedDataResponse.Response.Data.IMSI;
                deviceInfoModel.Latitude = readAllFixedDataResponse.Response.Data.Latitude;
                deviceInfoModel.Longitude = readAllFixedDataResponse.Response.Data.Longitude;
                deviceInfoModel.Company = readAllFixedDataResponse.Response.Data.Company;
                deviceInfoModel.Address = readAllFixedDataResponse.Response.Data.Address;
            }
        }
    }
}
