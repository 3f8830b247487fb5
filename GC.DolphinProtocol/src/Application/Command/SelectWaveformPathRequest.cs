/*
 * Request body for SelectWaveformPath holding two path numbers, one per recording channel, stored
 * as integers in the body dictionary.
 */
using GC.DolphinProtocol.Application.Entity;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// Chooses the two paths whose waveforms the meter records: channel A and channel B.
    /// </summary>
    public class SelectWaveformPathRequest : ApplicationMacRequest<SelectWaveformPathRequest.Body>
    {
        public class Body : ApplicationDictionary
        {
            public override string Name => "SelectWaveformPath";

            public int ARecordWaveformPath
            {
                get
                {
                    // An unset path reads as 0. A stored value is parsed from its text, so a
                    // non-integer throws FormatException.
                    if (this.ContainsKey("ARecordWaveformPath"))
                    {
                        return Int32.Parse(this["ARecordWaveformPath"].ToString());
                    }
                    else
                        return 0;
                }
                set => this["ARecordWaveformPath"] = value;
            }

            public int BRecordWaveformPath
            {
                get
                {
                    // Same rule as ARecordWaveformPath. The two properties are independent, so
                    // nothing here stops both from naming the same path.
                    if (this.ContainsKey("BRecordWaveformPath"))
                    {
                        return Int32.Parse(this["BRecordWaveformPath"].ToString());
                    }
                    else
                        return 0;
                }
                set => this["BRecordWaveformPath"] = value;
            }
        }
    }
}
