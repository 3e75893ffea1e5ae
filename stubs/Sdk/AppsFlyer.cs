// Stand-in for the AppsFlyer SDK: each called member is recorded in a list and printed.
using System;
using System.Collections.Generic;

public static class AppsFlyer
{
    public static readonly List<string> calls = new List<string>();

    static void Record(string call)
    {
        calls.Add(call);
        Console.WriteLine("[AppsFlyer] " + call);
    }

    public static void setAppsFlyerKey(string key)
    {
        Record("setAppsFlyerKey " + key);
    }

    public static void setAppID(string appId)
    {
        Record("setAppID " + appId);
    }

    public static void init(string key)
    {
        Record("init " + key);
    }
}
