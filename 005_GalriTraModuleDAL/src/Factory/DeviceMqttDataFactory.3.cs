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
            string key = Mackey;
            // The request is signed with Mackey before it is sent to the device's own topic.
            string jsonData = ApplicationProtocolFactory.GetMessageWithMac<ReadAllFixedDataRequest, ReadAllFixedDataRequest.Body>(key, body =>
             {
                 body.Id = id;
             });
            mqttSLClient.Publish($"ToUFM/{sn}", jsonData);
            // The reply is matched on the same id, serial number and "ReadFixedData" command, so
            // id must be the same value that was put in the request body.
            var result = await new DeviceMqttDataFactory().GetResponse(id, sn, "ReadFixedData");
            // When no response comes back, the method returns without logging, and the record is
            // unchanged.
            if (result.ResultBool)
            {
                var readAllLiveDataResponse = ApplicationProtocolFactory.FromJson(result.ResultString) as ReadAllFixedDataResponse;
                // Any result other than "OK" is logged with the serial number, and the device
                // record is left unchanged.
                if (readAllLiveDataResponse.Response.Result != "OK")
                {
                    GalriTra.Util.Common.Logger.Instance.Error("Received--ReadFixedData>>Result:" + sn + " " + readAllLiveDataResponse.Response.Result);
                    return;
                }
                // Other versions are dot-joined, so [1, 2, 3] becomes "1.2.3"; an empty array
                // gives "".
                deviceInfoModel.MCUSoftNum = string.Join(".", readAllLiveDataResponse.Response.Data.MCU);
                deviceInfoModel.APUSoftNum = string.Join(".", readAllLiveDataResponse.Response.Data.APU);
                deviceInfoModel.FPGASoftNum = string.Join(".", readAllLiveDataResponse.Response.Data.FPGA);
                // COM version is built by zero-padding, not dot-joining: [1, 2, 3] becomes "001" +
                // "002" + "03" = "00100203". Only the first three elements are read, and fewer
                // than three throws.
                deviceInfoModel.COMSoftNum = readAllLiveDataResponse.Response.Data.COM[0].ToString().PadLeft(3, '0') +
                    readAllLiveDataResponse.Response.Data.COM[1].ToString().PadLeft(3, '0') +
                    readAllLiveDataResponse.Response.Data.COM[2].ToString().PadLeft(2, '0');
                deviceInfoModel.MCUHardNum = string.Join(".", readAllLiveDataResponse.Response.Data.MCUHw);
                deviceInfoModel.APUHardNum = string.Join(".", readAllLiveDataResponse.Response.Data.APUHw);
                deviceInfoModel.FPGAHardNum = string.Join(".", readAllLiveDataResponse.Response.Data.FPGAHw);
                deviceInfoModel.COMHardNum = string.Join(".", readAllLiveDataResponse.Response.Data.COMHw);
                deviceInfoModel.CSQNum = readAllLiveDataResponse.Response.Data.CSQ;
                deviceInfoModel.ICCIDNum = readAllLiveDataResponse.Response.Data.ICCID;
                deviceInfoModel.IMEINum = readAllLiveDataResponse.Response.Data.IMEI;
                deviceInfoModel.IMSINum = readAllLiveDataResponse.Response.Data.IMSI;
                deviceInfoModel.Latitude = readAllLiveDataResponse.Response.Data.Latitude;
                deviceInfoModel.Longitude = readAllLiveDataResponse.Response.Data.Longitude;
                deviceInfoModel.Company = readAllLiveDataResponse.Response.Data.Company;
                deviceInfoModel.Address = readAllLiveDataResponse.Response.Data.Address;
            }
        }
    }
}
