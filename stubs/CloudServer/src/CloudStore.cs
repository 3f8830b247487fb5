// Cloud API stand-in: the accounts, captchas, tokens and devices it keeps in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace CloudServer
{
    /// <summary>
    /// The cloud's state and rules. Replies are (code, message, data) as the client reads them:
    /// "00" success, "10100" wrong captcha, other codes failures.
    /// </summary>
    public class CloudStore
    {
        private readonly object gate = new object();
        private readonly Dictionary<string, string> manufacturers = new Dictionary<string, string>();
        private readonly Dictionary<string, (string Code, DateTime Expires)> captchas = new Dictionary<string, (string, DateTime)>();
        private readonly HashSet<string> accessTokens = new HashSet<string>();
        private readonly Dictionary<string, string> deviceTokens = new Dictionary<string, string>();
        private readonly Dictionary<string, CloudDevice> devices = new Dictionary<string, CloudDevice>();
        private byte[] secret = Encoding.UTF8.GetBytes("cloud-stand-in");
        private string userDomain = "cloud.example";

        /// <summary>
        /// Reads a seed file: userDomain, secret, manufacturers {account: password} and devices
        /// [{deviceNo, password, historyHours, series {key: [items with ts or minutesAgo]}}]; a member
        /// of an item's value given as {"minutesAgo": n} becomes that local time, as a meter writes it.
        /// </summary>
        public static CloudStore Load(string seedPath)
        {
            var store = new CloudStore();
            if (seedPath == null || !File.Exists(seedPath))
            {
                return store;
            }
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            var seed = JsonNode.Parse(File.ReadAllText(seedPath), null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
            store.userDomain = (string)seed["userDomain"] ?? store.userDomain;
            store.secret = seed["secret"] == null ? store.secret : Encoding.UTF8.GetBytes((string)seed["secret"]);
            foreach (var manufacturer in seed["manufacturers"]?.AsObject() ?? new JsonObject())
            {
                store.manufacturers[manufacturer.Key] = (string)manufacturer.Value;
            }
            foreach (var item in seed["devices"]?.AsArray() ?? new JsonArray())
            {
                var device = store.NewDevice((string)item["deviceNo"], (string)item["password"]);
                device.SinceTs = now - (long)((double?)item["historyHours"] ?? 24) * 3600000;
                foreach (var series in item["series"]?.AsObject() ?? new JsonObject())
                {
                    device.Series[series.Key] = series.Value.AsArray().Select(node =>
                    {
                        var entry = (JsonObject)node.DeepClone();
                        entry["ts"] = (long?)entry["ts"] ?? now - (long)entry["minutesAgo"] * 60000;
                        entry.Remove("minutesAgo");
                        var value = entry["value"] as JsonObject ?? new JsonObject();
                        foreach (var member in value.Where(m => m.Value is JsonObject time && time["minutesAgo"] != null).ToList())
                        {
                            value[member.Key] = DateTime.Now.AddMinutes(-(double)member.Value["minutesAgo"]).ToString("yyyy-MM-dd HH:mm:ss");
                        }
                        return entry;
                    }).ToList();
                }
            }
            return store;
        }

        public void AddManufacturer(string account, string password)
        {
            lock (gate)
            {
                manufacturers[account] = password;
            }
        }

        /// <summary>
        /// Registers a device and its user (account SN@userDomain); the password is made when not given.
        /// </summary>
        public CloudDevice NewDevice(string deviceNo, string password = null)
        {
            lock (gate)
            {
                var device = new CloudDevice
                {
                    DeviceNo = deviceNo, DeviceId = Guid.NewGuid().ToString(), Account = deviceNo + "@" + userDomain,
                    Password = password ?? Derive(deviceNo + "|user|" + DateTime.UtcNow.Ticks, 10),
                    Iv = Convert.ToHexString(RandomNumberGenerator.GetBytes(8)), SinceTs = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
                };
                devices[deviceNo] = device;
                return device;
            }
        }

        /// <summary>
        /// A new one-time captcha, valid for 5 minutes. The code is also written to standard output
        /// ("captcha KEY CODE") so a test that started this program can read it.
        /// </summary>
        public JsonObject Captcha()
        {
            string key = Guid.NewGuid().ToString("N"), code = RandomNumberGenerator.GetInt32(10000).ToString("D4");
            lock (gate)
            {
                captchas[key] = (code, DateTime.UtcNow.AddMinutes(5));
            }
            Console.WriteLine("captcha " + key + " " + code);
            return new JsonObject { ["codeKey"] = key, ["codeImage"] = CaptchaImage.ToDataUri(code) };
        }

        public (string, string, JsonNode) ManufacturerLogin(string account, string password, string code, string codeKey)
        {
            lock (gate)
            {
                // A captcha is spent by the first attempt that names it, right or wrong.
                if (!captchas.Remove(codeKey ?? "", out var captcha) || captcha.Expires < DateTime.UtcNow || captcha.Code != code)
                {
                    return ("10100", "verification code error", null);
                }
                if (account == null || !manufacturers.TryGetValue(account, out var expected) || expected != password)
                {
                    return ("10001", "account or password error", null);
                }
                string token = NewToken();
                accessTokens.Add(token);
                return ("00", "success", new JsonObject { ["accessToken"] = token, ["account"] = account });
            }
        }

        public bool IsManufacturer(string accessToken)
        {
            lock (gate)
            {
                return accessToken != null && accessTokens.Contains(accessToken);
            }
        }

        public (string, string, JsonNode) AddDevice(string deviceNo)
        {
            lock (gate)
            {
                return devices.ContainsKey(deviceNo) ? ("01", "device is reg", null) : ("00", "success", NewDevice(deviceNo).InitData());
            }
        }

        /// <summary>
        /// Gives the device user a new cloud password and returns it with a 6-digit code derived
        /// from the SN and the current 5-minute window.
        /// </summary>
        public (string, string, JsonNode) DynamicPassword(string deviceNo)
        {
            lock (gate)
            {
                if (!devices.TryGetValue(deviceNo, out var device))
                {
                    return ("01", "device is not reg", null);
                }
                long window = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 300;
                string code = (BitConverter.ToUInt32(Hash(deviceNo + "|" + window)) % 1000000).ToString("D6");
                device.Password = Derive(deviceNo + "|" + window + "|" + DateTime.UtcNow.Ticks, 10);
                return ("00", "success", device.InitData(code));
            }
        }

        public (string, string, JsonNode) SetEnabled(string deviceNo, bool enabled)
        {
            lock (gate)
            {
                if (!devices.TryGetValue(deviceNo, out var device))
                {
                    return ("01", "device is not reg", null);
                }
                device.Enabled = enabled;
                return ("00", "success", enabled ? device.InitData() : null);
            }
        }

        public (string, string, JsonNode) UserLogin(string account, string password, string deviceNo)
        {
            lock (gate)
            {
                if (deviceNo == null || !devices.TryGetValue(deviceNo, out var device) || device.Account != account || device.Password != password)
                {
                    return ("10001", "account or password error", null);
                }
                if (!device.Enabled)
                {
                    return ("10002", "user is disabled", null);
                }
                string token = NewToken();
                deviceTokens[token] = device.DeviceId;
                return ("00", "success", new JsonObject { ["XAuthorization"] = "Bearer " + token, ["deviceId"] = device.DeviceId });
            }
        }

        /// <summary>
        /// The cloud knows a device's MQTT connection by its account (the mqttAccount issued at
        /// registration) alone: the program connects with an empty password.
        /// </summary>
        public bool IsMqttAccount(string account)
        {
            lock (gate)
            {
                return account != null && devices.ContainsKey(account);
            }
        }

        /// <summary>
        /// Keeps what a device pushed over MQTT, a frame whose last line is a JSON object such as
        /// {"Configuration": {...}}: under each of its keys an item stamped now, with the whole object
        /// as value (the shape of the seed's Configuration items), so it is the latest of that key.
        /// </summary>
        public void Push(string account, string frame)
        {
            CloudDevice device;
            lock (gate)
            {
                device = devices[account];
            }
            var body = JsonNode.Parse(frame.Split("\r\n").Last()).AsObject();
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            foreach (string key in body.Select(member => member.Key).ToList())
            {
                device.Add(key, new JsonObject { ["ts"] = now, ["value"] = body.DeepClone() });
            }
        }

        /// <summary>
        /// The device with this id when the header carries a user token issued for it, else null.
        /// </summary>
        public CloudDevice DeviceForToken(string deviceId, string authorization)
        {
            string token = (authorization ?? "").Replace("Bearer ", "");
            lock (gate)
            {
                return deviceTokens.TryGetValue(token, out var id) && id == deviceId ? devices.Values.FirstOrDefault(d => d.DeviceId == id) : null;
            }
        }

        private static string NewToken()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
        }

        private byte[] Hash(string text)
        {
            return HMACSHA256.HashData(secret, Encoding.UTF8.GetBytes(text));
        }

        private string Derive(string text, int length)
        {
            const string alphabet = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnpqrstuvwxyz23456789";
            return new string(Hash(text).Take(length).Select(b => alphabet[b % alphabet.Length]).ToArray());
        }
    }
}
