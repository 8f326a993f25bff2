/*
 * Bridges the game to ad and quit functions that live in the Android activity. One persistent
 * instance survives scene loads. On Android, Start caches the current activity, initializes ads
 * according to the symbol field, and then schedules a repeating banner request. Gameplay code asks
 * for ads through AdShowRequest_Unity with a type code, and Escape goes to Quit_Unity; both fetch
 * the activity again on each call. ShowToast and showAd use the cached one instead, and the on…
 * methods only log.
 */
using UnityEngine;

public class SDKManager : MonoBehaviour
{
    /// <summary>
    /// Set only in Start on Android and null otherwise, so ShowToast and showAd depend on Start
    /// having run there.
    /// </summary>
    private AndroidJavaObject ao;
    private static SDKManager instance;

    /// <summary>
    /// Chooses between two families of native calls in Start, AdShowRequest_Unity and Quit_Unity;
    /// any other value initializes no ads at all.
    /// </summary>
    string symbol = "OPPO";

    private string[] adnum_1 = new string[4];
    private string[] adnum_2 = new string[4];


    public static SDKManager GetInstance()
    {
        if (instance == null)
        {
            instance = new SDKManager();
        }
        return instance;
    }

    void Awake()
    {
        this.gameObject.name = "SDKManager";
        // The rename above happens before this check, so a duplicate is renamed too. The first
        // instance keeps its object across scene loads, and any later copy is destroyed at once
        // together with its GameObject.
        if (instance)
            DestroyImmediate(this.gameObject);
        else
        {
            DontDestroyOnLoad(this.gameObject);
            instance = this;
        }
    }

    // Use this for initialization
    void Start()
    {

        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                ao = jc.GetStatic<AndroidJavaObject>("currentActivity");

                if (symbol == "OPPO")
                {
                    adnum_1[0] = "YOUR_OPPO_AD_ID_1";
                    adnum_1[1] = "YOUR_OPPO_AD_ID_2";
                    adnum_1[2] = "YOUR_OPPO_AD_ID_3";
                    adnum_1[3] = "YOUR_OPPO_AD_ID_4";

                    adnum_2[0] = "YOUR_OPPO_AD_ID_5";
                    adnum_2[1] = "YOUR_OPPO_AD_ID_6";
                    adnum_2[2] = "YOUR_OPPO_AD_ID_7";
                    adnum_2[3] = "YOUR_OPPO_AD_ID_8";

                    // The two groups differ in their id arrays, open ids and the integers 1001 and
                    // 2001, and share the limit 2; the banner is set up after both.
                    InitializeAds2("UInitMultipleNativeInterstitialAd", ao, adnum_1, "YOUR_OPPO_OPEN_ID_1", 1001, 2);
                    InitializeAds2("UInitMultipleNativeInterstitialAd", ao, adnum_2, "YOUR_OPPO_OPEN_ID_2", 2001, 2);

                    InitializeAds("UInitNativeBanner", ao, "YOUR_OPPO_BANNER_AD_ID", "YOUR_OPPO_OPEN_ID_3", 1, 2);
                    // ShowB first runs 1.5 seconds after Start and then every 10 seconds,
                    // requesting the banner again each time.
                    InvokeRepeating("ShowB", 1.5f, 10f);
                }
                else if (symbol == "VIVO")
                {
                    InitializeAds("UInitInterstitialAd", ao, "YOUR_VIVO_AD_ID_1", "YOUR_VIVO_OPEN_ID_1", 1001, 2);
                    InitializeAds("UInitInterstitialAd", ao, "YOUR_VIVO_AD_ID_2", "YOUR_VIVO_OPEN_ID_2", 2001, 2);
                }

            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Unity reports the Android back button as Escape, so pressing back goes through
        // Quit_Unity.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Quit_Unity();
        }
    }

    public void ShowB()
    {

        // Type 1 shows the banner and ignores the ID, so the 1 here has no effect.
        SDKManager.GetInstance().AdShowRequest_Unity(1, 1);
        Debug.LogError("ShowB");
    }
    //测试调用Java方法

    private void InitializeAds(string Method, AndroidJavaObject ao, string adId, string openId, int gravity, int limit)
    {

        // The activity is passed both as the call target and as the first argument, followed by
        // the remaining values in order.
        ao.Call(Method, ao, adId, openId, gravity, limit);
    }

    private void InitializeAds2(string Method, AndroidJavaObject ao, string[] adId, string openId, int gravity, int limit)
    {

        // The only difference from InitializeAds is the id argument: AndroidJavaObject hands the
        // array to Java as a String[], so one call carries all four ids.
        ao.Call(Method, ao, adId, openId, gravity, limit);
    }
    /*
	 * 通知提示
	 * */
    public void ShowToast(string msg = "")
    {
        ao.Call("showToast", msg);
    }
    public void showAd(int ID = 0)
    {
        string channel = ao.Call<string>("getChannel");


        switch (channel)
        {
            case "oppo":

                break;
            case "vivo":

                break;
            case "4399":

                break;
            default:

                break;
        }
    }
    /// <summary>
    /// Unity调用广告
    /// </summary>
    /// <param name="Type">1：Bannber 2：关闭banner  3：插屏  4：插屏2  5：RewardAd  6：原生插屏  7：一对多原生插屏</param>
    public void AdShowRequest_Unity(ushort Type, int ID = 0)
    {
        Debug.Log("调用广告了     " + Type + "   " + ID);
        if (Application.platform == RuntimePlatform.Android)
        {

            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                // The activity is fetched here instead of using the cached field, so requests
                // still work if Start has not run.
                AndroidJavaObject ao = jc.GetStatic<AndroidJavaObject>("currentActivity");

                if (ao != null)
                {
                    // Codes outside 1–7 match no branch and do nothing; only types 3 to 7 pass ID
                    // on.
                    if (Type == 1)
                    {
                        if (symbol == "OPPO")
                        {
                            ao.Call("UShowNativeBanner");
                        }
                        else
                        {
                            ao.Call("UShowBanner");
                        }

                    }
                    else if (Type == 2)
                    {
                        ao.Call("UCloseBanner");
                    }
                    else if (Type == 3)
                    {
                        Debug.Log("执行插屏   " + ID);
                        ao.Call("UShowInterstitialAd", ID);
                    }
                    else if (Type == 4)
                    {
                        ao.Call("UShowInterstitialAd2", ID);
                    }
                    else if (Type == 5)
                    {
                        Debug.Log("执行激励视频：" + ID);
                        ao.Call("UShowReward", ID);
                    }
                    else if (Type == 6)
                    {
                        Debug.Log("执行原生插屏：" + ID);
                        ao.Call("UShowNativeInterstitialAd", ID);
                    }
                    else if (Type == 7)
                    {
                        // Under the second symbol, type 7 falls back to the plain interstitial
                        // with the same ID; under any other symbol, type 7 does nothing.
                        if (symbol == "OPPO")
                        {
                            Debug.Log("执行一对多原生插屏：" + ID);
                            ao.Call("UShowMultipleNativeInterstitialAd", ID);
                        }
                        else if (symbol == "VIVO")
                        {
                            Debug.Log("执行插屏   " + ID);
                            ao.Call("UShowInterstitialAd", ID);
                        }
                    }

                }
            }
        }
    }
    /// <summary>
    /// 退出！此方法会自动退出游戏，及吊起退出广告（一般需正常、单个广告，出错、多个广告）
    /// </summary>
    public void Quit_Unity()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject ao = jc.GetStatic<AndroidJavaObject>("currentActivity");
                if (ao != null)
                {
                    // Under the second symbol the native back handler decides first, and a true
                    // result skips the quit call so the game keeps running. Otherwise, and under
                    // every other symbol, UQuitGame receives the activity.
                    if (symbol == "VIVO")
                    {
                        bool isExit = ao.Call<bool>("UBackPressed", ao);
                        Debug.Log("这里是测试代码Quit_Unity中isExit的值为：" + isExit);
                        if (isExit) { return; }
                    }
                    ao.Call("UQuitGame", ao);
                }
            }
        }
    }


    /// <summary>
    /// These callbacks only log; each prints its argument with the same prefix so ad events can be
    /// filtered in the log.
    /// </summary>
    public void onAdReady(object obj)
    {
        print("WD_LOG--onAdReady--obj:" + obj);
    }
    public void onAdClose(object obj)
    {
        print("WD_LOG--onAdClose--obj:" + obj);
    }
    public void onAdShow(object obj)
    {
        print("WD_LOG--onAdShow--obj:" + obj);

    }
    public void onAdFailed(object obj)
    {
        print("WD_LOG--onAdFailed--obj:" + obj);

    }
    public void onAdClick(object obj)
    {
        print("WD_LOG--onAdClick--obj:" + obj);
    }
    public void onShowMsg(object obj)
    {


    }

}
