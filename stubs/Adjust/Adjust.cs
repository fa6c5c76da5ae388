// Stand-in for the Adjust SDK (com.adjust.sdk; the attribution service is not reached): keeps the config it is started with and the events it is given.
using System;
using System.Collections.Generic;

namespace com.adjust.sdk
{
    public enum AdjustEnvironment { Sandbox, Production }

    public enum AdjustLogLevel { Verbose = 1, Debug, Info, Warn, Error, Assert, Suppress }

    public class AdjustConfig
    {
        internal readonly string appToken;
        internal readonly AdjustEnvironment environment;
        internal bool startAutomatically = true;
        internal AdjustLogLevel logLevel = AdjustLogLevel.Info;
        internal Action<AdjustAttribution> attributionChangedDelegate;
        internal string sceneName;

        public AdjustConfig(string appToken, AdjustEnvironment environment)
        {
            this.appToken = appToken;
            this.environment = environment;
        }

        public void setStartAutomatically(bool startAutomatically) { this.startAutomatically = startAutomatically; }

        public void setLogLevel(AdjustLogLevel logLevel) { this.logLevel = logLevel; }

        public void setAttributionChangedDelegate(Action<AdjustAttribution> attributionChangedDelegate, string sceneName = "Adjust")
        {
            this.attributionChangedDelegate = attributionChangedDelegate;
            this.sceneName = sceneName;
        }
    }

    public class AdjustEvent
    {
        public readonly string eventToken;
        public double? revenue;
        public string currency;

        public AdjustEvent(string eventToken) { this.eventToken = eventToken; }

        public void setRevenue(double amount, string currency)
        {
            revenue = amount;
            this.currency = currency;
        }
    }

    public class AdjustAttribution
    {
        public string trackerToken { get; set; }
        public string trackerName { get; set; }
        public string network { get; set; }
        public string campaign { get; set; }
        public string adgroup { get; set; }
        public string creative { get; set; }
    }

    public class Adjust
    {
        public static AdjustConfig Config { get; private set; }
        public static readonly List<AdjustEvent> TrackedEvents = new List<AdjustEvent>();

        /// <summary>
        /// Only stores the config, unlike the Adjust SDK, whose start brings up its native SDK and
        /// reports sessions to Adjust; the attribution delegate is never called here.
        /// </summary>
        public static void start(AdjustConfig adjustConfig) { Config = adjustConfig; }

        /// <summary>
        /// Only appends the event to TrackedEvents, unlike the Adjust SDK, which sends it to
        /// Adjust.
        /// </summary>
        public static void trackEvent(AdjustEvent adjustEvent) { TrackedEvents.Add(adjustEvent); }
    }
}
