using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.PublicParameter;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xunit;

namespace GalriTra.Tests
{
    /// <summary>
    /// The cloud API stand-in on a free loopback port, with its MQTT broker on another, serving the
    /// certificate GALRITRA_CLOUD_CERT names (else the one .ci/run makes, made and trusted here with
    /// make-cert.sh when missing), and the program's cloud client pointed at it.
    /// </summary>
    public class CloudFixture : IAsyncLifetime
    {
        public const string Manufacturer = "maker";
        public const string ManufacturerPassword = "Maker#2024";

        /// <summary>
        /// The captcha codes the stand-in printed, by key.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> captchas = new ConcurrentDictionary<string, string>();

        private Process server;

        public int Port { get; private set; }

        /// <summary>
        /// The certificate file the stand-in serves.
        /// </summary>
        public string CertificatePath { get; private set; }

        /// <summary>
        /// The port of the stand-in's MQTT broker (TLS) on localhost.
        /// </summary>
        public int MqttPort { get; private set; }

        public async Task InitializeAsync()
        {
            string dll = typeof(CloudFixture).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "CloudServer").Value;
            string certificate = Environment.GetEnvironmentVariable("GALRITRA_CLOUD_CERT");
            if (string.IsNullOrEmpty(certificate))
            {
                certificate = await MakeCertificateAsync();
            }
            CertificatePath = certificate;
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            MqttPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            server = Process.Start(new ProcessStartInfo("dotnet")
            {
                ArgumentList = { dll, "--port", "0", "--mqtt-port", MqttPort.ToString(), "--cert", certificate },
                RedirectStandardOutput = true,
                UseShellExecute = false,
            });
            string listening = await server.StandardOutput.ReadLineAsync();
            Assert.StartsWith("listening on ", listening);
            Port = new Uri(listening.Substring("listening on ".Length)).Port;
            _ = Task.Run(async () =>
            {
                string line;
                while ((line = await server.StandardOutput.ReadLineAsync()) != null)
                {
                    string[] parts = line.Split(' ');
                    if (parts.Length == 3 && parts[0] == "captcha")
                    {
                        captchas[parts[1]] = parts[2];
                    }
                }
            });
            DeviceHttpDataFactory.UpdateRestClient("localhost", Port);
        }

        public Task DisposeAsync()
        {
            server.Kill();
            server.Dispose();
            return Task.CompletedTask;
        }

        /// <summary>
        /// The code of a captcha the stand-in has handed out, as a person reads it off the image.
        /// </summary>
        public async Task<string> CaptchaCodeAsync(string codeKey)
        {
            for (int i = 0; i < 50 && !captchas.ContainsKey(codeKey); i++)
            {
                await Task.Delay(100);
            }
            return captchas[codeKey];
        }

        /// <summary>
        /// Fetches a captcha and logs the manufacturer in with it, as the manufacturer login window
        /// does.
        /// </summary>
        public async Task<ResultParameter> LoginManufacturerAsync(string password = ManufacturerPassword)
        {
            var captcha = (VerificationCode)DeviceHttpDataFactory.CloudVerificationCode().ResultObject;
            return DeviceHttpDataFactory.CloudManufacturerLogin(Manufacturer, password, await CaptchaCodeAsync(captcha.codeKey), captcha.codeKey);
        }

        private static async Task<string> MakeCertificateAsync([CallerFilePath] string sourcePath = "")
        {
            string script = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(sourcePath), "..", "..", "stubs", "CloudServer", "make-cert.sh"));
            string folder = Path.Combine(Path.GetTempPath(), "galritra-cloud-cert");
            if (File.Exists(Path.Combine(folder, "localhost.pfx")))
            {
                return Path.Combine(folder, "localhost.pfx");
            }
            var bash = Process.Start(new ProcessStartInfo("bash")
            {
                ArgumentList = { "-c", "source \"$0\" \"$1\" >&2 && echo \"$GALRITRA_CLOUD_CERT\"", script, folder },
                RedirectStandardOutput = true,
                UseShellExecute = false,
            });
            string certificate = (await bash.StandardOutput.ReadToEndAsync()).Trim();
            await bash.WaitForExitAsync();
            Assert.Equal(0, bash.ExitCode);
            return certificate;
        }
    }

    /// <summary>
    /// The cloud client is process-wide: the classes that use the stand-in share one and run alone.
    /// </summary>
    [CollectionDefinition(nameof(CloudFixture), DisableParallelization = true)]
    public class CloudCollection : ICollectionFixture<CloudFixture>
    {
    }
}
