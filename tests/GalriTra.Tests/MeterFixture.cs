/*
 * Brings up the program's MQTT broker and SmartLink client on a free loopback port, then starts
 * meter simulator processes with dotnet, finds each one by UDP scan and logs it in. The broker
 * runs before the client connects, and both run before a meter logs in, because the login tells
 * the meter the broker's address and registers the meter's MQTT user on it. These settings live in
 * static GlobalDataParameter and factory members, so the fixture's values hold for every test that
 * shares them. DisposeAsync kills the started processes, then stops the client before the broker.
 */
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.Protocol;
using GalriTra.Util.Security;
using GC.DolphinProtocol.Discovery;
using GC.DolphinProtocol.Discovery.Command;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;

namespace GalriTra.Tests
{
    /// <summary>
    /// The program's broker and SmartLink client on loopback ports of their own, and the meter
    /// stand-in processes the tests start; one meter is found and logged in at the start.
    /// </summary>
    public class MeterFixture : IAsyncLifetime
    {
        /// <summary>
        /// Passed to each simulator as --password and set again by LoginAsync, so the two must
        /// agree for the login to return OK.
        /// </summary>
        public const string Password = "123456";

        private readonly List<Process> meters = new List<Process>();

        /// <summary>
        /// The UDP port of the first meter.
        /// </summary>
        public int UdpPort { get; private set; }

        /// <summary>
        /// The first meter, logged in.
        /// </summary>
        public DeviceInfoModel Device { get; private set; }

        public async Task InitializeAsync()
        {
            GlobalDataParameter.MqttServerIP = "127.0.0.1";
            GlobalDataParameter.MqttServerPort = FreePort();
            GlobalDataParameter.PollingDataOuttimeSeconds = 3;
            // The SmartLink client's user is added before the broker starts and before the client
            // connects.
            MqttSLServer.AddUser(GlobalDataParameter.SmartLinkMqttUser, GlobalDataParameter.SmartLinkMqttPassword);
            await MqttSLServer.StartMQTTServer();
            DeviceMqttDataFactory.mqttSLClient.ServerUrl = GlobalDataParameter.MqttServerIP;
            DeviceMqttDataFactory.mqttSLClient.Port = GlobalDataParameter.MqttServerPort;
            await DeviceMqttDataFactory.mqttSLClient.Start();
            Assert.True(DeviceMqttDataFactory.mqttSLClient.IsConnected);
            (UdpPort, Device) = await StartMeterAsync("SIM0001", false);
        }

        public async Task DisposeAsync()
        {
            foreach (var meter in meters)
            {
                meter.Kill();
                meter.Dispose();
            }
            await DeviceMqttDataFactory.mqttSLClient.Stop();
            await MqttSLServer.Stop();
        }

        /// <summary>
        /// Starts a meter on a free UDP port, finds it with DeviceUDPDataFactory.StartScan and logs
        /// in as "Admin", returning once the meter is on the broker.
        /// </summary>
        public async Task<(int, DeviceInfoModel)> StartMeterAsync(string sn, bool corruptCheck)
        {
            int port = FreePort();
            // The simulator's path comes from assembly metadata keyed DeviceSimulator; Single
            // throws if that key is absent or repeated.
            string simulator = typeof(MeterFixture).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "DeviceSimulator").Value;
            var startInfo = new ProcessStartInfo("dotnet")
            {
                ArgumentList = { simulator, "--port", port.ToString(), "--sn", sn, "--password", Password },
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            if (corruptCheck)
            {
                startInfo.ArgumentList.Add("--corrupt-check");
            }
            var meter = Process.Start(startInfo);
            meters.Add(meter);
            // The simulator prints a line containing "listening" once its port is open, and the
            // scan waits for that line so its request has something to answer.
            Assert.Contains("listening", await meter.StandardOutput.ReadLineAsync());
            var device = await ScanAsync(port);
            Assert.Equal(StateEnum.Online, (await LoginAsync(device)).State);
            // A second line, containing "connected", follows once the logged-in meter has reached
            // the broker.
            Assert.Contains("connected", await meter.StandardOutput.ReadLineAsync());
            DeviceMqttDataFactory.AddAliveDevice(device.SN);
            return (port, device);
        }

        private static async Task<DeviceInfoModel> ScanAsync(int port)
        {
            // TrySetResult keeps the first meter that answers; later answers are ignored instead
            // of throwing.
            var found = new TaskCompletionSource<DeviceInfoModel>();
            await DeviceUDPDataFactory.StartScan("Admin", device => found.TrySetResult(device), "127.0.0.1", port);
            return await found.Task;
        }

        /// <summary>
        /// The steps of DeviceUDPDataFactory.Login, which cannot run here because it reads the
        /// program version from the WPF string resources.
        /// </summary>
        public static async Task<DeviceInfoModel> LoginAsync(DeviceInfoModel device)
        {
            device.PassWord = Password;
            device.RandomKey = Security.Get32DigitHEXString();
            // The meter's MQTT password is fixed and added to the broker under the serial number,
            // and the login message then hands it to the meter.
            device.MqttPassWord = "700001";
            MqttSLServer.AddUser(device.SN, device.MqttPassWord);
            var loginMessage = DiscoveryProtocolFactory.GetMessage<LogIn, LogIn.LoginInfo>(body =>
            {
                body.User = device.User;
                body.SN = device.SN;
                // 1 << 24 is 16777216.
                body.SmartLinkVer = 1 << 24;
                body.RandomKey = device.RandomKey;
                body.EncryptedUserPassword = device.EncPassword;
                body.MQTT_IP = GlobalDataParameter.MqttServerIP;
                body.MQTT_PORT = GlobalDataParameter.MqttServerPort;
                body.EncryptedMQTTPassword = device.EncMqttPassWord;
            });
            var udp = new UDPSLServer();
            var reply = new TaskCompletionSource<string>();
            // Listening starts before the login is sent; the first datagram stops the listener and
            // completes reply with its text.
            udp.StartAsync((remoteEndPoint, data, isSuccessful) =>
            {
                udp.Stop();
                reply.TrySetResult(data);
            });
            await udp.SendAsync(loginMessage, new IPEndPoint(IPAddress.Parse(device.IP), device.Port));
            // The reply's JSON is cut from its frame and matched to a command; any reply other
            // than LogInAck throws on the cast.
            var logInAck = (LogInAck)DiscoveryProtocolFactory.Match(DiscoveryProtocolFactory.GetJsonInReceiveMessage(await reply.Task));
            Assert.Equal("OK", logInAck.Body.Result);
            device.State = StateEnum.Online;
            // YourLevel must name an IdentificationEnum member, or Enum.Parse throws.
            device.Identification = (IdentificationEnum)System.Enum.Parse(typeof(IdentificationEnum), logInAck.Body.YourLevel);
            return device;
        }

        private static int FreePort()
        {
            // Port 0 lets the system pick a free loopback port, which is read and then released;
            // the same number serves the broker's TCP and a meter's UDP.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
