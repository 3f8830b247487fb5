// Meter stand-in: the entry of the console program that plays one flow meter for GalriTra.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace DeviceSimulator
{
    /// <summary>
    /// Usage: DeviceSimulator --port N [--sn SN] [--password PW] [--corrupt-check]. Answers UDP
    /// Discover and LogIn on 127.0.0.1:N; after a login it connects to the broker named in the
    /// LogIn and answers commands there. --corrupt-check spoils the check value of every MQTT reply.
    /// The program ends when its standard input closes.
    /// </summary>
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            int port = 0;
            string sn = "SIM0001", password = "123456";
            bool corruptCheck = false;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[++i]); break;
                    case "--sn": sn = args[++i]; break;
                    case "--password": password = args[++i]; break;
                    case "--corrupt-check": corruptCheck = true; break;
                }
            }
            if (port <= 0)
            {
                Console.Error.WriteLine("usage: DeviceSimulator --port N [--sn SN] [--password PW] [--corrupt-check]");
                return 2;
            }
            var meter = new Meter(sn, password, corruptCheck);
            using (var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port)))
            {
                Console.WriteLine($"Meter {sn} listening on 127.0.0.1:{port}");
                _ = Task.Run(() =>
                {
                    Console.In.ReadToEnd();
                    Environment.Exit(0);
                });
                while (true)
                {
                    var packet = await udp.ReceiveAsync();
                    string reply = meter.Discovery(System.Text.Encoding.UTF8.GetString(packet.Buffer));
                    if (reply != null)
                    {
                        byte[] data = System.Text.Encoding.UTF8.GetBytes(reply);
                        await udp.SendAsync(data, data.Length, packet.RemoteEndPoint);
                    }
                }
            }
        }
    }
}
