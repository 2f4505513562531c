/*
 * Sends one string as a single UTF-8 event to Azure Event Hubs. It uses process-wide static
 * connection settings that must be set before LogEvents runs. Without internet access the call
 * returns without sending, and nothing is queued.
 */
using Azure.Messaging.EventHubs;
using Azure.Messaging.EventHubs.Producer;
using JsonEvents.CPREvents.DataModel;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using QCPRClassroom.Settings;
using Xamarin.Essentials;

namespace QCPRClassroom.Utils
{
    public class EventHubManager
    {
        private static EventCommonProperties eventCommonProperties;
        public static EventCommonProperties EventCommonProperties
        {
            get { return eventCommonProperties; }
            set { eventCommonProperties = value; }
        }
        public static string ConnectionString;
        public static string EventHubName;
        public static async Task LogEvents(string eventData) 
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                // A new producer client is created for each call and disposed in finally. An
                // invalid connection string throws here, outside the try, so that exception
                // reaches the caller.
                var producerClient = new EventHubProducerClient(ConnectionString, EventHubName);
                try
                {
                    using var eventBatch = await producerClient.CreateBatchAsync();
                    eventBatch.TryAdd(new EventData(Encoding.UTF8.GetBytes(eventData)));
                    await producerClient.SendAsync(eventBatch);
                }
                catch (Exception ex)
                {
                    // Send failures are reported to App Center and not rethrown.
                    Crashes.TrackError(ex);
                }
                finally
                {
                    await producerClient.DisposeAsync();
                }
            }
        }

    }
}
