// Cloud API stand-in: one device registered in the cloud, its device user and its telemetry.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace CloudServer
{
    /// <summary>
    /// A device as the cloud keeps it. LiveData and the minute, hour and day records are generated
    /// from the time alone (the same ts gives the same values); other keys (Configuration, Alarm,
    /// Event, ...) are stored items.
    /// </summary>
    public class CloudDevice
    {
        /// <summary>
        /// Time between two LiveData samples, in ms.
        /// </summary>
        public const long PeriodMs = 60000;
        private const long OriginMs = 1704067200000;
        private const int Paths = 4;

        /// <summary>
        /// The generated keys and the time between two of their items, in ms.
        /// </summary>
        private static readonly Dictionary<string, long> Steps = new Dictionary<string, long>
        {
            ["LiveData"] = PeriodMs, ["Record_Minute"] = 60000, ["Record_Hour"] = 3600000, ["Record_Day"] = 86400000
        };

        public string DeviceNo { get; set; }
        public string DeviceId { get; set; }
        public string Account { get; set; }
        public string Password { get; set; }
        public bool Enabled { get; set; } = true;
        public string Iv { get; set; }

        /// <summary>
        /// LiveData exists from this Unix time (ms) on.
        /// </summary>
        public long SinceTs { get; set; }

        /// <summary>
        /// Stored items by key; each carries its own "ts".
        /// </summary>
        public Dictionary<string, List<JsonObject>> Series { get; } = new Dictionary<string, List<JsonObject>>();

        /// <summary>
        /// What the device create, password and enable calls return (DeviceCloudInitialModel).
        /// </summary>
        public JsonObject InitData(string code = null)
        {
            return new JsonObject
            {
                ["deviceNo"] = DeviceNo, ["deviceId"] = DeviceId, ["iv"] = Iv, ["mqttAccount"] = DeviceNo,
                ["customerPassword"] = Password, ["code"] = code
            };
        }

        /// <summary>
        /// The items of one key with from &lt;= ts &lt;= to: the newest <paramref name="limit"/>
        /// of them, oldest first.
        /// </summary>
        public List<JsonObject> Read(string key, long from, long to, int limit)
        {
            if (Steps.TryGetValue(key, out long step))
            {
                var items = new List<JsonObject>();
                for (long ts = to - to % step; ts >= Math.Max(from, SinceTs) && items.Count < limit; ts -= step)
                {
                    items.Add(LiveData(ts));
                }
                items.Reverse();
                return items;
            }
            lock (Series)
            {
                if (!Series.TryGetValue(key, out var list))
                {
                    return new List<JsonObject>();
                }
                return list.Where(i => (long)i["ts"] >= from && (long)i["ts"] <= to).OrderBy(i => (long)i["ts"])
                    .TakeLast(limit).Select(i => (JsonObject)i.DeepClone()).ToList();
            }
        }

        /// <summary>
        /// Stores an item (with its "ts") under the key.
        /// </summary>
        public void Add(string key, JsonObject item)
        {
            lock (Series)
            {
                if (!Series.TryGetValue(key, out var list))
                {
                    Series[key] = list = new List<JsonObject>();
                }
                list.Add(item);
            }
        }

        /// <summary>
        /// One live sample (or record) in the meter's field names: flow swings around 120 m3/h in an
        /// hour, temperature over a day, and the totalizer is the flow's integral since 2024-01-01.
        /// </summary>
        public JsonObject LiveData(long ts)
        {
            double t = (ts - OriginMs) / 1000.0, w = 2 * Math.PI / 3600, p = DeviceNo.Sum(c => c) % 628 / 100.0;
            double qm = 120 + 40 * Math.Sin(w * t + p);
            double total = (120 * t - 40 / w * (Math.Cos(w * t + p) - Math.Cos(p))) / 3600;
            double temperature = 20 + 5 * Math.Sin(2 * Math.PI * t / 86400 + p);
            double pressure = 8 + 0.2 * Math.Sin(2 * Math.PI * t / 7200 + p);
            double toBase = pressure / 1.01325 * 293.15 / (273.15 + temperature);
            double sos = 331.3 + 0.6 * temperature, velocity = qm / 3600 / 0.007088218;
            return new JsonObject
            {
                ["ts"] = ts,
                ["Time"] = DateTimeOffset.FromUnixTimeMilliseconds(ts).UtcDateTime.ToString("yyyy-MM-ddTHH:mm:ssZ"),
                ["MeterState"] = 0,
                ["PATHSTATE"] = Array(i => 0),
                ["Flow"] = new JsonArray(Round(qm), Round(qm * toBase)),
                ["MeterVelocity"] = Round(velocity),
                ["VELOCITY"] = Array(i => velocity * (0.97 + 0.02 * i)),
                ["SOS"] = Array(i => sos + 0.05 * i),
                ["MeterSOS"] = Round(sos),
                ["AGASOS"] = Round(sos + 0.3),
                ["PercentGood"] = Array(i => 100 - (ts / PeriodMs + i) % 3),
                ["SNRUp"] = Array(i => 38 + i + Math.Sin(w * t)),
                ["SNRDn"] = Array(i => 37 + i + Math.Cos(w * t)),
                ["GainUp"] = Array(i => 30 + i),
                ["GainDn"] = Array(i => 31 + i),
                ["Totalizers"] = new JsonArray(Round(total), 0, 0, 0, 0, 0, 0, 0, 0),
                ["BaseTotalizers"] = new JsonArray(Round(total * 8.5), 0, 0, 0, 0, 0, 0, 0, 0),
                ["Temperature"] = Round(temperature),
                ["Pressure"] = Round(pressure)
            };
        }

        private static JsonArray Array(Func<int, double> value)
        {
            return new JsonArray(Enumerable.Range(0, Paths).Select(i => (JsonNode)Round(value(i))).ToArray());
        }

        private static double Round(double value)
        {
            return Math.Round(value, 3);
        }
    }
}
