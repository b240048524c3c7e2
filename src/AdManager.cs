/*
 * Draws six IMGUI test buttons, and each one calls a same-named, no-argument Java method on the
 * Android activity. Start fetches the activity once into jo, so the buttons depend on Start having
 * run and on those method names existing there. Update quits the app on Escape or the Android back
 * key.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdManager : MonoBehaviour
{
    private AndroidJavaClass jc;
    private AndroidJavaObject jo;

    void Start()
    {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // The static currentActivity field of UnityPlayer holds the running Android activity.
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }
    void OnGUI()
    {
        int posX = 15;
        int posY = 200;

        int btnWidth = 280;
        int btnHeight = 60;

        // 设置绘制
        posY += btnHeight + 80;
        GUI.skin.button.fontSize = 35;
        if (GUI.Button(new Rect(posX, posY, btnWidth, btnHeight), "addBannerAd"))
        {
            jo.Call("addBannerAd");
        }

        posY += btnHeight + 50;
        if (GUI.Button(new Rect(posX, posY, btnWidth, btnHeight), "addNativeAd"))
        {
            jo.Call("addNativeAd");
        }

        posY += btnHeight + 50;
        if (GUI.Button(new Rect(posX, posY, btnWidth, btnHeight), "requestInstl"))
        {
            jo.Call("requestInstl");
        }

        posY += btnHeight + 50;
        if (GUI.Button(new Rect(posX, posY, btnWidth, btnHeight), "showInstl"))
        {
            jo.Call("showInstl");
        }

        posY += btnHeight + 50;
        if (GUI.Button(new Rect(posX, posY, btnWidth, btnHeight), "requestVideo"))
        {
            jo.Call("requestVideo");
        }

        posY += btnHeight + 50;
        if (GUI.Button(new Rect(posX, posY, btnWidth, btnHeight), "showVideo"))
        {
            jo.Call("showVideo");
        }
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.AndroidBack))
        {
            Application.Quit();
        }
    }
}
