/*
 * Builds outgoing application messages from a command type and a callback that fills the body, and
 * turns incoming text back into command objects. Going out, each builder creates T, attaches a
 * fresh TBody whose cmd is seeded with its Name, runs the callback and returns plain JSON, a
 * checked frame or a MAC frame. Coming in, GetJsonInReceiveMessage verifies the frame headers and
 * extracts the JSON. FromJson then tries every concrete command type until one reports IsMatch,
 * and calls UnPack on it.
 */
using GC.DolphinProtocol.Application.Entity;
using GalriTra.Util.Common;
using GalriTra.Util.Extension;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Reflection;
using System.Text;

namespace GC.DolphinProtocol.Application
{
    public class ApplicationProtocolFactory
    {
        /// <summary>
        /// T must derive from ApplicationRequest&lt;TBody&gt; or ApplicationResponse&lt;TBody&gt;
        /// with this same TBody, otherwise the as-cast gives null. The body exists before the
        /// callback runs, so the callback can overwrite cmd and ID. CalcMac runs when either
        /// userPassword or random is non-null, before the final ToJson.
        /// </summary>
        public static string ToJson<T, TBody>(Action<TBody> body, string userPassword = null, string random = null)
            where T : IApplication, new()
            where TBody : ApplicationDictionary, new()
        {
            var application = new T();
            if (application is IRequest)
            {
                var request = application as ApplicationRequest<TBody>;
                request.Request = new TBody();
                body(request.Request);
            }
            else if (application is IResponse)
            {
                var response = application as ApplicationResponse<TBody>;
                response.Response = new TBody();
                body(response.Response);
            }
            else
            {
                // Reached when T implements neither IRequest nor IResponse.
                throw new Exception("T is unknow");
            }
            if (userPassword != null || random != null)
            {
                application.CalcMac(userPassword, random);
            }
            return application.ToJson();

        }
        /// <summary>
        /// For example, GetMessage&lt;AckAlarmRequest, AckAlarmRequest.Body&gt;(b =&gt; b.IndexList
        /// = new List&lt;int&gt; { 1, 2 }) gives a frame whose Data line is followed by
        /// {"Request":{"cmd":"AckAlarm","IndexList":[1,2]}}.
        /// </summary>
        public static string GetMessage<T, TBody>(Action<TBody> body)
                                where T : IApplication, new()
                                where TBody : ApplicationDictionary, new()
        {
            var application = new T();
            if (application is IRequest)
            {
                var request = application as ApplicationRequest<TBody>;
                request.Request = new TBody();
                body(request.Request);
            }
            else if (application is IResponse)
            {
                var response = application as ApplicationResponse<TBody>;
                response.Response = new TBody();
                body(response.Response);
            }
            else
            {
                throw new Exception("T is unknow");
            }

            return application.BuildWithCheck();
        }

        /// <summary>
        /// Works like GetMessage, but first stores Mackey on the message, because the MAC header
        /// line hashes the JSON with it.
        /// </summary>
        public static string GetMessageWithMac<T, TBody>(string Mackey, Action<TBody> body)
                               where T : IApplication, new()
                               where TBody : ApplicationDictionary, new()
        {
            var application = new T();
            if (application is IRequest)
            {
                var request = application as ApplicationRequest<TBody>;
                request.MACKey = Mackey;
                request.Request = new TBody();
                body(request.Request);
            }
            else if (application is IResponse)
            {
                var response = application as ApplicationResponse<TBody>;
                response.MACKey = Mackey;
                response.Response = new TBody();
                body(response.Response);
            }
            else
            {
                throw new Exception("T is unknow");
            }

            return application.BuildWithMac();
        }

        /// <summary>
        /// Candidates are the non-abstract IApplication types in the Command namespace; the nested
        /// Body classes share that namespace but fail the IApplication test. Each candidate is a
        /// full deserialisation attempt, and the first whose IsMatch holds wins, in the order
        /// GetTypes returns. A {"Request":{...}} text leaves Response null on response types, so
        /// only a request type whose Name equals the JSON cmd matches. A deserialisation exception
        /// is not caught here.
        /// </summary>
        private static IApplication Match(string json)
        {
            var applicationList = Assembly.GetExecutingAssembly().GetTypes()
                              .Where(q => q.Namespace == "GC.DolphinProtocol.Application.Command" && typeof(IApplication).IsAssignableFrom(q) && !q.IsAbstract)
                              .ToList();
            foreach (var type in applicationList)
            {
                var application = (IApplication)JsonConvert.DeserializeObject(json, type);
                if (application.IsMatch())
                {
                    return application;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null when no type matches. If UnPack throws, the error is logged together with
        /// the JSON, and the matched object is returned without unpacking, since the assignment
        /// never happened.
        /// </summary>
        public static IApplication FromJson(string json)
        {
            var application = Match(json);

            if (application == null)
            {
                return application;
            }
            try
            {
                application = application.UnPack();
            }
            catch (Exception e)
            {
                Logger.Instance.Error($"Received--UnPack Failed {json}", e);
            }
            return application;
        }

        /// <summary>
        /// Splits on CRLF and treats the last segment as the JSON, which relies on ToJson writing
        /// it on one line. Every other line containing "Length" or "CheckValue" is compared, by the
        /// text after its last colon, with the UTF-8 byte count or the CRC string of the data. For
        /// example, data {} with the header Length:2 gives "Message Length OK". Returns the JSON
        /// when no check failed, otherwise the report lines; a frame without these headers passes
        /// unchecked. Any exception comes back as its message text, so callers tell the results
        /// apart by content.
        /// </summary>
        public static string GetJsonInReceiveMessage(string receice)
        {
            try
            {
                var lines = receice.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                var data = lines.Last();

                var ret =new StringBuilder();
                lines.Take(lines.Length - 1).ToList().ForEach(line => {
                    if (line.Contains("Length"))
                    {
                        if (Encoding.UTF8.GetByteCount(data).ToString() == line.Split(':').Last())
                        {
                            ret.AppendLine("Message Length OK");
                        }
                        else
                        {
                            ret.AppendLine("Message Length JsonError");
                        }
                    }
                    if (line.Contains("CheckValue"))
                    {
                        // Uses the same CRC extension that CheckValue uses on the sending side, so
                        // both ends agree as long as the JSON text arrives unchanged.
                        if (lines.Last().ToCrc16AsString() == line.Split(':').Last())
                        {
                            ret.AppendLine("CheckValue OK");
                        }
                        else
                        {
                            ret.AppendLine("CheckValue JsonError");
                        }
                    }
                });
                if (ret.ToString().Contains("JsonError"))
                {
                    return ret.ToString();
                }
                return lines.Last();
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
    }
}
