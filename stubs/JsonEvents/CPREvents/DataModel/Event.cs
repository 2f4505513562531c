// Stand-in for JsonEvents.CPREvents.DataModel: an event with its common properties and data, serialised to JSON.
using System;
using JsonEvents.CPREvents.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace JsonEvents.CPREvents.DataModel
{
    /// <summary>
    /// One event: what kind, when, from which app run, and its data.
    /// </summary>
    public class Event
    {
        /// <summary>
        /// Creates an event of the kind, stamped with the current UTC time.
        /// </summary>
        public Event(EventCommonProperties commonProperties, EventType eventType)
        {
            CommonProperties = commonProperties;
            EventType = eventType;
            Timestamp = DateTime.UtcNow;
        }

        /// <summary>Kind of event.</summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public EventType EventType { get; }

        /// <summary>When the event was made (UTC).</summary>
        public DateTime Timestamp { get; }

        /// <summary>Properties shared by all events of the app run.</summary>
        public EventCommonProperties CommonProperties { get; }

        /// <summary>The event's data, filled by the caller.</summary>
        public EventContent Data { get; } = new EventContent();

        /// <summary>
        /// The event as JSON.
        /// </summary>
        public string ToJson() => Serialize.ToJson(this);
    }

    /// <summary>
    /// Properties shared by all events of one app run.
    /// </summary>
    public class EventCommonProperties
    {
        /// <summary>Version of the event format.</summary>
        public string EventDataSchema { get; set; }

        /// <summary>Identifies the app installation.</summary>
        public string ApplicationSerialNumber { get; set; }

        /// <summary>Identifies the app run.</summary>
        public string ApplicationSessionId { get; set; }
    }

    /// <summary>
    /// The data of an event; one member per kind of data.
    /// </summary>
    public class EventContent
    {
        /// <summary>Data of a user interaction.</summary>
        public UserInteractionData UserInteractionData { get; set; }
    }

    /// <summary>
    /// What the user did, and where.
    /// </summary>
    public class UserInteractionData
    {
        /// <summary>The page.</summary>
        public string PageContext { get; set; }

        /// <summary>The element on the page.</summary>
        public string PageElementName { get; set; }

        /// <summary>What the interaction did.</summary>
        public TransitionData TransitionData { get; set; }
    }

    /// <summary>
    /// The kind and value of an interaction.
    /// </summary>
    public class TransitionData
    {
        /// <summary>Kind of interaction.</summary>
        public string InteractionType { get; set; }

        /// <summary>Its value.</summary>
        public string Value { get; set; }
    }

    /// <summary>
    /// Turns events into JSON.
    /// </summary>
    public static class Serialize
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            DateFormatHandling = DateFormatHandling.IsoDateFormat,
            DateTimeZoneHandling = DateTimeZoneHandling.Utc
        };

        /// <summary>
        /// The event as JSON; members that are null are left out.
        /// </summary>
        public static string ToJson(Event dataModelEvent) => JsonConvert.SerializeObject(dataModelEvent, Settings);
    }
}
