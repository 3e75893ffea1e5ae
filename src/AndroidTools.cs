/*
 * Forwards splash and vibration requests to the current Android activity by calling a Java method
 * of the same name on it.
 */
using UnityEngine;

/// <summary>
/// Splash and vibration calls on the current Android activity.
/// </summary>
public class AndroidTools
{
    public void ShowSplash(string name)
    {
        CSharpToJava("ShowSplash", name);
    }

    public void HideSplash()
    {
        CSharpToJava("HideSplash");
    }

    public void Shake(long milliseconds)
    {
        CSharpToJava("Shake", milliseconds);
    }

    private void CSharpToJava(string p_method, params object[] p_objs)
    {
        // The UnityPlayer class and its currentActivity handle are fetched anew for every call and
        // disposed when it returns.
        using (AndroidJavaClass proxy = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject p_activity = proxy.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            p_activity.Call(p_method, p_objs);
        }
    }
}
