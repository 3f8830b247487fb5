using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.Protocol;
using GC.DolphinProtocol.Application;
using GC.DolphinProtocol.Application.Command;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using static GalriTra.Module.DAL.Factory.DeviceMqttDataFactory;

namespace GalriTra.Tests
{
    /// <summary>
    /// Talking to a meter (the DeviceSimulator stand-in) as the program does: UDP discovery, then
    /// the commands of DeviceMqttDataFactory over the program's own broker, all on loopback. The
    /// broker and client are process-wide and other classes restart them, so it runs in the
    /// collection of DataFactoryTests.
    /// </summary>
    [Collection(nameof(DataFactoryTests))]
    public class DeviceMqttTests : IClassFixture<MeterFixture>
    {
        private readonly MeterFixture fixture;

        public DeviceMqttTests(MeterFixture fixture)
        {
            this.fixture = fixture;
        }

        private DeviceInfoModel Device => fixture.Device;

        [Fact]
        public async Task HeartBeatIsAnsweredOnlyByAMeterOnTheBroker()
        {
            Assert.True(await HeartBeat(Device.SN));
            Assert.False(await HeartBeat("SIM9999"));
        }

        /// <summary>
        /// The liveness loop DeviceMqttDataFactory.Start runs: a tracked meter that answers its
        /// heartbeats stays, one that stays silent past ReceivDataOuttimeSeconds is dropped. The
        /// loop never ends, so it gets short times for this test only.
        /// </summary>
        [Fact]
        public async Task ASilentMeterIsDroppedWhileAnAnsweringOneStays()
        {
            var saved = (GlobalDataParameter.ReceivDataOuttimeSeconds, GlobalDataParameter.PollingDataOuttimeSeconds, GlobalDataParameter.AppConfig.HeartInterval);
            (GlobalDataParameter.ReceivDataOuttimeSeconds, GlobalDataParameter.PollingDataOuttimeSeconds, GlobalDataParameter.AppConfig.HeartInterval) = (4, 1, 1);
            try
            {
                RemoveAliveDevice(Device.SN);
                AddAliveDevice(Device.SN);
                AddAliveDevice("SIM9998");
                // Start runs the loop only on a client that is not connected.
                await DeviceMqttDataFactory.Stop();
                await DeviceMqttDataFactory.Start();

                for (int i = 0; i < 150 && LastReceiveTimeList.ContainsKey("SIM9998"); i++) await Task.Delay(100);
                Assert.False(LastReceiveTimeList.ContainsKey("SIM9998"));
                Assert.True(LastReceiveTimeList.ContainsKey(Device.SN));
            }
            finally
            {
                (GlobalDataParameter.ReceivDataOuttimeSeconds, GlobalDataParameter.PollingDataOuttimeSeconds, GlobalDataParameter.AppConfig.HeartInterval) = saved;
            }
        }

        /// <summary>
        /// Closing a meter's tab (DeviceTabViewModel) takes it off the tracked list and logs it
        /// out; a meter of its own, so the others stay logged in.
        /// </summary>
        [Fact]
        public async Task AClosedMeterIsLoggedOut()
        {
            var (_, device) = await fixture.StartMeterAsync("SIM0003", false);

            Assert.True(RemoveAliveDevice(device.SN));
            Assert.True(await Logout(device));
        }

        /// <summary>
        /// Opening a meter's tab (DeviceTabViewModel) reads its fixed data: versions dot-joined,
        /// the COM software version padded to 3, 3 and 2 digits.
        /// </summary>
        [Fact]
        public async Task FixedDataGivesTheVersionNumbers()
        {
            var device = await ReadAllFixedData(Device);

            Assert.Equal(("1.2.3", "00100203", "1.65"), (device.MCUSoftNum, device.COMSoftNum, device.APUHardNum));
        }

        [Fact]
        public async Task TheMeterIsZeroed()
        {
            Assert.True(await ZeroMeter(Device));
        }

        /// <summary>
        /// The test output page (TestOutputViewModel) forces a current and a frequency and puts the
        /// communication board into its RF test mode.
        /// </summary>
        [Fact]
        public async Task TestOutputsAreForced()
        {
            Assert.True((await ForceCurrent(Device, 0, 12)).ResultBool);
            Assert.True((await ForceFrequency(Device, 1000)).ResultBool);
            Assert.True(await COMBoardIntoTestMode(Device, "On"));
        }

        /// <summary>
        /// The initialization page (InitializationViewModel) resets only the totalizers of the
        /// types it asks for.
        /// </summary>
        [Fact]
        public async Task OnlyTheTotalizersAskedForAreReset()
        {
            var before = await ReadAllLiveData(Device);
            Assert.True(await ResetTotalizers(Device, new List<double> { 0, 0, 0, 0, 0, 0, 0, 0 }, new List<string> { "ResetTotalizers" }));
            var after = await ReadAllLiveData(Device);

            Assert.InRange(after.Totalizers[0], 0, 1);
            Assert.True(after.BaseTotalizers[0] > before.BaseTotalizers[0]);
        }

        [Fact]
        public async Task LiveDataIsReadAndMoves()
        {
            var first = await ReadAllLiveData(Device);
            var second = await ReadAllLiveData(Device);

            Assert.Equal(4, first.PathState.Length);
            Assert.Equal(4, first.Velocity.Length);
            Assert.True(second.Totalizers[0] > first.Totalizers[0]);
        }

        [Fact]
        public async Task SelectedWaveformPathsAreRecorded()
        {
            Assert.True(await SelectWaveform(Device, new List<int> { 2, 10 }));
            string frame = await ReadWaveformString(Device);

            // StringToWavefom turns this frame into points, which needs WPF; its parse is the same.
            var waveform = (ReadWaveformResponse)ApplicationProtocolFactory.FromJson(ApplicationProtocolFactory.GetJsonInReceiveMessage(frame));
            Assert.Equal((2, 10), (waveform.Response.Waveform.Data.WaveformAChannel, waveform.Response.Waveform.Data.WaveformBChannel));
            Assert.Equal((200, 200), (waveform.UpList.Count, waveform.DownList.Count));
            // The empty list that ends a recording or closes the page is sent too.
            Assert.True(await SelectWaveform(Device, new List<int>()));
        }

        [Fact]
        public async Task HistoricalDataIsReadByIndexAndByTime()
        {
            var records = (await HistoricalData(Device, 10, 3, "Minute", 2)).ToList();
            Assert.Equal(new float[] { 110, 112, 114 }, records.Select(r => r.Flow[0]));

            var all = await HistoricalDataByTime(Device, DateTime.Now.AddHours(-3), DateTime.Now, "Minute");
            Assert.Equal((120, 1, 120), (all.Datas.Count, all.CurrentStartIndex, all.CurrentStopIndex));
            var none = await HistoricalDataByTime(Device, DateTime.Now.AddHours(1), DateTime.Now.AddHours(2), "Minute");
            Assert.Equal((0, 0, 0), (none.Datas.Count, none.CurrentStartIndex, none.CurrentStopIndex));
        }

        [Fact]
        public async Task AlarmsAreReadAndAnAcknowledgedOneIsNoLongerActive()
        {
            var log = await ReadAlarmLogs(Device);
            Assert.Equal(new[] { 1, 2, 3 }, log.Select(a => a.Index));
            Assert.Equal((30105, DateTime.MaxValue), (log[1].Alarm, log[1].ClearTime));
            Assert.Equal(new[] { 2, 3 }, (await ReadAlarmLogsInfo(Device)).Select(a => a.Index));
            Assert.Equal(3, (await ReadAlarmLogsByTime(Device, DateTime.Now.AddHours(-3), DateTime.Now)).AlarmInfo.Count);

            Assert.True(await AckAlarm(Device, new List<int> { 2 }));
            Assert.Equal(new[] { 3 }, (await ReadAlarmLogsInfo(Device)).Select(a => a.Index));
            Assert.Equal((int)EAlarmAck.ManualClear, (await ReadAlarmLogs(Device))[1].Ack);
        }

        [Fact]
        public async Task EventsAreReadAndOneIsDeleted()
        {
            var events = await ReadEvents(Device);
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, events.Select(e => e.Index));

            Assert.True(await DelectEvent(Device, events[0]));
            Assert.Equal(new[] { 2, 3, 4, 5 }, (await ReadEvents(Device)).Select(e => e.Index));
            var byTime = await ReadEventsByTime(Device, DateTime.Now.AddHours(-3), DateTime.Now);
            Assert.Equal((4, 2, 5), (byTime.EventInfo.Count, byTime.CurrentStartIndex, byTime.CurrentStopIndex));
        }

        [Fact]
        public async Task AWriteTheMeterRefusesFails()
        {
            var admin = new UserModel { User = "Admin", PassWord = "ad-2", Identification = IdentificationEnum.Casual };
            Assert.False(await AddUser(Device, admin));
            Assert.Equal(new[] { ("Admin", IdentificationEnum.Administrator), ("Service", IdentificationEnum.Maintenance) }, (await UserList(Device)).Select(u => (u.User, u.Identification)));

            Assert.True(await ChangeUserPassword(Device, admin));
            Assert.False(await ChangeUserPassword(Device, new UserModel { User = "Nobody", PassWord = "x" }));
        }

        [Fact]
        public async Task AReadTheMeterRefusesGivesNull()
        {
            var wrongKey = new DeviceInfoModel { SN = Device.SN, Random = Device.Random, PassWord = "wrong" };

            Assert.Null(await ReadAllLiveData(wrongKey));
        }

        [Fact]
        public async Task SetTimeSetsTheMeterClock()
        {
            var time = new DateTime(2030, 1, 2, 3, 4, 5);
            try
            {
                Assert.True(await SetTime(Device, time));
                Assert.InRange((await ReadAllLiveData(Device)).Time, time, time.AddSeconds(10));
            }
            finally
            {
                await SetTime(Device, DateTime.Now);
            }
        }

        [Fact]
        public async Task ModbusAndAnalogCalibrationListsAreWrittenAndReadBack()
        {
            var modbus = await ReadModbusMasterDeviceConfigList(Device);
            Assert.Equal(32, modbus.Count);
            modbus[0].Description = "Pressure";
            modbus[0].DataType = DataTypeEnum.DobuleABCDEFGH;
            modbus[0].IsEnable = false;
            modbus[0].DefaultValue = 1.5f;
            Assert.True(await ChangeModbusMasterDeviceConfigList(Device, modbus));
            var row = (await ReadModbusMasterDeviceConfigList(Device))[0];
            Assert.Equal(("Pressure", DataTypeEnum.DobuleABCDEFGH, false, 1.5f, FunctionCodeEnum.ReadHoldingRegister), (row.Description, row.DataType, row.IsEnable, row.DefaultValue, row.FunctionCode));

            var calibration = await ReadAnalogInputResultScalingCalList(Device);
            calibration.InputScalingCalMeas[0] = 4.1f;
            calibration.InputScalingCalAccur[0] = 3.9f;
            Assert.True(await ChangeAnalogInputResultScalingCalList(Device, calibration));
            var back = await ReadAnalogInputResultScalingCalList(Device);
            Assert.Equal(calibration.InputScalingCalMeas, back.InputScalingCalMeas);
            Assert.Equal(calibration.InputScalingCalAccur, back.InputScalingCalAccur);
        }

        [Fact]
        public async Task ReplyWithAWrongCheckValueIsReportedAsAnError()
        {
            var (_, device) = await fixture.StartMeterAsync("SIM0002", true);

            Assert.Null(await ReadAllLiveData(device));
            var selfCheck = await DeviceSelfCheck(device, DeviceSelfTestEnum.MCU);
            Assert.False(selfCheck.ResultBool);
            Assert.Contains("CheckValue JsonError", selfCheck.Error);
            var force = await ForceCurrent(device, 1, 12);
            Assert.False(force.ResultBool);
            Assert.Contains("CheckValue JsonError", force.Error);
        }
    }

    /// <summary>
    /// The SmartLink client across a restart of the program's broker. The restart drops the meters
    /// on the broker, so it runs in the collection of DataFactoryTests, apart from DeviceMqttTests.
    /// </summary>
    [Collection(nameof(DataFactoryTests))]
    public class MqttReconnectTests : IClassFixture<MeterFixture>
    {
        [Fact]
        public async Task ClientIsConnectedAgainAfterTheBrokerRestarts()
        {
            await MqttSLServer.Stop();
            for (int i = 0; i < 50 && mqttSLClient.IsConnected; i++) await Task.Delay(100);
            Assert.False(mqttSLClient.IsConnected);

            await MqttSLServer.StartMQTTServer();
            for (int i = 0; i < 50 && !mqttSLClient.IsConnected; i++) await Task.Delay(100);
            Assert.True(mqttSLClient.IsConnected);
        }
    }
}
