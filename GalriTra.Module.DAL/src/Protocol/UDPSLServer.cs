using GalriTra.Module.DAL.Factory;
using GalriTra.Util.Common;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace GalriTra.Module.DAL.Protocol
{
    /// <summary>
    /// UDP endpoint of discovery and login on a port of the system's choosing; meters answer to
    /// the port a message came from. One listening loop runs at a time. A packet goes to the
    /// one-shot handler given to StartAsync when there is one, otherwise to the handlers of
    /// ListeningPacketArrived. Stop closes the socket; the next start opens a new one.
    /// </summary>
    public class UDPSLServer
    {
        private readonly object sync = new object();
        private UdpClient udpClient;
        private CancellationTokenSource cancel;
        private Action<IPEndPoint, string, bool> oneShot;
        private event Action<IPEndPoint, string, bool> PacketArrived;

        /// <summary>
        /// Listens until a packet arrives or GlobalDataParameter.UDPSeriveOuttimeSeconds
        /// milliseconds pass.
        /// </summary>
        public Task StartAsync()
        {
            return Listen(GlobalDataParameter.UDPSeriveOuttimeSeconds);
        }

        /// <summary>
        /// Hands the next packet to handler with true, or (null, null, false) on timeout.
        /// </summary>
        public Task StartAsync(Action<IPEndPoint, string, bool> handler)
        {
            oneShot = handler;
            return Listen(GlobalDataParameter.UDPSeriveOuttimeSeconds);
        }

        /// <summary>
        /// Listens until Stop.
        /// </summary>
        public Task StartAsyncNoOuttime()
        {
            return Listen(Timeout.Infinite);
        }

        /// <summary>
        /// Adds a handler for every packet that no one-shot handler takes.
        /// </summary>
        public void ListeningPacketArrived(Action<IPEndPoint, string, bool> handler)
        {
            PacketArrived += handler;
        }

        public async Task SendAsync(string message, IPEndPoint endPoint)
        {
            byte[] data = GlobalDataParameter.Encoding.GetBytes(message);
            await GetClient().SendAsync(data, data.Length, endPoint);
        }

        public void Stop()
        {
            lock (sync)
            {
                cancel?.Cancel();
                cancel = null;
                udpClient?.Dispose();
                udpClient = null;
            }
        }

        private UdpClient GetClient()
        {
            lock (sync)
            {
                if (udpClient == null)
                {
                    udpClient = new UdpClient(new IPEndPoint(IPAddress.Any, 0)) { EnableBroadcast = true };
                }
                return udpClient;
            }
        }

        private Task Listen(int outtimeMilliseconds)
        {
            UdpClient client;
            CancellationTokenSource running;
            lock (sync)
            {
                if (cancel != null)
                {
                    return Task.CompletedTask;
                }
                client = GetClient();
                running = cancel = new CancellationTokenSource();
            }
            return Task.Run(async () =>
            {
                while (!running.IsCancellationRequested)
                {
                    UdpReceiveResult result;
                    try
                    {
                        using (var wait = CancellationTokenSource.CreateLinkedTokenSource(running.Token))
                        {
                            wait.CancelAfter(outtimeMilliseconds);
                            result = await client.ReceiveAsync(wait.Token);
                        }
                    }
                    catch (OperationCanceledException) when (!running.IsCancellationRequested)
                    {
                        Stop();
                        Interlocked.Exchange(ref oneShot, null)?.Invoke(null, null, false);
                        return;
                    }
                    catch (SocketException) when (!running.IsCancellationRequested)
                    {
                        // An ICMP "port unreachable" for an earlier send surfaces here on Windows.
                        continue;
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    string data = GlobalDataParameter.Encoding.GetString(result.Buffer);
                    try
                    {
                        var handler = Interlocked.Exchange(ref oneShot, null);
                        if (handler != null)
                        {
                            handler(result.RemoteEndPoint, data, true);
                        }
                        else
                        {
                            PacketArrived?.Invoke(result.RemoteEndPoint, data, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.Error("UDP handler failed", ex);
                    }
                }
            });
        }
    }
}
