// Stand-in for the GameAnalytics SDK (an online analytics service): events are dropped, nothing is
// kept or sent.

namespace GameAnalyticsSDK
{
    public static class GA_Design
    {
        public static void NewEvent(string eventName) { }
    }

    public static class GA_Resource
    {
        /// <summary>Source: the player gains the resource; Sink: the player spends it.</summary>
        public enum GAResourceFlowType { GAResourceFlowTypeSource, GAResourceFlowTypeSink }

        public static void NewEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId) { }
    }
}

namespace GameAnalyticsSDK.Wrapper
{
    // The scripts import this namespace; nothing in it is called.
    public static class GA_Wrapper { }
}
