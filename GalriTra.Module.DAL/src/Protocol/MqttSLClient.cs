using GalriTra.Module.DAL.Factory;
using GalriTra.Util.Common;
using MQTTnet;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace GalriTra.Module.DAL.Protocol
{
    /// <summary>
    /// MQTT client. The parameterless one is the SmartLink client on the program's own broker: it
    /// listens on GlobalDataParameter.SmartLinkMqttPublic and keeps each reply frame whole in
    /// ReceivedMessages under the reply's ID until a command takes it. The other constructor gives
    /// a publish-only client over TLS trusting the given certificate (the cloud push).
    /// </summary>
    public class MqttSLClient
    {
        private readonly string password;
        private readonly X509Certificate certificate;
        private readonly string topic;
        private IMqttClient mqttClient;

        public MqttSLClient() : this(GlobalDataParameter.MqttServerIP, GlobalDataParameter.MqttServerPort,
            GlobalDataParameter.SmartLinkMqttUser, GlobalDataParameter.SmartLinkMqttPassword, null)
        {
            topic = GlobalDataParameter.SmartLinkMqttPublic;
        }

        public MqttSLClient(string host, int port, string user, string pwd, X509Certificate certificate)
        {
            ServerUrl = host;
            Port = port;
            Sn = user;
            password = pwd;
            this.certificate = certificate;
        }

        public string ServerUrl { get; set; }
        public int Port { get; set; }
        /// <summary>
        /// The user this client connects as.
        /// </summary>
        public string Sn { get; }
        public bool IsConnected => mqttClient?.IsConnected == true;
        public ConcurrentDictionary<int, string> ReceivedMessages { get; } = new ConcurrentDictionary<int, string>();

        /// <summary>
        /// Connects and subscribes. A failure is logged and leaves IsConnected false. After a drop
        /// (broker restarted, network blip) it connects again every second until Stop().
        /// </summary>
        public async Task Start()
        {
            if (IsConnected)
            {
                return;
            }
            var client = new MqttClientFactory().CreateMqttClient();
            client.ApplicationMessageReceivedAsync += e =>
            {
                Receive(e.ApplicationMessage.ConvertPayloadToString());
                return Task.CompletedTask;
            };
            client.DisconnectedAsync += async e =>
            {
                // Failed attempts raise this event too, without ClientWasConnected: one loop per drop.
                while (e.ClientWasConnected && mqttClient == client && !client.IsConnected)
                {
                    await Task.Delay(TimeSpan.FromSeconds(1));
                    try
                    {
                        await client.ConnectAsync(client.Options);
                        if (topic != null)
                        {
                            await client.SubscribeAsync(topic);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.Error($"MQTT reconnect {ServerUrl}:{Port} failed", ex);
                    }
                }
            };
            var builder = new MqttClientOptionsBuilder()
                .WithTcpServer(ServerUrl, Port)
                .WithCredentials(Sn, password)
                .WithClientId($"{Sn}-{Guid.NewGuid():N}")
                .WithTimeout(TimeSpan.FromMilliseconds(GlobalDataParameter.MQTTSeriveOuttimeSeconds));
            if (certificate != null)
            {
                builder = builder.WithTlsOptions(o => o.UseTls().WithCertificateValidationHandler(e => IsTrusted(e.Certificate, e.SslPolicyErrors)));
            }
            try
            {
                await client.ConnectAsync(builder.Build());
                if (topic != null)
                {
                    await client.SubscribeAsync(topic);
                }
                mqttClient = client;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error($"MQTT connect {ServerUrl}:{Port} failed", ex);
                client.Dispose();
            }
        }

        public async Task Stop()
        {
            var client = mqttClient;
            mqttClient = null;
            if (client != null)
            {
                if (client.IsConnected)
                {
                    await client.DisconnectAsync();
                }
                client.Dispose();
            }
        }

        /// <summary>
        /// Publishes and waits until the message is handed to the broker; the wait runs off the
        /// caller's synchronisation context, so a UI thread may call it.
        /// </summary>
        public void Publish(string topic, string payload)
        {
            Task.Run(() => PublishAsync(topic, payload)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// A message published while disconnected is logged and dropped.
        /// </summary>
        public async Task PublishAsync(string topic, string payload)
        {
            var client = mqttClient;
            if (client?.IsConnected != true)
            {
                Logger.Instance.Error($"MQTT publish to {topic} while disconnected");
                return;
            }
            await client.PublishStringAsync(topic, payload);
        }

        /// <summary>
        /// Keeps a frame under the ID of its Response body; a frame without one is logged.
        /// </summary>
        private void Receive(string frame)
        {
            try
            {
                var json = frame.Split(new string[] { "\r\n" }, StringSplitOptions.None).Last();
                var id = JObject.Parse(json)["Response"]?["ID"];
                if (id != null)
                {
                    ReceivedMessages[(int)id] = frame;
                    return;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error("MQTT received an unreadable frame: " + frame, ex);
                return;
            }
            Logger.Instance.Error("MQTT received a frame without a reply ID: " + frame);
        }

        /// <summary>
        /// Accepts the broker's certificate when it is valid, or when its chain ends at the
        /// certificate this client was given.
        /// </summary>
        private bool IsTrusted(X509Certificate serverCertificate, SslPolicyErrors errors)
        {
            if (errors == SslPolicyErrors.None)
            {
                return true;
            }
            if (serverCertificate == null || (errors & ~SslPolicyErrors.RemoteCertificateChainErrors) != 0)
            {
                return false;
            }
            using (var chain = new X509Chain())
            {
                chain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                chain.ChainPolicy.CustomTrustStore.Add(new X509Certificate2(certificate));
                return chain.Build(new X509Certificate2(serverCertificate));
            }
        }
    }
}
