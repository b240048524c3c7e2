// Stand-in for the Unity engine's bridge to Java (not the engine itself) and, behind it, for the
// Android activity: an ad service, not rebuilt here, whose methods each print what was asked.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class AndroidJavaClass
    {
        readonly string className;

        public AndroidJavaClass(string className) => this.className = className;

        public T GetStatic<T>(string fieldName)
        {
            if (className + "." + fieldName != "com.unity3d.player.UnityPlayer.currentActivity")
            {
                throw new MissingFieldException(className, fieldName);
            }
            return (T)(object)new AndroidJavaObject(new AdActivity());
        }
    }

    public class AndroidJavaObject
    {
        readonly object target;

        internal AndroidJavaObject(object target) => this.target = target;

        /// <summary>Calls the Java object's method of that name; throws where it has none.</summary>
        public void Call(string methodName, params object[] args)
        {
            var method = target.GetType().GetMethod(methodName) ?? throw new MissingMethodException(target.GetType().Name, methodName);
            method.Invoke(target, args);
        }
    }

    /// <summary>Stand-in for the game's Android activity, an ad service: each method prints what was asked.</summary>
    class AdActivity
    {
        static void Asked([CallerMemberName] string request = null) => Console.WriteLine("ad service asked: " + request);

        public void addBannerAd() => Asked();
        public void addNativeAd() => Asked();
        public void requestInstl() => Asked();
        public void showInstl() => Asked();
        public void requestVideo() => Asked();
        public void showVideo() => Asked();
    }
}
