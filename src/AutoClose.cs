/*
 * Keeps its object active for 12 seconds from each fresh start. Once under 2 seconds remain, it
 * asks the Android activity to show a video, then deactivates itself at zero.
 */
using UnityEngine;

public class AutoClose : MonoBehaviour
{
    bool timeKey;
    bool videoWatch;
    // 默认:12
    float defaultTime = 12;
    AndroidJavaClass jc;
    AndroidJavaObject jo;

    void Start()
    {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    void Update()
    {
        // A false timeKey marks a fresh start, so the first Update after Start or after a hide
        // reloads 12 seconds.
        if (timeKey)
        {
            defaultTime -= Time.deltaTime;
        }
        else
        {
            timeKey = true;
            defaultTime = 12;
            videoWatch = false;
        }
        if (defaultTime <= 0)
        {
            timeKey = false;
            defaultTime = 0;
            gameObject.SetActive(false);
        }
        // videoWatch limits the video call to once per countdown.
        if (defaultTime < 2 && !videoWatch)
        {
            videoWatch = true;
            jo.Call("showVideo");
        }
    }
}
