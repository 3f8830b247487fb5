namespace GC.DolphinProtocol.Application.Command
{
    using System;
    using System.Collections.Generic;
    using GC.DolphinProtocol.Application.Entity;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// 读取事件请求
    /// </summary>
    public class ReadEventsRequest : ApplicationRequest<ReadEventsRequest.Body>
    {
        public ReadEventsRequest() : base()
        {
        }

        /// <summary>
        /// Class Body.
        /// </summary>
        public new class Body : ApplicationDictionary
        {
            /// <summary>
            /// 请求 Name
            /// </summary>
            public override string Name => "ReadEvents"; // 请求唯一遵循: 请求名与使用时保持一致

            /// <summary>
            /// Gets or sets the StartIndex
            /// </summary>
            public int StartIndex
            {
                get
                {
                    // An absent key reads as 0, so an unset start index and an explicit 0 look the
                    // same to callers.
                    if (this.ContainsKey(nameof(this.StartIndex)))
                    {
                        // The value is parsed through ToString, so it works whether it is stored
                        // as an int or comes back as a JToken; text that is not an integer throws
                        // FormatException.
                        return int.Parse(this[nameof(this.StartIndex)].ToString());
                    }

                    return 0;
                }

                set => this[nameof(this.StartIndex)] = value;
            }

            /// <summary>
            /// Gets or sets the ReadCount
            /// </summary>
            [JsonProperty(PropertyName = "Count")]
            public int ReadCount
            {
                get
                {
                    // On the wire the key is "Count", not the property name, so it is read and
                    // written by that literal.
                    if (this.ContainsKey("Count"))
                    {
                        return int.Parse(this["Count"].ToString());
                    }

                    return 0;
                }

                set => this["Count"] = value;
            }
        }
    }

    /// <summary>
    /// 读取事件响应
    /// </summary>
    public class ReadEventsResponse : ApplicationResponse<ReadEventsResponse.Body>
    {
        /// <summary>
        /// Gets or sets the EventInfo
        /// </summary>
        [JsonIgnore]
        public List<Body.EventInfo> EventList { get; set; }

        /// <summary>
        /// Turns the column-oriented reply into typed records: EventFields names the columns and
        /// each Events row holds values in that order.
        /// </summary>
        public override IApplication UnPack()
        {
            // The base unpack runs first so that Response is filled before it is read.
            base.UnPack();
            // A missing Events or EventFields key, an empty Events array, or a first row whose
            // first cell is the text "Null", means the device has no events. These cases give an
            // empty list, never null.
            if (this.Response.Events == null || this.Response.EventFields == null ||
                this.Response.Events.Count == 0 ||
                this.Response.Events[0][0].ToString() == "Null")
            {
                this.EventList = new List<Body.EventInfo>();
            }
            else
            {
                this.EventList = new List<Body.EventInfo>();
                foreach (var item in this.Response.Events)
                {
                    var eventInfo = new Body.EventInfo();
                    // Values are matched by their position in EventFields, so the rows may carry
                    // the columns in any order. For example, with fields ["Time","Index"] and row
                    // ["t",5], Index is 5.
                    for (int i = 0; i < this.Response.EventFields.Count; i++)
                    {
                        switch (this.Response.EventFields[i])
                        {
                            case "Index":
                                eventInfo.Index = Convert.ToInt32(item[i]);
                                break;

                            case "Time":
                                eventInfo.Time = (string)item[i];
                                break;

                            case "Event":
                                eventInfo.Event = Convert.ToInt32(item[i]);
                                break;

                            case "Description":
                                eventInfo.Description = (string)item[i];
                                break;

                            // Unknown columns are ignored, so extra fields from the device do not
                            // break unpacking.
                            default:
                                break;
                        }
                    }

                    // An event that lacks some columns is still added, with default values in
                    // those fields.
                    this.EventList.Add(eventInfo);
                }
            }

            return this;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadEventsResponse"/> class.
        /// </summary>
        public ReadEventsResponse() : base()
        {
        }

        /// <summary>
        /// Class Body.
        /// </summary>
        public new class Body : ResponseResultBody
        {
            public override string Name => "ReadEvents";

            /// <summary>
            /// Gets or sets the EventFieldList
            /// </summary>
            public List<string> EventFields
            {
                get
                {
                    // Returns null when the key is absent; UnPack then treats the reply as having
                    // no events.
                    if (this.ContainsKey(nameof(this.EventFields)))
                    {
                        return (this[nameof(this.EventFields)] as JArray)?.ToObject<List<string>>();
                    }

                    return null;
                }

                set => this[nameof(this.EventFields)] = value;
            }

            /// <summary>
            /// Gets or sets the EventList
            /// </summary>
            public List<List<object>> Events
            {
                get
                {
                    if (this.ContainsKey(nameof(this.Events)))
                    {
                        // Each row is a list of loosely typed cells because the column types vary
                        // by field.
                        return (this[nameof(this.Events)] as JArray)?.ToObject<List<List<object>>>();
                    }

                    return null;
                }

                set => this[nameof(this.Events)] = value;
            }

            /// <summary>
            /// 具体某一个记录
            /// </summary>
            public class EventInfo
            {
                /// <summary>
                /// Gets or sets the Index
                /// </summary>
                public int Index { get; set; }

                /// <summary>
                /// Gets or sets the Time
                /// </summary>
                public string Time { get; set; }

                /// <summary>
                /// Gets or sets the Event
                /// </summary>
                public int Event { get; set; }

                /// <summary>
                /// Gets or sets the Description
                /// </summary>
                public string Description { get; set; }
            }
        }
    }
}
