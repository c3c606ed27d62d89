// Stand-in for the AppsFlyer Unity plugin (global static class AppsFlyer): records each call.
using System.Collections.Generic;

public static class AppsFlyer
{
    /// <summary>Every call, in order, written as "method(arg, ...)".</summary>
    public static readonly List<string> Calls = new List<string>();

    public static void setAppsFlyerKey(string key)
    {
        Calls.Add("setAppsFlyerKey(" + key + ")");
    }

    public static void setAppID(string appId)
    {
        Calls.Add("setAppID(" + appId + ")");
    }

    public static void init(string devKey, string callbackObjectName)
    {
        Calls.Add("init(" + devKey + ", " + callbackObjectName + ")");
    }
}
