/*
 * Bridges in-app payment between the game and the Android activity. Instance finds or creates a
 * persistent PayManage object and sets up the Java side only when it creates one. PlatformPay
 * stores the callback and index and shows a wait panel. It then either asks the activity to pay,
 * naming this GameObject and CallBack as the reply target, or, in free builds, lets Update report
 * success after 1.5 seconds. CallBack is reached either way: it hides the panel, reports the
 * result once, sends a pay event on success, saves player data and clears the payment state.
 */
using UnityEngine;

namespace PayBuild
{
    public class PayBuildPayManage : MonoBehaviour
    {
        public delegate void PayCallBack(bool result);

        static PayBuildPayManage instance;
        public static PayBuildPayManage Instance
        {
            get
            {
                if (instance == null)
                {
                    // A scene instance is reused as is; only a newly created one is made
                    // persistent and gets JustInit.
                    instance = FindObjectOfType<PayBuildPayManage>();
                    if (instance == null)
                    {
                        var go = new GameObject("PayManage");
                        instance = go.AddComponent<PayBuildPayManage>();
                        DontDestroyOnLoad(go);
                        instance.JustInit();
                    }
                }
                return instance;
            }
        }

        AndroidJavaClass androidJC;
        AndroidJavaObject androidJO;
        
        int payIndex;
        float curPayPrice;

        string payingName; 

        public string curPayType = "fourNet";

        public void Init()
        {

        }

        public void JustInit()
        {
            AndroidInit();
        }

        void AndroidInit()
        {
            try
            {
                // Obtains the current activity through UnityPlayer. On failure, such as off
                // Android, the exception is only logged and the Java objects stay unset.
                androidJC = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                androidJO = androidJC.GetStatic<AndroidJavaObject>("currentActivity");

                androidJO.Call("JustInit");
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex.Message);
            }
        }

        private event PayCallBack payCallBack;

        public void PlatformPay(int PayIndex, PayCallBack paycallback)
        {
            // A later call replaces the stored callback, so only the most recent caller hears the
            // result.
            payCallBack = paycallback;

            payIndex = PayIndex;

            Debug.Log("Pay " + GiftData.Instance.GetPayCode(PayIndex) + " " + GiftData.Instance.GetDesc(PayIndex));

            UIManager.Instance.ShowWaitPanel();

            if (BuildSetting.Instance.isFree)
            {
                // Free builds skip the platform; Update counts 1.5 seconds, then calls CallBack
                // with Success.
                IsUnityDelay = true;
                return;
            }

            // Passing this GameObject's name and the method name CallBack lets the reply be routed
            // back to CallBack.
            androidJO.Call("Pay", GiftData.Instance.GetPayCode(PayIndex), gameObject.name, "CallBack");
        }

        public void CallBack(string result)
        {
            Debug.Log("Pay CallBack " + result);
            UIManager.Instance.HideWaitPanel();
            if (payCallBack != null)
            {
                // Only the exact string Success counts as success, and clearing the callback makes
                // it fire once.
                payCallBack(result.CompareTo("Success") == 0);
                payCallBack = null;
            }
            if (result.CompareTo("Success") == 0)
            {
                try
                {
                    // Reports the gift price as a pay event; an exception is logged and does not
                    // change the result already delivered.
                    androidJO.Call("PayEvent", GiftData.Instance.GetGiftPrice(payIndex), 1.0f, 1);
                }
                catch (System.Exception)
                {
                    Debug.Log("Call PayEvent youmeng");
                }
                
            }
            else
            {

            }

            PlayerData.Instance.SaveData();

            payIndex = 0;
            payingName = string.Empty;
            curPayPrice = 0;
        }
        
        
        private bool IsUnityDelay;
        private float countTime;
        void Update()
        {
            if (IsUnityDelay)
            {
                // Unscaled time keeps the delay running even while Time.timeScale is 0.
                if (countTime < 1.5f)
                    countTime += Time.unscaledDeltaTime;
                else
                {
                    countTime = 0;
                    IsUnityDelay = false;
                    CallBack("Success");
                }
            }
        }
    }
}
