/*
 * Wraps a cloud platform's HTTP API in static methods that build a RestSharp request, execute it
 * on one shared client and fold the outcome into a ResultParameter, with ResultBool, Error and, on
 * success, a typed ResultObject. A manufacturer login stores a token in static state. The device
 * create, password, enable and disable calls then send that token as a header. A per-device user
 * login instead returns a token and device id, which IniCloudConfiData copies into a
 * DeviceInfoModel so the telemetry reads can use them. Every response body passes through
 * DeserializeResponses, a code of "00" marks success, and several calls resend themselves with a
 * decreasing counter when the failure text mentions a connection reset.
 */
using GalriTra.Base.ViewModel;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Util.Extension;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace GalriTra.Module.DAL.Factory
{
    /// <summary>
    /// Holds no instance state. The client and the manufacturer token live in static fields, so
    /// every caller in the process shares one server address and one manufacturer session, and a
    /// later login or UpdateRestClient call affects all of them.
    /// </summary>
    public static class DeviceHttpDataFactory
    {
        /// <summary>
        /// This client is shared by all calls and is swapped out by UpdateRestClient.
        /// </summary>
        private static RestClient restClient;
        /// <summary>
        /// Empty until a manufacturer login succeeds. It is sent as a header on the device
        /// management calls.
        /// </summary>
        private static String accessToken = "";
        /// <summary>
        /// How many times a call is sent again while the server answers with a connection reset.
        /// </summary>
        private const int ResetRetries = 3;

        /// <summary>
        /// Runs once before the class is first used and points the shared client at
        /// GlobalDataParameter.HttpUrl. That setting is read only here, so changing it afterwards
        /// has no effect on requests until UpdateRestClient builds a new client.
        /// </summary>
        static DeviceHttpDataFactory()
        {
            restClient = new RestClient(GlobalDataParameter.HttpUrl);
            // Accepts a certificate only when the platform reports no chain or name errors.
            restClient.RemoteCertificateValidationCallback = new RemoteCertificateValidationCallback((obj, certificate, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; });
        }

        public static void UpdateRestClient(string doman, int port)
        {
            // Replaces the shared client for every later call. Requests already in flight keep the
            // client instance they started with.
            restClient = new RestClient(string.Format("https://{0}:{1}", doman, port));
            // The certificate callback belongs to each client instance, so the replacement client
            // needs the same rule the static constructor set. Without it, the new client would
            // fall back to default validation.
            restClient.RemoteCertificateValidationCallback = new RemoteCertificateValidationCallback((obj, certificate, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; });
        }

        /// <summary>
        /// 检测是否可连接
        /// </summary>
        /// <returns></returns>
        public static bool IsCanConnect(string doman, int port)
        {
            // A throwaway client, so probing a host leaves the shared client unchanged.
            var client = new RestClient(string.Format("https://{0}:{1}", doman, port));
            string url = "#";
            // flag starts true. It is cleared only by an empty body or by an exception, so any
            // response that carries text counts as reachable.
            bool flag = true;
            try
            {
                RestRequest request = new RestRequest(url, Method.POST);
                // This 3000 ms timeout applies only to the probe. The probe has no certificate
                // callback, so default validation applies.
                client.Timeout = 3000;
                // RestSharp's Execute usually reports transport problems on the response object
                // instead of throwing. Most connection failures therefore show up below as empty
                // Content, and the catch handles whatever does throw.
                var response = client.Execute(request);
                // ShowJsonViewModel.Instance may be null here, so logging is skipped rather than
                // failing.
                ShowJsonViewModel.Instance?.AddCloudData("Http--GetData--IsCanConnect--Response >>" + response.Content);
                // Reachability means any non-empty body came back, whatever the status. A timeout,
                // TLS failure or empty reply counts as unreachable.
                if (String.IsNullOrEmpty(response.Content))
                {
                    flag = false;
                }
            }
            catch (Exception)
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// 获取验证码
        /// </summary>
        /// <returns></returns>
        public static ResultParameter CloudVerificationCode()
        {
            // A fresh result for each call. Only ResultBool and then either ResultObject or Error
            // are set below, and every other field keeps its default.
            ResultParameter paramter = new ResultParameter();
            try
            {
                // The request carries no headers, query values or body. It runs against whatever
                // host the shared client currently points at.
                string url = "auth/authn/code";
                RestRequest request = new RestRequest(url, Method.POST);
                var response = restClient.Execute(request);
                string result = response.Content;
                HTTPResponses responses = DeserializeResponses(result);
                // Because && short-circuits, the code comparison runs only after the IsNull check
                // has passed.
                if (!responses.IsNull() && responses.code == "00")
                {
                    paramter.ResultBool = true;
                    // The data payload must be a JSON object. If it is anything else, the "as"
                    // cast yields null and the call below throws, which is caught.
                    VerificationCode verificationCode = (responses.data as JObject).ToObject<VerificationCode>();
                    paramter.ResultObject = verificationCode;
                }
                else
                {
                    paramter.ResultBool = false;
                    // The null-conditional keeps a missing response from throwing here. In that
                    // case Error ends up null even though ResultBool is false.
                    paramter.Error = responses?.message;
                }
            }
            catch (Exception ex)
            {
                paramter.ResultBool = false;
                // ex.ToString includes the exception type, its message and the stack trace, so
                // Error can be long and span several lines. Every public method in this class
                // reports exceptions the same way.
                paramter.Error = ex.ToString();
            }
            return paramter;
        }

        /// <summary>
        /// 3.制造商登录
        /// </summary>
        /// <returns></returns>
        public static ResultParameter CloudManufacturerLogin(string user, string password, string code = "", string codeKey = "")
        {
            ResultParameter paramter = new ResultParameter();
            try
            {
                string url = "auth/aggregation/login";
                RestRequest request = new RestRequest(url, Method.POST);
                // The account, password and optional code pair travel as query parameters on the
                // POST rather than in a body. code and codeKey are still added when they are left
                // as empty strings.
                request.AddQueryParameter("account", user);
                request.AddQueryParameter("password", password);
                request.AddQueryParameter("code", code);
                request.AddQueryParameter("codeKey", codeKey);
                var response = restClient.Execute(request);
                string result = response.Content;
                ShowJsonViewModel.Instance?.AddCloudData("Http--ManufacturerLogin--Response >>" + result);
                HTTPResponses responses = DeserializeResponses(result);
                // This line runs before the null check below. A null response throws here and is
                // reported through the catch with the exception text.
                paramter.Code = responses.code;
                if (!responses.IsNull() && responses.code == "00")
                {
                    paramter.ResultBool = true;
                    // Stores the manufacturer token process-wide. The create, password, enable and
                    // disable calls send it, so this login must succeed first.
                    accessToken = responses.data.accessToken;
                }
                else
                {
                    // Code, set above from the server reply, still holds the rejection code in
                    // this branch, so a caller can tell failures apart by Code as well as by
                    // Error.
                    paramter.ResultBool = false;
                    paramter.Error = responses?.message;
                }
            }
            catch (Exception ex)
            {
                paramter.ResultBool = false;
                paramter.Error = ex.ToString();
            }
            return paramter;
        }

        /// <summary>
        /// 4.在云平台创建设备接口
        /// </summary>
        /// <param name="deviceNo"></param>
        /// <returns></returns>
        public static ResultParameter CloudDeviceInitialize(string deviceNo)
        {
            ResultParameter paramter = new ResultParameter();
            try
            {
                string url = "api/iot/dolphin/add";
                RestRequest request = new RestRequest(url, Method.POST);
                // accessToken holds whatever the last successful manufacturer login stored. Before
                // any login it is the empty string, and the header is sent with that empty value.
                request.AddHeader("accessToken", accessToken);
                // tbId is read from GlobalDataParameter each time the call runs, not captured
                // once.
                request.AddHeader("tbId", GlobalDataParameter.TbId);
                Device device = new Device();
                device.deviceNo = deviceNo;
                // The body is the JSON of a Device that has only deviceNo set. Other Device
                // members serialize with their default values.
                string body = JsonConvert.SerializeObject(device);
                // With ParameterType.RequestBody, RestSharp uses the name argument as the content
                // type, so this line posts the serialized body as application/json.
                request.AddParameter("application/json", body, ParameterType.RequestBody);
                var response = restClient.Execute(request);
                string result = response.Content;
                ShowJsonViewModel.Instance.AddCloudData("Http--DeviceInitialize--Response >>" + result);
                // Token expiry and gateway errors arrive as non-JSON text, so they are matched by
                // substring before any JSON parsing.
                if (result.Contains("token failure"))
                {
                    paramter.ResultBool = false;
                    paramter.Error = result;
                }
                else if (result.Contains("400 Bad Request"))
                {
                    paramter.ResultBool = false;
                    paramter.Error = result;
                }
                else
                {
                    // Reached only for text that matched neither marker. code is read here without
                    // a null check, so an empty body makes responses null, the access throws, and
                    // the catch reports it.
                    HTTPResponses responses = DeserializeResponses(result);
                    if (responses.code == "00")
                    {
                        paramter.ResultBool = true;
                        // The created device is returned as a DeviceCloudInitialModel. The
                        // password call and the enable call use the same model for their results.
                        DeviceCloudInitialModel device1 = (responses.data as JObject).ToObject<DeviceCloudInitialModel>();
                        paramter.ResultObject = device1;
                    }
                    else
                    {
                        paramter.ResultBool = false;
                        paramter.Error = responses.message;
                    }
                }
            }
            catch (Exception ex)
            {
                paramter.ResultBool = false;
                paramter.Error = ex.ToString();
            }
            return paramter;
        }

        /// <summary>
        /// 6.创建和领取云平台设备密码
        /// </summary>
        /// <param name="deviceNo"></param>
        /// <returns></returns>
        public static ResultParameter CloudGetDynamicPassword(string deviceNo, int retries = ResetRetries)
        {
            ResultParameter paramter = new ResultParameter();
            try
            {
                string url = "api/iot/dolphin/code";
                RestRequest request = new RestRequest(url, Method.POST);
                request.AddHeader("accessToken", accessToken);
                request.AddHeader("tbId", GlobalDataParameter.TbId);
                Device device = new Device();
                device.deviceNo = deviceNo;
                string body = JsonConvert.SerializeObject(device);
                request.AddParameter("application/json", body, ParameterType.RequestBody);
                var response = restClient.Execute(request);
                string result = response.Content;
                ShowJsonViewModel.Instance.AddCloudData("Http--GetDynamicPassword--Response >>" + result);
                // Only the token-failure marker is tested here. A plain-text 400 page goes on to
                // DeserializeResponses instead and comes back as code "01", with the page text as
                // its message.
                if (result.Contains("token failure"))
                {
                    paramter.ResultBool = false;
                    paramter.Error = result;
                }
                else
                {
                    HTTPResponses responses = DeserializeResponses(result);
                    if (responses.code == "00")
                    {
                        paramter.ResultBool = true;
                        DeviceCloudInitialModel device1 = (responses.data as JObject).ToObject<DeviceCloudInitialModel>();
                        paramter.ResultObject = device1;
                        // The data object is read twice: as a typed model and dynamically, for the
                        // code and customerPassword fields.
                        paramter.ResultString = responses.data.code;//新用户TB验证密码 
                        // The customer password goes into Code. After a successful call, Code
                        // therefore holds a password rather than a status code, and ResultString
                        // holds the other secret.
                        paramter.Code = responses.data.customerPassword;//新用户云平台登录密码
                    }
                    else
                    {
                        paramter.ResultBool = false;
                        paramter.Error = responses.message;
                        // Retries, up to ResetRetries times, while the server message reports a
                        // connection reset.
                        if (paramter.Error.Contains("Connection reset by peer") && retries > 0)
                        {
                            // The recursive result replaces paramter entirely. With the default of
                            // 3, the request is sent at most four times, and the last attempt's
                            // outcome is what the caller sees.
                            paramter = CloudGetDynamicPassword(deviceNo, retries - 1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                paramter.ResultBool = false;
                paramter.Error = ex.ToString();
            }
            return paramter;
        }

        /// <summary>
        /// Posts the device number, with the manufacturer token and tbId headers, to the disable
        /// endpoint. A successful call sets only ResultBool and leaves ResultObject null.
        /// </summary>
        public static ResultParameter CloudUserDisable(string deviceNo)
        {
            ResultParameter paramter = new ResultParameter();
            try
            {
                string url = "api/iot/dolphin/user/disable";
                RestRequest request = new RestRequest(url, Method.POST);
                request.AddHeader("accessToken", accessToken);
                request.AddHeader("tbId", GlobalDataParameter.TbId);
                Device device = new Device();
                device.deviceNo = deviceNo;
                string body = JsonConvert.SerializeObject(device);
                request.AddParameter("application/json", body, ParameterType.RequestBody);
                var response = restClient.Execute(request);
                string result = response.Content;
                ShowJsonViewModel.Instance.AddCloudData("Http--UserDisable--Response >>" + result);
                HTTPResponses responses = DeserializeResponses(result);
                // There is no null check before code is read, so an empty reply throws here and
                // the catch reports it with the exception text.
                if (responses.code == "00")
                {
                    paramter.ResultBool = true;
                }
                else
                {
                    paramter.ResultBool = false;
                    paramter.Error = responses.message;
                }
            }
            catch (Exception ex)
            {
                paramter.ResultBool = false;
                paramter.Error = ex.ToString();
            }
            return paramter;
        }

        /// <summary>
        /// Builds the same request as the disable call, but against the enable endpoint. On success
        /// the data object is also returned as a DeviceCloudInitialModel.
        /// </summary>
        public static ResultParameter CloudUserEnable(string deviceNo)
        {
            ResultParameter paramter = new ResultParameter();
            try
            {
                string url = "api/iot/dolphin/user/enable";
                RestRequest request = new RestRequest(url, Method.POST);
                request.AddHeader("accessToken", accessToken);
                request.AddHeader("tbId", GlobalDataParameter.TbId);
                Device device = new Device();
                device.deviceNo = deviceNo;
                string body = JsonConvert.SerializeObject(device);
                request.AddParameter("application/json", body, ParameterType.RequestBody);
                var response = restClient.Execute(request);
                string result = response.Content;
                ShowJsonViewModel.Instance.AddCloudData("Http--UserEnable--Response >>" + result);
                HTTPResponses responses = DeserializeResponses(result);
                if (responses.code == "00")
                {
                    paramter.ResultBool = true;
                    // If data is not a JSON object, the cast gives null and ToObject throws. The
                    // catch then reports a failure even though the server answered "00".
                    DeviceCloudInitialModel device1 = (responses.data as JObject).ToObject<DeviceCloudInitialModel>();
                    paramter.ResultObject = device1;
                }
                else
                {
                    paramter.ResultBool = false;
                    paramter.Error = responses.message;
                }
            }
            catch (Exception ex)
            {
                paramter.ResultBool = false;
                paramter.Error = ex.ToString();
            }
            return paramter;
        }

        /// <summary>
        /// Sends no accessToken or tbId header, unlike the manufacturer-side calls. The device
        /// user's account, password and device number travel together in a JSON body.
        /// </summary>
        public static ResultParameter CloudUserLogin(string user, string password, string deviceNo, int retries = ResetRetries)
        {
            ResultParameter paramter = new ResultParameter();
            try
            {
                string url = "api/iot/dolphin/user/login";
                RestRequest request = new RestRequest(url, Method.POST);
                UserLoginBody loginBody = new UserLoginBody();
                loginBody.account = user;
                loginBody.password = password;
                loginBody.deviceNo = deviceNo;
                string body = JsonConvert.SerializeObject(loginBody);
                request.AddParameter("application/json", body, ParameterType.RequestBody);
                var response = restClient.Execute(request);
                string result = response.Content;
                ShowJsonViewModel.Instance.AddCloudData("Http--UserLogin--Response >>" + result);
                HTTPResponses responses = DeserializeResponses(result);
                // DeserializeResponses returns null for empty content, which is why null is
                // checked here and not in the enable and disable calls.
                if (responses != null && responses.code == "00")
                {
                    paramter.ResultBool = true;
                    // LoginRespond carries the per-device XAuthorization token and deviceId that
                    // IniCloudConfiData copies into the DeviceInfoModel for the telemetry reads.
                    LoginRespond loginRespond = (responses.data as JObject).ToObject<LoginRespond>();
                    paramter.ResultObject = loginRespond;
                }
                else
                {
                    paramter.ResultBool = false;
                    paramter.Error = result;
                    // Error here holds the whole response body rather than the message. The reset
                    // check therefore matches anywhere in the raw content.
                    if (paramter.Error.Contains("Connection reset by peer") && retries > 0)
                    {
                        // Each retry repeats the login with the same credentials. With the default
                        // of 3, up to four requests are sent before the failure text is returned.
                        paramter = CloudUserLogin(user, password, deviceNo, retries - 1);
                    }
                }
            }
            catch (Exception ex)
            {
                paramter.ResultBool = false;
                paramter.Error = ex.ToString();
            }
            return paramter;
        }

        /// <summary>
        /// Reads one key's time-series values for a device between two times. It authenticates with
        /// the device's own X-Authorization token, not the manufacturer token.
        /// </summary>
        public static async Task<ResultParameter> CloudGetData(DeviceInfoModel deviceInfo, HTTPDataType dataType, DateTime startTime, DateTime endTime, int limit = 100, int retries = ResetRetries)
        {
            ResultParameter resultParameter = new ResultParameter();
            try
            {
                // DeviceID and XAuthorization must already be set on deviceInfo, as
                // IniCloudConfiData sets them after a user login. Otherwise the path and the
                // header carry whatever those properties hold.
                string url = "api/plugins/telemetry/DEVICE/" + deviceInfo.DeviceID + "/values/timeseries";
                RestRequest requestGet = new RestRequest(url, Method.GET);
                requestGet.AddHeader("X-Authorization", deviceInfo.XAuthorization);
                // The key is the enum member's name, so HTTPDataType.Alarm sends keys=Alarm. The
                // same name is used below to pick the matching array out of data.
                requestGet.AddParameter("keys", dataType.ToString());
                // Both bounds are sent as millisecond counts from GetTime, so the range depends on
                // the local offset that GetTime applies.
                requestGet.AddParameter("startTs", GetTime(startTime));
                requestGet.AddParameter("endTs", GetTime(endTime));
                // For a GET request, RestSharp places these parameters in the query string.
                requestGet.AddParameter("limit", limit);
                // The blocking Execute runs on a pool thread so the awaiting caller isn't held up.
                // The lambda writes into resultParameter, which is captured from the enclosing
                // method and returned after the await.
                await Task.Run(async () =>
                {
                    var response = restClient.Execute(requestGet);
                    string result = response.Content;
                    HTTPResponses responses = DeserializeResponses(result);
                    if (responses != null && responses.code == "00")
                    {
                        var JsonT = responses?.data;
                        // A dataType with no case here leaves ResultBool at its default and sets
                        // no Error, so the call reports failure with no text.
                        switch (dataType)
                        {
                            case HTTPDataType.LiveData:
                                // data holds the items of each requested key, oldest first.
                                List<LiveDataModel> liveDatas = ((JObject)JsonT)[dataType.ToString()].ToObject<List<LiveDataModel>>();
                                // The last (newest) item is returned whole, with its Time. With an
                                // empty list ResultBool is never set to true.
                                foreach (var item in liveDatas)
                                {
                                    resultParameter.ResultBool = true;
                                    resultParameter.ResultObject = item;
                                }
                                break;

                            case HTTPDataType.DATA:
                                List<DeviceConfigModelAddTs> deviceConfigs = ((JObject)JsonT)[dataType.ToString()].ToObject<List<DeviceConfigModelAddTs>>();
                                DeviceConfigModel deviceConfig = new DeviceConfigModel();
                                foreach (var item in deviceConfigs)
                                {
                                    // Each item's value is turned into a JObject and then walked
                                    // one property at a time.
                                    var values = item.value.ToObject<JObject>();
                                    foreach (var valuesItem in values)
                                    {
                                        // Only object-valued entries are converted. Scalars inside
                                        // value are skipped, and the last object found across all
                                        // items is the one returned.
                                        if (valuesItem.Value is JObject)
                                        {
                                            deviceConfig = valuesItem.Value.ToObject<DeviceConfigModel>();
                                            deviceConfig.ts = item.Ts;
                                        }
                                    }
                                    // Set for every item, even one whose properties held no
                                    // object. In that case ResultObject is the config taken from
                                    // an earlier item, or a blank DeviceConfigModel.
                                    resultParameter.ResultBool = true;
                                    resultParameter.ResultObject = deviceConfig;
                                }
                                break;

                            case HTTPDataType.Alarm:
                                List<AlarmModel> alarms = ((JObject)JsonT)[dataType.ToString()].ToObject<List<AlarmModel>>();
                                // The whole alarm list is returned and ResultBool is true even
                                // when the list is empty, unlike the LiveData case.
                                resultParameter.ResultBool = true;
                                resultParameter.ResultObject = alarms;
                                break;

                            case HTTPDataType.Event:
                                List<EventModel> events = ((JObject)JsonT)[dataType.ToString()].ToObject<List<EventModel>>();
                                resultParameter.ResultBool = true;
                                resultParameter.ResultObject = events;
                                break;
                        }
                    }
                    else
                    {
                        resultParameter.ResultBool = false;
                        resultParameter.Error = responses?.message;

                        // If responses is null, Error is null and this line throws a
                        // NullReferenceException. That exception happens inside the awaited task
                        // and is caught by the outer catch.
                        if (resultParameter.Error.Contains("Connection reset by peer") && retries > 0)
                        {
                            // Retries with the same arguments, up to ResetRetries times.
                            resultParameter = await CloudGetData(deviceInfo, dataType, startTime, endTime, limit, retries - 1);
                        }
                    }
                });
            }
            catch (Exception e)
            {
                resultParameter.ResultBool = false;
                resultParameter.Error = e.ToString();
            }
            // Returns only after the task and any nested retries are done, because each retry is
            // awaited inside the lambda that is itself awaited.
            return resultParameter;
        }

        /// <summary>
        /// 7.获取设备指定键值的遥测数据
        /// </summary>
        /// <returns></returns>
        public static async Task<ResultParameter> CloudGetDataLastest(DeviceInfoModel deviceInfo, HTTPDataType dataType, int retries = ResetRetries)
        {
            ResultParameter resultParameter = new ResultParameter();
            try
            {
                string url = "api/plugins/telemetry/DEVICE/" + deviceInfo.DeviceID + "/values/timeseries";
                RestRequest requestGet = new RestRequest(url, Method.GET);
                requestGet.AddHeader("X-Authorization", deviceInfo.XAuthorization);
                requestGet.AddParameter("keys", dataType.ToString());
                await Task.Run(async () =>
                {
                    var response = restClient.Execute(requestGet);
                    string result = response.Content;
                    HTTPResponses responses = DeserializeResponses(result); ;
                    if (responses != null && responses.code == "00")
                    {
                        var JsonT = responses?.data;
                        switch (dataType)
                        {
                            case HTTPDataType.LiveData:
                                // As in the ranged fetch, the final list item becomes
                                // ResultObject, and an empty list leaves ResultBool unset.
                                List<LiveDataModel> liveDatas = ((JObject)JsonT)[dataType.ToString()].ToObject<List<LiveDataModel>>();
                                foreach (var item in liveDatas)
                                {
                                    resultParameter.ResultBool = true;
                                    resultParameter.ResultObject = item;
                                }
                                break;

                            case HTTPDataType.DATA:
                                List<DeviceConfigModelAddTs> deviceConfigs = ((JObject)JsonT)[dataType.ToString()].ToObject<List<DeviceConfigModelAddTs>>();
                                DeviceConfigModel deviceConfig = new DeviceConfigModel();
                                foreach (var item in deviceConfigs)
                                {
                                    var values = item.value.ToObject<JObject>();
                                    foreach (var valuesItem in values)
                                    {
                                        // The same rule as the ranged fetch applies here: only
                                        // object-valued entries replace deviceConfig.
                                        if (valuesItem.Value is JObject)
                                        {
                                            deviceConfig = valuesItem.Value.ToObject<DeviceConfigModel>();
                                            deviceConfig.ts = item.Ts;
                                        }
                                    }
                                    resultParameter.ResultBool = true;
                                    resultParameter.ResultObject = deviceConfig;
                                }
                                break;

                            case HTTPDataType.Alarm:
                                List<AlarmModel> alarms = ((JObject)JsonT)[dataType.ToString()].ToObject<List<AlarmModel>>();
                                resultParameter.ResultBool = true;
                                resultParameter.ResultObject = alarms;
                                break;

                            case HTTPDataType.Event:
                                List<EventModel> events = ((JObject)JsonT)[dataType.ToString()].ToObject<List<EventModel>>();
                                resultParameter.ResultBool = true;
                                resultParameter.ResultObject = events;
                                break;
                        }
                    }
                    else
                    {
                        resultParameter.ResultBool = false;
                        resultParameter.Error = responses?.message;

                        if (resultParameter.Error.Contains("Connection reset by peer") && retries > 0)
                        {
                            // Retries pass no time range, so every attempt sends the same query as
                            // the first.
                            resultParameter = await CloudGetDataLastest(deviceInfo, dataType, retries - 1);
                        }
                    }
                });
            }
            catch (Exception e)
            {
                resultParameter.ResultBool = false;
                resultParameter.Error = e.ToString();
            }
            return resultParameter;
        }

        /// <summary>
        /// A generic variant that returns the whole list converted to List&lt;T&gt; for every
        /// handled key. It does not pick out a last item or reshape the values.
        /// </summary>
        public static async Task<ResultParameter> CloudGetData<T>(DeviceInfoModel deviceInfo, HTTPDataType dataType, DateTime startTime, DateTime endTime, int limit = 100, int retries = ResetRetries)
        {
            ResultParameter resultParameter = new ResultParameter();
            try
            {
                string url = "api/plugins/telemetry/DEVICE/" + deviceInfo.DeviceID + "/values/timeseries";
                RestRequest requestGet = new RestRequest(url, Method.GET);
                requestGet.AddHeader("X-Authorization", deviceInfo.XAuthorization);
                requestGet.AddParameter("keys", dataType.ToString());
                requestGet.AddParameter("startTs", GetTime(startTime));
                requestGet.AddParameter("endTs", GetTime(endTime));
                requestGet.AddParameter("limit", limit);
                await Task.Run(async () =>
                {
                    var response = restClient.Execute(requestGet);
                    string result = response.Content;
                    HTTPResponses responses = DeserializeResponses(result);
                    if (responses != null && responses.code == "00")
                    {
                        var JsonT = responses?.data;
                        switch (dataType)
                        {
                            case HTTPDataType.LiveData:
                            // Record_Minute, Record_Hour and Record_Day are handled only by this
                            // overload. In the non-generic CloudGetData they match no case.
                            case HTTPDataType.Record_Minute:
                            case HTTPDataType.Record_Hour:
                            case HTTPDataType.Record_Day:
                                // T must be able to bind from the object returned for the
                                // requested key. This case and the ones below perform the same
                                // conversion and differ only in the label.
                                List<T> liveDatas = ((JObject)JsonT)[dataType.ToString()].ToObject<List<T>>();
                                resultParameter.ResultBool = true;
                                // ResultObject is a List<T>, so callers must cast it to that list
                                // type and not to T.
                                resultParameter.ResultObject = liveDatas;
                                break;

                            case HTTPDataType.DATA:
                            // Here Configuration is returned raw as List<T>. The
                            // CloudGetConfigurationLastest overloads instead reduce it to a single
                            // DeviceConfigModel.
                            case HTTPDataType.Configuration:
                                List<T> deviceConfigs = ((JObject)JsonT)[dataType.ToString()].ToObject<List<T>>();
                                resultParameter.ResultBool = true;
                                resultParameter.ResultObject = deviceConfigs;
                                break;

                            case HTTPDataType.Alarm:
                                List<T> alarms = ((JObject)JsonT)[dataType.ToString()].ToObject<List<T>>();
                                resultParameter.ResultBool = true;
                                resultParameter.ResultObject = alarms;
                                break;

                            case HTTPDataType.Event:
                                List<T> events = ((JObject)JsonT)[dataType.ToString()].ToObject<List<T>>();
                                resultParameter.ResultBool = true;
                                resultParameter.ResultObject = events;
                                break;
                        }
                    }
                    else
                    {
                        resultParameter.ResultBool = false;
                        resultParameter.Error = responses?.message;

                        if (resultParameter.Error.Contains("Connection reset by peer") && retries > 0)
                        {
                            // The retry keeps the same T, range and limit, so its result has the
                            // same shape as a first-try success.
                            resultParameter = await CloudGetData<T>(deviceInfo, dataType, startTime, endTime, limit, retries - 1);
                        }
                    }
                });
            }
            catch (Exception e)
            {
                resultParameter.ResultBool = false;
                resultParameter.Error = e.ToString();
            }
            return resultParameter;
        }

        /// <summary>
        /// Fetches the Configuration key with no time range and reduces it to one
        /// DeviceConfigModel. IniCloudConfiData uses this overload to fill CloudDeviceConfig.
        /// </summary>
        public static async Task<ResultParameter> CloudGetConfigurationLastest(DeviceInfoModel deviceInfo, int retries = ResetRetries)
        {
            ResultParameter resultParameter = new ResultParameter();
            try
            {
                string url = "api/plugins/telemetry/DEVICE/" + deviceInfo.DeviceID + "/values/timeseries";
                RestRequest requestGet = new RestRequest(url, Method.GET);
                requestGet.AddHeader("X-Authorization", deviceInfo.XAuthorization);
                requestGet.AddParameter("keys", "Configuration");
                await Task.Run(async () =>
                {
                    var response = restClient.Execute(requestGet);
                    string result = response.Content;
                    HTTPResponses responses = DeserializeResponses(result); ;
                    if (responses != null && responses.code == "00")
                    {
                        var JsonT = responses?.data;

                        // If data has no Configuration property, the indexer gives null and
                        // ToObject throws. The exception comes out of the awaited task and is
                        // reported by the catch below.
                        List<DeviceConfigModelAddTs> deviceConfigs = ((JObject)JsonT)["Configuration"].ToObject<List<DeviceConfigModelAddTs>>();
                        DeviceConfigModel deviceConfig = new DeviceConfigModel();
                        // With an empty list ResultBool stays at its default and ResultObject
                        // stays null.
                        foreach (var item in deviceConfigs)
                        {
                            var values = item.value.ToObject<JObject>();
                            foreach (var valuesItem in values)
                            {
                                // Unlike the generic fetch, this one converts every value, not
                                // only JObject values. Each conversion overwrites deviceConfig, so
                                // the last entry of the last item wins.
                                deviceConfig = valuesItem.Value.ToObject<DeviceConfigModel>();
                                // Each converted entry takes its item's Ts, so the returned
                                // timestamp always belongs to the item that supplied the final
                                // value.
                                deviceConfig.ts = item.Ts;
                            }
                            resultParameter.ResultBool = true;
                            resultParameter.ResultObject = deviceConfig;
                        }
                    }
                    else
                    {
                        resultParameter.ResultBool = false;
                        resultParameter.Error = responses?.message;

                        if (resultParameter.Error.Contains("Connection reset by peer") && retries > 0)
                        {
                            // Retries call this same overload with no time range.
                            resultParameter = await CloudGetConfigurationLastest(deviceInfo, retries - 1);
                        }
                    }
                });
            }
            catch (Exception e)
            {
                resultParameter.ResultBool = false;
                resultParameter.Error = e.ToString();
            }
            return resultParameter;
        }

        /// <summary>
        /// Applies the same reduction to Configuration values inside a start and end window. No
        /// limit parameter is sent with this request.
        /// </summary>
        public static async Task<ResultParameter> CloudGetConfigurationLastest(DeviceInfoModel deviceInfo, DateTime startTime, DateTime endTime, int retries = ResetRetries)
        {
            ResultParameter resultParameter = new ResultParameter();
            try
            {
                string url = "api/plugins/telemetry/DEVICE/" + deviceInfo.DeviceID + "/values/timeseries";
                RestRequest requestGet = new RestRequest(url, Method.GET);
                requestGet.AddHeader("X-Authorization", deviceInfo.XAuthorization);
                requestGet.AddParameter("keys", "Configuration");
                // Both bounds pass through GetTime, exactly as in the ranged telemetry fetches.
                requestGet.AddParameter("startTs", GetTime(startTime));
                requestGet.AddParameter("endTs", GetTime(endTime));
                await Task.Run(async () =>
                {
                    var response = restClient.Execute(requestGet);
                    string result = response.Content;
                    HTTPResponses responses = DeserializeResponses(result); ;
                    if (responses != null && responses.code == "00")
                    {
                        var JsonT = responses?.data;
                        List<DeviceConfigModelAddTs> deviceConfigs = ((JObject)JsonT)["Configuration"].ToObject<List<DeviceConfigModelAddTs>>();
                        DeviceConfigModel deviceConfig = new DeviceConfigModel();
                        foreach (var item in deviceConfigs)
                        {
                            var values = item.value.ToObject<JObject>();
                            foreach (var valuesItem in values)
                            {
                                // As in the overload without a range, the last entry of the last
                                // item in the window becomes the result.
                                deviceConfig = valuesItem.Value.ToObject<DeviceConfigModel>();
                                deviceConfig.ts = item.Ts;
                            }
                            resultParameter.ResultBool = true;
                            resultParameter.ResultObject = deviceConfig;
                        }
                    }
                    else
                    {
                        resultParameter.ResultBool = false;
                        resultParameter.Error = responses?.message;

                        if (resultParameter.Error.Contains("Connection reset by peer") && retries > 0)
                        {
                            // The retry reuses the same window.
                            resultParameter = await CloudGetConfigurationLastest(deviceInfo, startTime, endTime, retries - 1);
                        }
                    }
                });
            }
            catch (Exception e)
            {
                resultParameter.ResultBool = false;
                resultParameter.Error = e.ToString();
            }
            return resultParameter;
        }

        /// <summary>
        /// 使用用户登录获取token和配置信息
        /// </summary>
        /// <param name="DeviceInfo"></param>
        /// <returns></returns>
        public static bool IniCloudConfiData(DeviceInfoModel DeviceInfo)
        {
            // flag starts true, and each failure branch clears it. This method has no try of its
            // own and relies on the called methods to catch their exceptions.
            bool flag = true;
            //使用用户登录获取token
            ResultParameter resultHTTP1 = CloudUserLogin(DeviceInfo.CloudUser, DeviceInfo.CloudPassword, DeviceInfo.SN);
            if (resultHTTP1.ResultBool)
            {
                // The cast holds because CloudUserLogin stores a LoginRespond whenever it reports
                // success.
                LoginRespond loginRespond = (LoginRespond)resultHTTP1.ResultObject;
                // The returned token and device id are written back into the caller's DeviceInfo.
                // All later telemetry calls for that device read them from there.
                DeviceInfo.XAuthorization = loginRespond.XAuthorization;
                DeviceInfo.DeviceID = loginRespond.deviceId;

                //获取当前云平台的配置信息
                var taskGetConfigurationLastest = new TaskCompletionSource<ResultParameter>();
                Task<ResultParameter> resultHTTPGetConfiguration = taskGetConfigurationLastest.Task;
                // The discard drops the Task.Run handle. Only the completion source's Task is
                // waited on.
                _ = Task.Run(async () =>
                {
                    var res = await CloudGetConfigurationLastest(DeviceInfo);
                    // If CloudGetConfigurationLastest throws, SetResult is never reached and the
                    // wait above never returns. Only its internally caught exceptions are turned
                    // into results.
                    taskGetConfigurationLastest.SetResult(res);
                });
                // Blocks the calling thread until the request finishes. The work runs on a pool
                // thread through Task.Run, which keeps the continuation off any captured context.
                ResultParameter resultHTTP2 = resultHTTPGetConfiguration.Result;
                if (resultHTTP2.ResultBool)
                {
                    // Success alone is not enough. The result must also be a DeviceConfigModel
                    // that passes IsNull, because an empty data list leaves ResultObject unset
                    // while still counting as failure.
                    if (resultHTTP2.ResultObject is DeviceConfigModel deviceConfig && !deviceConfig.IsNull())
                    {
                        // The accepted configuration is stored on the caller's DeviceInfo
                        // alongside the token and id written above.
                        DeviceInfo.CloudDeviceConfig = deviceConfig;
                    }
                    else
                    {
                        flag = false;
                    }
                }
                else
                {
                    // A failed configuration fetch still leaves XAuthorization and DeviceID
                    // updated from the successful login, so the caller's model is only partly
                    // refreshed.
                    flag = false;
                }
            }
            else
            {
                // When login fails, DeviceInfo is left untouched and no configuration request is
                // made.
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Turns a DateTime into a millisecond count from 1970 for the startTs and endTs query
        /// parameters.
        /// </summary>
        private static long GetTime(DateTime dateTime)
        {
            DateTime d1 = new DateTime(1970, 1, 1);
            // The epoch is shifted into local time, so a local DateTime passed in yields Unix
            // milliseconds. For example, 1970-01-02 08:00 local at UTC+8 gives 86400000. The
            // conversion uses the offset in force now, not the one at the given date.
            DateTime d2 = TimeZone.CurrentTimeZone.ToLocalTime(d1);
            // Any time before the local epoch gives a negative count.
            return (long)(dateTime - d2).TotalMilliseconds;
        }

        /// <summary>
        /// Parses a response body into HTTPResponses. Its data member is read dynamically by
        /// callers, either for fields such as data.accessToken or by casting it to JObject.
        /// </summary>
        private static HTTPResponses DeserializeResponses(string content)
        {
            // The pre-built instance is what the catch fills in. When parsing succeeds, it is
            // replaced by the deserialized object.
            HTTPResponses data = new HTTPResponses();
            try
            {
                // DeserializeObject returns null for empty or whitespace content, so callers may
                // get null back. Only malformed JSON reaches the catch below.
                data = JsonConvert.DeserializeObject<HTTPResponses>(content);
            }
            catch (Exception)
            {
                // Unparseable content is folded into a failure response with code "01" and the raw
                // text as its message. Callers then handle it as an ordinary server rejection.
                data.code = "01";
                // For example, an HTML error page comes back as code "01" with the whole page as
                // its message. The retry checks then search that text for the reset phrase.
                data.message = content;
            }
            return data;
        }
    }
}
