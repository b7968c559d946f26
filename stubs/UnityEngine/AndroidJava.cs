// Stand-in for the channel SDK that the game reaches through
// AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").
// It stands for an ad network, a billing service, a code-redemption server and the phone; none is
// rebuilt. Every call is logged as "sdk: name(args)". Switches answer from a table, all on by
// default; reward videos play to their end; billing answers unpaid; code redemption always
// refuses; calls that open another app pause the game until the host's back.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>The channel's remote switches; the host's sdk command changes one.</summary>
        public static Dictionary<string, string> switches = new Dictionary<string, string>();
        /// <summary>The paid total: 0 unless a test's own call sets it.</summary>
        public static float paidTotal;
        public static string clipboard;

        static readonly string[] leaves = { "gotoMarket", "share", "callPhone", "joinQQGroup", "skipQQChat", "skipWeiChat", "LeisureGameSubject", "GameForum", "GameRecommend" };

        internal static void Reset()
        {
            switches = new Dictionary<string, string>
            {
                { "includeAD", "true" }, { "showADTip", "true" }, { "showMarket", "true" }, { "showBuy", "true" },
                { "isReadyRewardVideo", "true" }, { "getChannelName", "oppo" }, { "getNoAdAmount", "6" },
            };
            paidTotal = 0;
            clipboard = null;
        }

        static AndroidJavaObject() { Reset(); }

        public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }

        public T Call<T>(string methodName, params object[] args)
        {
            PlayerLoop.log.Add("sdk: " + methodName + "(" + string.Join(", ", args) + ")");
            switch (methodName)
            {
                case "includeAD": case "showADTip": case "showMarket": case "showBuy":
                case "isReadyRewardVideo": case "getChannelName": case "getNoAdAmount":
                    return Switch<T>(methodName);
                case "showState":
                    return Switch<T>((string)args[0]);
                case "getPayAmount":
                    return (T)(object)paidTotal;
                case "loadAndShowRewardVideoAD": case "showRewardVideoAD":
                    Send("ShowAwardVideoCallBack", args[0]);
                    break;
                case "pay":
                    Send("OnPurchaseFailed", "unpaid");
                    break;
                case "useCDKEY":
                    Send("UseRedemptionFailed", "invalid code");
                    break;
                case "copyContent":
                    clipboard = (string)args[0];
                    return (T)(object)true;
                case "getStandardTime":
                    return (T)(object)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                case "exit":
                    PlayerLoop.quit = true;
                    break;
                default:
                    if (Array.IndexOf(leaves, methodName) >= 0) PlayerLoop.Pause(true);
                    break;
            }
            return default(T);
        }

        static T Switch<T>(string key)
        {
            string value = switches.TryGetValue(key, out string v) ? v : "true";
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        // Sent to the InlandSdk object on the next frame, as Unity's UnitySendMessage does.
        static void Send(string method, object arg)
        {
            PlayerLoop.NextFrame(() =>
            {
                GameObject sdk = GameObject.Find("InlandSdk");
                if (sdk != null) sdk.SendMessage(method, arg);
            });
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() { return new T(); }
    }
}
