/*
 * Gives subclasses one call that invokes a named method, with arguments, on the current Android
 * Unity activity through JNI.
 */
using UnityEngine;

public class MonoBehaviourBase : MonoBehaviour
{
    protected void CSharpToJava(string p_method, params object[] p_objs)
    {
        using (AndroidJavaClass proxy = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject p_activity = proxy.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            p_activity.Call(p_method, p_objs);
        }
    }
}
