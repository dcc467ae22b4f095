// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject), written for this project.
// It plays the phone's side: GetStatic<AndroidJavaObject>("currentActivity") on
// "com.unity3d.player.UnityPlayer" gives a stand-in activity that answers the methods the game calls:
// - analytics/log calls (unityLogEvent, PayEvent, put, ...) and JustInit: one line on standard output;
// - unityShowAd(position, callbackObject, callbackMethod): on the next frame reports the ad as watched,
//   SendMessage(callbackMethod, position + "|0") to the GameObject named callbackObject;
// - unityIsEnabledAd: true; unityLogEventMap: a map object whose "put" calls are printed;
// - Pay(payCode, callbackObject, callbackMethod): on the next frame reports the purchase as NOT paid
//   ("Fail"; PayBuildPayManage.CallBack treats only "Success" as paid);
// - Call<T> of any other method prints it and returns default(T).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

        readonly string className;

        internal AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject("currentActivity");
            }
            Print(fieldName, new object[0]);
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Print(methodName, args);
            switch (methodName)
            {
                case "unityShowAd":
                    {
                        string position = (string)args[0];
                        string callbackObject = (string)args[1];
                        string callbackMethod = (string)args[2];
                        Later(() => Reply(callbackObject, callbackMethod, position + "|0"));
                        break;
                    }
                case "Pay":
                    {
                        string callbackObject = (string)args[1];
                        string callbackMethod = (string)args[2];
                        Later(() => Reply(callbackObject, callbackMethod, "Fail"));
                        break;
                    }
            }
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Print(methodName, args);
            switch (methodName)
            {
                case "unityIsEnabledAd":
                    return (T)(object)true;
                case "unityLogEventMap":
                    return (T)(object)new AndroidJavaObject("java.util.HashMap");
            }
            return default(T);
        }

        public void Dispose()
        {
        }

        public override string ToString()
        {
            return className;
        }

        void Print(string methodName, object[] args)
        {
            StringBuilder line = new StringBuilder("[Android] ").Append(className).Append('.').Append(methodName).Append('(');
            for (int i = 0; i < args.Length; i++)
            {
                if (i > 0) line.Append(", ");
                line.Append(args[i]);
            }
            Console.WriteLine(line.Append(')').ToString());
        }

        static void Reply(string callbackObject, string callbackMethod, string value)
        {
            GameObject go = GameObject.Find(callbackObject);
            if (go != null) go.SendMessage(callbackMethod, value);
        }

        /// <summary>Runs the answer on the next frame, as the phone answers asynchronously.</summary>
        static void Later(Action action)
        {
            pending.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
            EngineHost.FrameUpdate -= RunLater;
            EngineHost.FrameUpdate += RunLater;
            EngineHost.ResetState -= ClearLater;
            EngineHost.ResetState += ClearLater;
        }

        static void ClearLater()
        {
            pending.Clear();
        }

        static void RunLater(float deltaTime)
        {
            // Answers made this frame wait for the end of the next one.
            foreach (KeyValuePair<int, Action> answer in pending.ToArray())
            {
                if (answer.Key >= Time.frameCount) continue;
                pending.Remove(answer);
                try
                {
                    answer.Value();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
