// Stand-in for the Android device: the installed packages (setting UNITY_INSTALLED_PACKAGES, a
// comma-separated list), the URLs the game opened, and AndroidJavaClass/AndroidJavaObject answering
// the one chain the game calls: UnityPlayer.currentActivity, getPackageManager,
// getLaunchIntentForPackage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class AndroidDevice
    {
        public static readonly HashSet<string> InstalledPackages = new HashSet<string>(
            (Environment.GetEnvironmentVariable("UNITY_INSTALLED_PACKAGES") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));

        /// <summary>Every URL opened, the last one at the end.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        internal static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Console.WriteLine("[device] open URL " + url);
        }
    }

    public class AndroidJavaObject
    {
        protected readonly string m_sKind;
        public AndroidJavaObject(string kind) { m_sKind = kind; }

        /// <summary>
        /// Only the two calls in the chain are answered and any other throws NotSupportedException;
        /// the real AndroidJavaObject can call any Java method.
        /// </summary>
        public T Call<T>(string method, params object[] args)
        {
            object result = null;
            if (m_sKind == "activity" && method == "getPackageManager") result = new AndroidJavaObject("packageManager");
            else if (m_sKind == "packageManager" && method == "getLaunchIntentForPackage")
                result = AndroidDevice.InstalledPackages.Contains((string)args[0]) ? new AndroidJavaObject("intent:" + args[0]) : null;
            else throw new NotSupportedException("The device stand-in does not answer " + m_sKind + "." + method);
            return (T)result;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string field)
        {
            if (m_sKind == "com.unity3d.player.UnityPlayer" && field == "currentActivity") return (T)(object)new AndroidJavaObject("activity");
            throw new NotSupportedException("The device stand-in does not answer " + m_sKind + "." + field);
        }
    }
}
