// Stand-in for the GameAnalytics SDK (an online analytics service): events are kept in memory,
// nothing is sent.
using System.Collections.Generic;
using System.Globalization;

namespace GameAnalyticsSDK
{
    public static class GA_Design
    {
        public static void NewEvent(string eventName)
        {
            Wrapper.GA_Wrapper.DesignEvents.Add(eventName);
        }
    }

    public static class GA_Resource
    {
        /// <summary>Source: the player gains the resource; Sink: the player spends it.</summary>
        public enum GAResourceFlowType { GAResourceFlowTypeSource, GAResourceFlowTypeSink }

        public static void NewEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            string flow = flowType == GAResourceFlowType.GAResourceFlowTypeSink ? "Sink" : "Source";
            Wrapper.GA_Wrapper.ResourceEvents.Add(string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}:{4}", flow, currency, amount, itemType, itemId));
        }
    }
}

namespace GameAnalyticsSDK.Wrapper
{
    /// <summary>Where the SDK would hand events to the service: here they are kept, in order, for tests.</summary>
    public static class GA_Wrapper
    {
        /// <summary>Every design event id, as given to GA_Design.NewEvent.</summary>
        public static readonly List<string> DesignEvents = new List<string>();

        /// <summary>Every resource event, as "Sink|Source:currency:amount:itemType:itemId".</summary>
        public static readonly List<string> ResourceEvents = new List<string>();
    }
}
