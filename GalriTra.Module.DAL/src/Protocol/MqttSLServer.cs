using GalriTra.Module.DAL.Factory;
using MQTTnet.Protocol;
using MQTTnet.Server;
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Threading.Tasks;

namespace GalriTra.Module.DAL.Protocol
{
    /// <summary>
    /// The program's own MQTT broker on GlobalDataParameter.MqttServerIP and MqttServerPort. Only
    /// the users added here may connect: the SmartLink client and each meter logged in over UDP
    /// (user = its SN, password = the one sent in the login).
    /// </summary>
    public static class MqttSLServer
    {
        private static readonly ConcurrentDictionary<string, string> users = new ConcurrentDictionary<string, string>();
        private static MqttServer mqttServer;

        /// <summary>
        /// Adds the user, or gives an existing user the new password.
        /// </summary>
        public static void AddUser(string user, string password)
        {
            users[user] = password;
        }

        /// <summary>
        /// Starts the broker once; a second call while it runs does nothing.
        /// </summary>
        public static async Task StartMQTTServer()
        {
            if (mqttServer != null)
            {
                return;
            }
            var options = new MqttServerOptionsBuilder()
                .WithDefaultEndpoint()
                .WithDefaultEndpointBoundIPAddress(IPAddress.Parse(GlobalDataParameter.MqttServerIP))
                .WithDefaultEndpointBoundIPV6Address(IPAddress.None)
                .WithDefaultEndpointPort(GlobalDataParameter.MqttServerPort)
                .Build();
            var server = new MqttServerFactory().CreateMqttServer(options);
            server.ValidatingConnectionAsync += e =>
            {
                if (!users.TryGetValue(e.UserName ?? string.Empty, out string password) || password != e.Password)
                {
                    e.ReasonCode = MqttConnectReasonCode.BadUserNameOrPassword;
                }
                return Task.CompletedTask;
            };
            await server.StartAsync();
            mqttServer = server;
        }

        public static async Task Stop()
        {
            var server = mqttServer;
            mqttServer = null;
            if (server != null)
            {
                await server.StopAsync();
                server.Dispose();
            }
        }
    }
}
