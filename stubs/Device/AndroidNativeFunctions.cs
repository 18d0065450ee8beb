// Stand-in for the device plug-in: the current activity is the Android bridge stand-in, which reports each call;
// the app's package name and the installed apps are settings the host fills.
using System.Collections.Generic;
using UnityEngine;

public static class AndroidNativeFunctions
{
    public class AppInfo { public string packageName; }

    public static string PackageName;
    public static readonly HashSet<string> InstalledApps = new HashSet<string>();
    public static AndroidJavaObject currentActivity { get; } = new AndroidJavaClass("currentActivity");

    public static AppInfo GetAppInfo() => new AppInfo { packageName = PackageName };
    public static bool isInstalledApp(string packageName) => InstalledApps.Contains(packageName);
}
