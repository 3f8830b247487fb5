/*
 * Discovers devices over UDP and logs into them through one shared static UDPSLServer and the
 * static User and isScan fields. A scan sends a Discover message carrying the user name. For a
 * broadcast, replies go to a persistent listener; for a single address, a callback stops the
 * server on the first reply. Each reply becomes a DeviceInfoModel, or null on failure, and is
 * passed to addDevice. Login creates a fresh key and MQTT password, registers the password with
 * MqttSLServer, sends LogIn and reports through afterLogin. StopUDP clears isScan so that late
 * scan replies are ignored.
 */
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.Protocol;
using GC.DolphinProtocol.Discovery;
using GC.DolphinProtocol.Discovery.Command;
using GalriTra.Util.Common;
using GalriTra.Util.Extension;
using GalriTra.Resource;
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;
using System.Threading.Tasks;
using GalriTra.Util.Security;

namespace GalriTra.Module.DAL.Factory
{
    public static class DeviceUDPDataFactory
    {
        /// <summary>
        /// Set by each scan and copied into every model built from a reply, so a newer scan
        /// relabels replies still arriving from an older one.
        /// </summary>
        private static string User;
        /// <summary>
        /// Scans and Login share this one instance; the unicast-scan and Login callbacks each stop
        /// it when their first packet arrives.
        /// </summary>
        private static UDPSLServer uDPSLServer = new UDPSLServer();
        // 使用静态的线程安全的消息队列
        public static ConcurrentQueue<DeviceInfoModel> ReceivedMessages { get; private set; } = new ConcurrentQueue<DeviceInfoModel>();
   
        public static void StartUDP()
        {
            uDPSLServer.StartAsync();
        }

        public static void StartUDPForScan()
        {
            uDPSLServer.StartAsyncNoOuttime();
        }

        /// <summary>
        /// isScan is cleared before stopping, so scan callbacks that still fire return without
        /// calling addDevice.
        /// </summary>
        public static void StopUDP()
        {
            isScan = false;
            uDPSLServer.Stop();
        }

        /// <summary>
        /// 扫描设备
        /// </summary>
        /// <param name="user"></param>
        /// <param name="addDevice"></param>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public static async Task StartScan(string user, Action<DeviceInfoModel> addDevice, string ip = "255.255.255.255", int port = -1)
        {
            // An ip that fails IsNullOrEmpty becomes the limited broadcast address, and port -1
            // means the configured UDPServerPort.
            ip = ip.IsNullOrEmpty() ? "255.255.255.255" : ip;
            port = port == -1 ? GlobalDataParameter.UDPServerPort : port;
            User = user;
            // A broadcast can draw many replies, so it uses the listener from SetListening; a
            // specific ip gets a callback that handles only one reply, because it stops the server
            // on entry.
            if (ip == "255.255.255.255")
                SetListening(addDevice);
            else
            {
                uDPSLServer?.StartAsync(new Action<IPEndPoint, string, bool>((remoteEndPoint, data, isSuccessful) =>
                {
                    // Stopping comes before the isScan check, so even an ignored reply ends
                    // listening for this scan.
                    uDPSLServer.Stop();
                    if (!isScan) return;
                    // Callers must accept null, which signals a failed receive, an error reply or
                    // a device that is not Ready.
                    if (!isSuccessful)
                    {
                        addDevice(null);
                        return;
                    }
                    string discoverAckJson = DiscoveryProtocolFactory.GetJsonInReceiveMessage(data);
                    // Any reply whose JSON text contains "Error" anywhere is logged and reported
                    // as null before it is parsed.
                    if (discoverAckJson.Contains("Error"))
                    {
                        Logger.Instance.Error("Received DiscoverAck: {0}", discoverAckJson);
                        addDevice(null);
                        return;
                    }
                    DiscoverAck discoverAck = DiscoveryProtocolFactory.Match(discoverAckJson) as DiscoverAck;
                    // Replies that are not a DiscoverAck, or whose State is anything but the exact
                    // string "Ready", are reported as null.
                    if (discoverAck == null || discoverAck.Body.State != "Ready")
                    {
                        addDevice(null);
                        return;
                    }
                    // IP and Port come from the packet's source endpoint rather than from the ack
                    // body; Login later sends to this address.
                    DeviceInfoModel deviceInfoModel = new DeviceInfoModel()
                    {
                        User = User,
                        SN = discoverAck.Body.SN,
                        Name = discoverAck.Body.Name,
                        Random = discoverAck.Body.Random,
                        Model = GetModel(discoverAck.Body.Model),
                        IP = remoteEndPoint.Address.ToString(),
                        Port = remoteEndPoint.Port,
                    };
                    addDevice(deviceInfoModel);
                }));
            }

            var discoverMessage = DiscoveryProtocolFactory.GetMessage<Discover, Discover.DiscoverInfo>((body) =>
            {
                body.User = user;
            });
            IPAddress ipAddress = IPAddress.Parse(ip);
            // isScan is set only just before sending, so the callbacks registered above pass their
            // gate for this scan.
            isScan = true;
            await uDPSLServer?.SendAsync(discoverMessage, new IPEndPoint(ipAddress, port));
        }

        private static bool isScan = false;
        /// <summary>
        /// Unlike StartScan, a non-broadcast ip registers no reply callback here, and the listener
        /// is installed only when isBegin is true, so calls with isBegin false depend on a listener
        /// set by an earlier call.
        /// </summary>
        public static async Task StartBroadcastScan(string user, Action<DeviceInfoModel> addDevice, string ip = "255.255.255.255", int port = -1, bool isBegin = false)
        {
            ip = ip.IsNullOrEmpty() ? "255.255.255.255" : ip;
            port = port == -1 ? GlobalDataParameter.UDPServerPort : port;
            User = user;
            if (isBegin)
                SetListening(addDevice);
            var discoverMessage = DiscoveryProtocolFactory.GetMessage<Discover, Discover.DiscoverInfo>((body) =>
            {
                body.User = user;
            });
            IPAddress ipAddress = IPAddress.Parse(ip);
            isScan = true;
            await uDPSLServer?.SendAsync(discoverMessage, new IPEndPoint(ipAddress, port));
        }

        /// <summary>
        /// This listener never stops the server, so it handles every reply until StopUDP; its reply
        /// handling mirrors the unicast branch of StartScan.
        /// </summary>
        private static void SetListening(Action<DeviceInfoModel> addDevice)
        {
            uDPSLServer.ListeningPacketArrived(new Action<IPEndPoint, string, bool>((remoteEndPoint, data, isSuccessful) =>
            {
                if (!isScan) return;
                if (!isSuccessful)
                {
                    addDevice(null);
                    return;
                }

                string discoverAckJson = DiscoveryProtocolFactory.GetJsonInReceiveMessage(data);

                if (discoverAckJson.Contains("Error"))
                {
                    Logger.Instance.Error("Received DiscoverAck: {0}", discoverAckJson);
                    addDevice(null);
                    return;
                }

                DiscoverAck discoverAck = DiscoveryProtocolFactory.Match(discoverAckJson) as DiscoverAck;
                if (discoverAck == null || discoverAck.Body.State != "Ready")
                {
                    addDevice(null);
                    return;
                }

                DeviceInfoModel deviceInfoModel = new DeviceInfoModel()
                {
                    User = User,
                    SN = discoverAck.Body.SN,
                    Name = discoverAck.Body.Name,
                    Random = discoverAck.Body.Random,
                    Model = GetModel(discoverAck.Body.Model),
                    IP = remoteEndPoint.Address.ToString(),
                    Port = remoteEndPoint.Port,
                };
                addDevice(deviceInfoModel);
            }));
        }

        /// <summary>
        /// 登陆
        /// </summary>
        /// <param name="deviceInfo">设备信息</param>
        /// <param name="afterLogin">委托</param>
        /// <returns></returns>
        public static async Task Login(DeviceInfoModel deviceInfo, Action<DeviceInfoModel> afterLogin)
        {
            // The callback stops the server on its first packet. afterLogin is not called if the
            // reply is not a LogInAck, or if an exception, such as an unknown YourLevel, is caught
            // and logged.
            uDPSLServer?.StartAsync(new Action<IPEndPoint, string, bool>((remoteEndPoint, data, isSuccessful) =>
            {
                uDPSLServer.Stop();
                try
                {
                    if (!isSuccessful)
                    {
                        afterLogin(null);
                        return;
                    }
                    string loginAckJson = DiscoveryProtocolFactory.GetJsonInReceiveMessage(data);
                    if (loginAckJson.Contains("Error"))
                    {
                        Logger.Instance.Error("LogInAck Ack: {0}", loginAckJson);
                        afterLogin(null);
                        return;
                    }
                    LogInAck logInAck = DiscoveryProtocolFactory.Match(loginAckJson) as LogInAck;
                    if (logInAck != null)
                    {
                        // A Result other than "OK" still reaches afterLogin, with State set to
                        // Failed and the Result text kept as ErrorString.
                        if (logInAck.Body.Result != "OK")
                        {
                            deviceInfo.State = StateEnum.Failed;
                            deviceInfo.ErrorString = logInAck.Body.Result;
                        }
                        else
                        {
                            deviceInfo.State = StateEnum.Online;
                            // YourLevel must exactly name an IdentificationEnum member, because
                            // this Enum.Parse call is case-sensitive; otherwise it throws into the
                            // catch below.
                            deviceInfo.Identification = (IdentificationEnum)System.Enum.Parse(typeof(IdentificationEnum), logInAck.Body.YourLevel);
                        }
                        afterLogin(deviceInfo);
                    }
                }
                catch(Exception ex)
                {
                    Logger.Instance.Error("udp login error.", ex);
                }
            }));

            //更新随机密钥
            deviceInfo.RandomKey = Security.Get32DigitHEXString();
            var passwordBytes = new byte[4];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(passwordBytes);
            // Four bytes from the cryptographic generator give a remainder in 0..899998, so adding
            // 100000 yields 100000..999998; for example, 1000000 % 899999 = 100001 gives "200001".
            deviceInfo.MqttPassWord = (100000 + BitConverter.ToUInt32(passwordBytes, 0) % 899999).ToString();
            // The password is registered under the device SN before the LogIn message that
            // announces the MQTT endpoint is sent.
            MqttSLServer.AddUser(deviceInfo.SN, deviceInfo.MqttPassWord);
            var loginMessage = DiscoveryProtocolFactory.GetMessage<LogIn, LogIn.LoginInfo>((body) =>
            {
                var version = new Version(Strings.Txt_Setting_About_Version_Number);
                body.User = deviceInfo.User;
                body.SN = deviceInfo.SN;
                body.SmartLinkVer = (uint)(version.Major << 24 | version.Minor << 16 | version.Build << 8 | version.Revision);
                body.RandomKey = deviceInfo.RandomKey;
                body.EncryptedUserPassword = deviceInfo.EncPassword;
                body.MQTT_IP = GlobalDataParameter.MqttServerIP;
                body.MQTT_PORT = GlobalDataParameter.MqttServerPort;
                body.EncryptedMQTTPassword = deviceInfo.EncMqttPassWord;
            });
            await uDPSLServer?.SendAsync(loginMessage, new IPEndPoint(IPAddress.Parse(deviceInfo.IP), deviceInfo.Port));
        }

        /// <summary>
        /// Returns TUS_6_3, and logs the error, when the model text is null, empty, or neither an
        /// enum name nor a number; matching is case-sensitive.
        /// </summary>
        private static DeviceModelEnum GetModel(string model)
        {
            DeviceModelEnum tmpModel = DeviceModelEnum.TUS_6_3;
            try
            {
                tmpModel = (DeviceModelEnum)System.Enum.Parse(typeof(DeviceModelEnum), model);
            }
            catch (Exception ex)
            {
                Logger.Instance.Error("Get device model eroor: {0}", ex);
            }
            return tmpModel;
        }
    }
}
