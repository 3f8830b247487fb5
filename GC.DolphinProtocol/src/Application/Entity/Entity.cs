/*
 * Message bodies are string-keyed dictionaries. Their entries are what goes into JSON, since
 * Json.NET writes a Dictionary as its key/value pairs, and the typed properties only read and
 * write named entries. ApplicationDictionary gives every body its "cmd" and "ID" entries, and
 * ResponseResultBody adds "Result" and "ErrorCode".
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;

namespace GC.DolphinProtocol.Application.Entity
{
    public class ApplicationDictionary : Dictionary<string, object>
    {
        /// <summary>
        /// Command word of the concrete body; subclasses override it with a constant.
        /// </summary>
        [JsonIgnore]
        public virtual string Name { get; }
        public string Cmd { get { {
                    if (this.ContainsKey("cmd"))
                    {
                        return this["cmd"].ToString();
                    }
                    else
                        return "";
                } }
                    set { this["cmd"] = value; } }
        /// <summary>
        /// Parses the text form of "ID": a missing key gives 0, and non-numeric text throws
        /// FormatException.
        /// </summary>
        public int Id { get {
                if (this.ContainsKey("ID"))
                {
                    return Int32.Parse(this["ID"].ToString());
                }
                else
                    return 0;
            } set { this["ID"] = value; } }

        /// <summary>
        /// Name is a virtual call here; overrides that return a constant already work before the
        /// subclass constructor runs.
        /// </summary>
        public ApplicationDictionary()
        {
            Cmd = Name;
        }
    }
    public class ResponseResultBody : ApplicationDictionary
    {
        public override string Name => string.Empty;
        /// <summary>
        /// There is no ContainsKey check, so a missing Result entry makes the indexer throw
        /// KeyNotFoundException.
        /// </summary>
        public string Result { get { return this["Result"]?.ToString(); } set { this["Result"] = value; } }
        public int ErrorCode
        {
            get
            {
                if (this.ContainsKey("ErrorCode"))
                {
                    return Int32.Parse(this["ErrorCode"].ToString());
                }
                else
                    return 0;
            }
            set { this["ErrorCode"] = value; }
        }
    }
}
