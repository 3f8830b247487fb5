/*
 * Runs an endless background loop over the devices in LastReceiveTimeList, passing any device
 * whose last receive time is too old to RemoveAliveDevice. When mqttSLClient is disconnected, each
 * pass restarts it; when connected, each pass sends a heartbeat to every listed device instead.
 * The list and the client are shared with the rest of the partial class.
 */
using GC.DolphinProtocol.Application;
using GC.DolphinProtocol.Application.Command;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Resource;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Data.SQLite;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using GalriTra.Util;
using GalriTra.Util.Common;
using GalriTra.Module.DAL.Factory;
using GalriTra.Util.Security;
using System.Numerics;

namespace GalriTra.Module.DAL.Factory
{
    /// <summary>
    /// 线圈mqtt数据工厂类
    /// </summary>
    public partial class DeviceMqttDataFactory
    {
      
        /// <summary>
        /// Never returns; each failed pass is logged and the loop simply continues.
        /// </summary>
        private async Task KeepAlive()
        {
            while (true)
            {             
                try
                {
                    foreach (var item in LastReceiveTimeList)
                    {                          
                        DateTime dateTime = item.Value;
                        DateTime now = DateTime.Now;
                        TimeSpan timeSpan = dateTime.Subtract(now);
                        // Duration makes the gap absolute, so a receive time in the future also
                        // counts. Example: received 10:00:00, now 10:00:40, gap 40 s, which
                        // exceeds a 30-second limit.
                        timeSpan = timeSpan.Duration();
                        if (timeSpan.TotalSeconds > GlobalDataParameter.ReceivDataOuttimeSeconds)
                        {
                            RemoveAliveDevice(item.Key);
                        }
                    }
                    // Reconnect attempts repeat every second, while heartbeat rounds repeat every
                    // five seconds.
                    if (!mqttSLClient.IsConnected)
                    {
                        await mqttSLClient.Start();
                        await Task.Delay(TimeSpan.FromSeconds(1));
                    }
                    else
                    {
                        foreach (var item in LastReceiveTimeList)
                        {
                            // Heartbeats go out one at a time, each awaited before the next.
                            await HeartBeat(item.Key);
                        }
                        await Task.Delay(TimeSpan.FromSeconds(5));
                    }
                }
                catch (AggregateException ex)
                {
                    // Each inner exception is logged separately.
                    foreach (var item in ex.InnerExceptions)
                    {
                        Common.Logger.Instance.Error("KeepAlive--HeartBeat>>Error", item);
                    }
                }
                catch (Exception ex)
                {
                    Common.Logger.Instance.Error("KeepAlive--HeartBeat>>Error", ex);
                }
            }
        }
    }
}
