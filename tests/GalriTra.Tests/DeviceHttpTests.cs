using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.HTTPModel;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Xunit;
using static GalriTra.Module.DAL.Factory.DeviceHttpDataFactory;

namespace GalriTra.Tests
{
    /// <summary>
    /// The cloud calls of DeviceHttpDataFactory over HTTPS against the cloud API stand-in and its
    /// seeded manufacturer and devices.
    /// </summary>
    [Collection(nameof(CloudFixture))]
    public class DeviceHttpTests
    {
        private readonly CloudFixture fixture;

        public DeviceHttpTests(CloudFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// A seeded device, logged in as its cloud user the way the program does on opening it.
        /// </summary>
        private static DeviceInfoModel LoggedInDevice()
        {
            // A seeded serial number and its cloud password. A refused login leaves XAuthorization
            // null, as RefusedLoginsAreReportedAsFailures checks.
            var device = new DeviceInfoModel { SN = "01621030000001", CloudPassword = "Device#0001" };
            Assert.True(IniCloudConfiData(device));
            return device;
        }

        [Fact]
        public async Task ManufacturerLogsInWithTheCaptchaAndRenewsADevicePassword()
        {
            var captcha = (VerificationCode)CloudVerificationCode().ResultObject;
            Assert.StartsWith("data:image/png;base64,", captcha.codeImage);
            var login = CloudManufacturerLogin(CloudFixture.Manufacturer, CloudFixture.ManufacturerPassword, await fixture.CaptchaCodeAsync(captcha.codeKey), captcha.codeKey);
            Assert.True(login.ResultBool, login.Error);

            string sn = "01621030000002";
            // This runs straight after the manufacturer login in the same test, whose session it
            // relies on.
            var renewed = CloudGetDynamicPassword(sn);

            Assert.True(renewed.ResultBool, renewed.Error);
            Assert.Matches("^[0-9]{6}$", renewed.ResultString);
            // The seeded password no longer works; the renewed one, taken from Code, does.
            Assert.False(CloudUserLogin(sn + "@cloud.example", "Device#0002", sn).ResultBool);
            Assert.True(CloudUserLogin(sn + "@cloud.example", renewed.Code, sn).ResultBool);
        }

        [Fact]
        public async Task DeviceInitialiseRegistersTheDeviceAndItsUserOnce()
        {
            Assert.True((await fixture.LoginManufacturerAsync()).ResultBool);
            string sn = "01621030001001";

            var created = CloudDeviceInitialize(sn);
            var again = CloudDeviceInitialize(sn);

            var initial = (DeviceCloudInitialModel)created.ResultObject;
            Assert.Equal(sn, initial.mqttAccount);
            Assert.NotEmpty(initial.iv);
            Assert.True(CloudUserLogin(sn + "@cloud.example", initial.customerPassword, sn).ResultBool);
            Assert.Equal((false, "device is reg"), (again.ResultBool, again.Error));
        }

        [Fact]
        public async Task MinuteRecordsOfASpanOverAHundredStepsAllComeBack()
        {
            var device = LoggedInDevice();
            // Three hours at one-minute steps gives 180 records, more than a hundred, and all of
            // them must come back. The last argument here is 3 * 60 + 1 = 181.
            DateTime end = DateTime.Now, start = end.AddHours(-3);

            var result = await CloudGetData<LiveDataModel>(device, HTTPDataType.Record_Minute, start, end, 3 * 60 + 1);

            Assert.True(result.ResultBool, result.Error);
            var records = (List<LiveDataModel>)result.ResultObject;
            Assert.Equal(180, records.Count);
            Assert.Equal(TimeSpan.FromMinutes(1), records[1].Time - records[0].Time);
        }

        [Fact]
        public async Task EventsAreReadByTimeRange()
        {
            var device = LoggedInDevice();

            var result = await CloudGetData<CloudEventLogWithTime>(device, HTTPDataType.Event, DateTime.Now.AddHours(-2), DateTime.Now);

            var events = ((List<CloudEventLogWithTime>)result.ResultObject).Select(item => item.value).ToList();
            Assert.Equal((2, "Configuration changed"), (events.Single().EventInt, events.Single().Description));
        }

        /// <summary>
        /// The manufacturer page's cloud user commands (ManufacturerViewModel): a disabled device
        /// user cannot log in, an enabled one can again.
        /// </summary>
        [Fact]
        public async Task ADisabledDeviceUserCannotLogInUntilEnabledAgain()
        {
            Assert.True((await fixture.LoginManufacturerAsync()).ResultBool);
            var device = new DeviceInfoModel { SN = "01621030000001", CloudPassword = "Device#0001" };
            // The finally block re-enables the user even when an assertion fails, so later tests
            // that log this device in still can.
            try
            {
                Assert.True(CloudUserDisable(device.SN).ResultBool);
                Assert.False(IniCloudConfiData(device));
            }
            finally
            {
                Assert.True(CloudUserEnable(device.SN).ResultBool);
            }
            Assert.True(IniCloudConfiData(device));
        }

        [Fact]
        public async Task RefusedLoginsAreReportedAsFailures()
        {
            var captcha = (VerificationCode)CloudVerificationCode().ResultObject;
            // A wrong captcha code is refused with code 10100, while a right code with a wrong
            // password gets 10001.
            var wrongCode = CloudManufacturerLogin(CloudFixture.Manufacturer, CloudFixture.ManufacturerPassword, "wrong", captcha.codeKey);
            var wrongPassword = await fixture.LoginManufacturerAsync("wrong");
            var device = new DeviceInfoModel { SN = "01621030000001", CloudPassword = "wrong" };

            Assert.Equal((false, "10100"), (wrongCode.ResultBool, wrongCode.Code));
            Assert.Equal((false, "10001"), (wrongPassword.ResultBool, wrongPassword.Code));
            Assert.False(IniCloudConfiData(device));
            Assert.Null(device.XAuthorization);
        }

        /// <summary>
        /// A cloud that keeps answering "Connection reset by peer" (here for its first ten requests,
        /// then with another failure): the login and the record fetch each send a few retries and
        /// then report the reset as a failure.
        /// </summary>
        [Fact]
        public async Task ACallThatKeepsMeetingAConnectionResetGivesUpAfterAFewRetries()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var certificate = fixture.CertificatePath.EndsWith(".pfx")
                ? X509CertificateLoader.LoadPkcs12FromFile(fixture.CertificatePath, "")
                : X509Certificate2.CreateFromPemFile(fixture.CertificatePath, Environment.GetEnvironmentVariable("GALRITRA_CLOUD_KEY"));
            int requests = 0;
            _ = Task.Run(async () =>
            {
                while (true)
                {
                    using var client = await listener.AcceptTcpClientAsync();
                    using var tls = new SslStream(client.GetStream());
                    await tls.AuthenticateAsServerAsync(certificate);
                    var reader = new StreamReader(tls);
                    string line;
                    int length = 0;
                    bool expectContinue = false;
                    // Headers are read up to the blank line, keeping Content-Length and whether an
                    // Expect header came. With Expect, the client may hold the body back until a
                    // 100 Continue that this server never sends, so the body is read only without
                    // it.
                    while (!string.IsNullOrEmpty(line = await reader.ReadLineAsync()))
                    {
                        length = line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase) ? int.Parse(line.Substring(15)) : length;
                        expectContinue |= line.StartsWith("Expect:", StringComparison.OrdinalIgnoreCase);
                    }
                    if (length > 0 && !expectContinue)
                    {
                        await reader.ReadAsync(new char[length], 0, length);
                    }
                    // Requests 1 to 10 get the reset message and later ones get "busy". Every
                    // reply is HTTP 200 with Connection: close, so each request comes on a new
                    // connection.
                    string body = ++requests <= 10 ? "{\"code\":\"500\",\"message\":\"Connection reset by peer\"}" : "{\"code\":\"500\",\"message\":\"busy\"}";
                    await tls.WriteAsync(Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n{body}"));
                }
            });
            UpdateRestClient("localhost", ((IPEndPoint)listener.LocalEndpoint).Port);
            try
            {
                var login = CloudUserLogin("01621030000001@cloud.example", "Device#0001", "01621030000001");
                // The login gives up after 4 requests in all: the first try and three retries.
                Assert.Equal((false, 4), (login.ResultBool, requests));
                var records = await CloudGetData<LiveDataModel>(new DeviceInfoModel(), HTTPDataType.Record_Minute, DateTime.Now.AddHours(-1), DateTime.Now);
                // The record fetch also sends 4 requests, so the count reaches 8. That is still
                // within the first ten, so the error it reports is the reset message.
                Assert.Equal((false, "Connection reset by peer", 8), (records.ResultBool, records.Error, requests));
            }
            finally
            {
                UpdateRestClient("localhost", fixture.Port);
                listener.Stop();
            }
        }

        [Fact]
        public void IsCanConnectOnlyToAListeningCloud()
        {
            // A port that was free is opened and closed again, so nothing listens on it when
            // IsCanConnect tries it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            Assert.True(IsCanConnect("localhost", fixture.Port));
            Assert.False(IsCanConnect("localhost", closedPort));
        }
    }
}
