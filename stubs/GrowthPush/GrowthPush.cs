// Stand-in for the GrowthPush SDK (push notifications are not rebuilt): keeps the settings, tags and events it is given.
using System.Collections.Generic;

public class GrowthPush
{
    public enum Environment { Unknown, Development, Production }

    public static readonly Dictionary<string, string> Tags = new Dictionary<string, string>();
    public static readonly List<string> TrackedEvents = new List<string>();
    static int applicationId;
    static string credentialId, senderId;
    static Environment environment;
    static bool debug;

    public static void Initialize(int applicationId, string credentialId, Environment environment, bool debug, string senderId)
    {
        GrowthPush.applicationId = applicationId;
        GrowthPush.credentialId = credentialId;
        GrowthPush.environment = environment;
        GrowthPush.debug = debug;
        GrowthPush.senderId = senderId;
    }

    public static void TrackEvent(string name)
    {
        TrackedEvents.Add(name);
    }

    public static void SetTag(string name, string value)
    {
        Tags[name] = value;
    }

    public static void SetDeviceTags()
    {
        Tags["OS"] = System.Environment.OSVersion.ToString();
    }

    /// <summary>
    /// This stub leaves ClearBadge empty, while the SDK's ClearBadge resets the badge number on the
    /// app icon.
    /// </summary>
    public static void ClearBadge()
    {
    }
}
