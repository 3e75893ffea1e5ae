/*
 * Draws three stacked immediate-mode GUI buttons, each loading its named scene when clicked.
 */
using UnityEngine;

public class Entry : MonoBehaviour
{
    void OnGUI()
    {
        if (GUI.Button(new Rect(150f, 100f, 500, 100), "AnalyticsEntry")) Application.LoadLevel("AnalyticsEntry");
        if (GUI.Button(new Rect(150f, 300f, 500, 100), "Push")) Application.LoadLevel("PushDemo");
        if (GUI.Button(new Rect(150f, 500f, 500, 100), "Social")) Application.LoadLevel("SocialDemo");
    }
}
