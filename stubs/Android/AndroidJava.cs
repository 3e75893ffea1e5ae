// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject) and for the game's
// native Android layer behind the current activity: each call is recorded and printed; a reward
// video answers next frame, a page opens next frame and closes a frame later.
using System;
using System.Collections.Generic;
using System.Linq;
using Stubs;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> calls = new List<string>();
        /// <summary>The reward video's fill; off, a video answers RewardVideoFailed. Only a test turns it off.</summary>
        public static bool fill = true;

        public void Call(string method, params object[] args)
        {
            string call = method + "(" + string.Join(", ", args.Select(a => a + "")) + ")";
            calls.Add(call);
            Console.WriteLine("[native] " + call);
            switch (method)
            {
                case "CreateRewardVideo":
                    Engine.NextFrame(() => Send(fill ? "RewardVideoFinish" : "RewardVideoFailed"));
                    break;
                case "CreatePage":
                    Engine.NextFrame(() =>
                    {
                        Send("PageOpen");
                        Engine.NextFrame(() => Send("PageClose"));
                    });
                    break;
            }
        }

        static void Send(string message)
        {
            GameObject sdk = GameObject.Find("SDKManager");
            if (sdk != null)
                sdk.SendMessage(message);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new()
        {
            return new T();
        }
    }
}
