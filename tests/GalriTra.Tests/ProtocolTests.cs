/*
 * Pins the wire format of both protocol factories. An application frame is header lines for
 * channel, length, check value and an optional MAC, then a Data line, then the JSON as the last
 * line. Received frames are parsed back to their JSON, and the JSON to typed responses. Discovery
 * messages are built and matched the same way.
 */
using GC.DolphinProtocol.Application;
using GC.DolphinProtocol.Application.Command;
using GC.DolphinProtocol.Common;
using GC.DolphinProtocol.Discovery;
using GC.DolphinProtocol.Discovery.Command;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace GalriTra.Tests
{
    public class ProtocolTests
    {
        /// <summary>
        /// The JSON is the text after the last CRLF, so it must hold no CRLF itself.
        /// </summary>
        private static string DataOf(string frame) => frame.Split("\r\n").Last();

        [Fact]
        public void RequestIsFramedWithLengthAndCheckValue()
        {
            var frame = ApplicationProtocolFactory.GetMessage<HeartBeatRequest, HeartBeatRequest.Body>(b => b.Id = 7);
            var json = DataOf(frame);

            // Length counts the JSON's UTF-8 bytes, not its characters.
            Assert.StartsWith("Channel:Ethernet\r\nLength:" + Encoding.UTF8.GetByteCount(json) + "\r\n", frame);
            Assert.Contains("CheckValue:" + CheckAlgorithm.GetCheckValue(json) + "\r\nData:\r\n", frame);
            Assert.Contains("\"Request\":{\"cmd\":\"HeartBeat\",\"ID\":7}", json);
            // A fixed input and its result pin the check algorithm itself.
            Assert.Equal("374B", CheckAlgorithm.GetCheckValue("123456789"));
        }

        [Fact]
        public void MacLineIsTheHmacOfTheJson()
        {
            var frame = ApplicationProtocolFactory.GetMessageWithMac<HeartBeatRequest, HeartBeatRequest.Body>("KEY", b => b.Id = 1);
            var json = DataOf(frame);
            var mac = frame.Split("\r\n").Single(l => l.StartsWith("MAC:")).Substring(4);

            // The MAC is HMAC-SHA256 keyed with the UTF-8 bytes of "KEY" over the UTF-8 JSON,
            // written as uppercase hex.
            var expected = new HMACSHA256(Encoding.UTF8.GetBytes("KEY")).ComputeHash(Encoding.UTF8.GetBytes(json));
            Assert.Equal(System.Convert.ToHexString(expected), mac);
            // Adding the MAC line leaves unchanged the JSON that the receive side extracts.
            Assert.Equal(json, ApplicationProtocolFactory.GetJsonInReceiveMessage(frame));

            // A data line that names Length or CheckValue is data, not a header.
            var reply = "{\"Response\":{\"cmd\":\"ReadEvents\",\"Events\":[[\"Path Length, CheckValue\"]]}}";
            Assert.Equal(reply, ApplicationProtocolFactory.GetJsonInReceiveMessage($"Length:{Encoding.UTF8.GetByteCount(reply)}\r\nCheckValue:{CheckAlgorithm.GetCheckValue(reply)}\r\nData:\r\n{reply}"));
        }

        [Fact]
        public void ReceivedJsonIsDecodedIntoItsCommand()
        {
            var events = ApplicationProtocolFactory.FromJson(
                "{\"Response\":{\"cmd\":\"ReadEvents\",\"ID\":2,\"Result\":\"OK\",\"EventFields\":[\"Time\",\"Index\",\"Event\"],\"Events\":[[\"2026-01-01 00:00:00\",5,12]]}}");
            // Each Events row is read in the column order EventFields gives: Time, Index, Event.
            var evt = Assert.IsType<ReadEventsResponse>(events).EventList.Single();
            Assert.Equal((5, 12, "2026-01-01 00:00:00"), (evt.Index, evt.Event, evt.Time));

            var history = ApplicationProtocolFactory.FromJson(
                "{\"Response\":{\"cmd\":\"HistoricalData\",\"ID\":3,\"Result\":\"OK\",\"HistoricalData\":{\"Profile\":[\"Time\",\"Flow\"],\"Records\":[[\"t\",3]]}}}");
            // Each record becomes a JSON object keyed by the Profile names; whitespace is stripped
            // so the layout of that JSON doesn't matter.
            Assert.Equal("{\"Time\":\"t\",\"Flow\":3}", Assert.IsType<HistoricalDataResponse>(history).HistoricalList.Single().Replace(" ", "").Replace("\r\n", "").Replace("\n", ""));

            var wave = ApplicationProtocolFactory.FromJson(
                "{\"Response\":{\"cmd\":\"ReadWaveform\",\"ID\":4,\"Result\":\"OK\",\"Waveform\":{\"Data\":{\"WaveformATimeStart\":10,\"WaveformATimeStep\":0.5,\"WaveformAData\":[1,2,3,4,5],\"WaveformBTimeStart\":0,\"WaveformBTimeStep\":1,\"WaveformBData\":[9]}}}}");
            var waveform = Assert.IsType<ReadWaveformResponse>(wave);
            // A sample's time is start plus index times step, so the fifth A sample is at 10 + 4 ×
            // 0.5 = 12, with value 5.
            Assert.Equal((12.0, 5), (waveform.UpList[4].Time, waveform.UpList[4].Value));
            Assert.Single(waveform.DownList);

            // An unknown cmd yields null instead of an exception.
            Assert.Null(ApplicationProtocolFactory.FromJson("{\"Response\":{\"cmd\":\"NoSuchCommand\",\"ID\":1}}"));
        }

        [Fact]
        public void DiscoveryMessageIsBuiltAndMatched()
        {
            var frame = DiscoveryProtocolFactory.GetMessage<Discover, Discover.DiscoverInfo>(b => b.User = "SmartLink");
            var json = DiscoveryProtocolFactory.GetJsonInReceiveMessage(frame);

            var discover = Assert.IsType<Discover>(DiscoveryProtocolFactory.Match(json));
            Assert.Equal("SmartLink", discover.Body.User);
            // "SmartLinx" has the same byte count as "SmartLink", so Length still matches and only
            // the check value catches the changed data, giving an error text.
            Assert.Contains("Error", DiscoveryProtocolFactory.GetJsonInReceiveMessage(frame.Replace("SmartLink", "SmartLinx")));
            // A body field holding "Length" is not taken for a header.
            Assert.DoesNotContain("Error", DiscoveryProtocolFactory.GetJsonInReceiveMessage(DiscoveryProtocolFactory.GetMessage<Discover, Discover.DiscoverInfo>(b => b.User = "Length")));
        }
    }
}
