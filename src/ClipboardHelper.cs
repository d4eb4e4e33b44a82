/*
 * Copies text to the Android clipboard by calling copyTextToClipboard on a Java
 * com.game.ClipboardHelper object, passing Unity's current activity.
 */
using UnityEngine;

public class ClipboardHelper
{

    public static void Copy(string text)
    {

        AndroidJavaObject clazz = new AndroidJavaObject("com.game.ClipboardHelper");

        AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");

        if (activity != null)
        {

            clazz.Call("copyTextToClipboard", activity, text);
        }




    }
}
