/*
 * Runs a paid timed session on the menu. lyStart spends piece coins and starts a countdown of
 * lyTime seconds. While it runs, Update pays coinAddCountLy coins every coinAddLyCD seconds and
 * shows the time left. When the countdown reaches zero it restores the start button and tells
 * charAI to stop dancing. Without enough coins, it opens the no-money panel instead.
 */
using UnityEngine.UI;
using UnityEngine;

public class ly : MonoBehaviour {
    public GameObject coinAddLy;
    private float timeTempCoinAddLy;
    /// <summary>
    /// Session length in seconds; 30*60 is 30 minutes.
    /// </summary>
    public float lyTime = 30*60;
    public float coinAddLyCD = 15;
    private int coinAddCountLy;
    public Text coinText;
    public Text timeShowText;
    public GameObject btn_ly;
    public int piece = 4000;
    public Text piectText;
    public int reward = 6000;
    public Text rewardText;
    private System.DateTime lastTime;
    private System.DateTime nowTime;
    public GameObject noMoneyUI;
    private System.TimeSpan textTime;
    private bool lyDO;
    // Use this for initialization
	void Start () {
        piectText.text = "-" + piece;
        // Splits the reward across the payouts: 6000 / (1800 / 15) = 6000 / 120 = 50 coins per
        // payout. The division is in float because lyTime is float.
        coinAddCountLy = Mathf.FloorToInt(reward / (lyTime / coinAddLyCD));
        rewardText.text = "" + reward;
	}
	
	// Update is called once per frame
	void Update () {
        if (!lyDO)
        {
            return;
        }
        // timeTempCoinAddLy is set to the start time, so the first payout comes on the next frame.
        if (Time.time > timeTempCoinAddLy)
        {
            coinAddLy.SetActive(true);
            coinAddLy.transform.Find("TextCoinAdd").GetComponent<Text>().text = "+" + coinAddCountLy;
            int coin = PlayerPrefs.GetInt("coin");
            // Each payout is saved to PlayerPrefs at once.
            PlayerPrefs.SetInt("coin",coin+coinAddCountLy);
            coinText.text = "" + (coin + coinAddCountLy);
            timeTempCoinAddLy = Time.time + coinAddLyCD;
        }



        nowTime = lastTime.AddSeconds(lyTime);
        // The countdown uses wall-clock time from DateTime, while payouts use Time.time. Minutes
        // is the 0–59 part of the span, which covers the 30-minute default.
        textTime = nowTime - System.DateTime.Now;
        timeShowText.text = textTime.Minutes.ToString() + 'm' + textTime.Seconds.ToString() + 's';

        // Ticks of zero or less means the end time has passed.
        if (textTime.Ticks <=0)
        {
            btn_ly.SetActive(true);
            lyDO = false;
            GetComponent<charAI>().lyOver();
            piectText.gameObject.SetActive(true);
        }
	}

    public void lyStart()
    {
        int coin = PlayerPrefs.GetInt("coin");
        if (coin >= piece)
        {
            lyDO = true;
            timeTempCoinAddLy = Time.time;
            lastTime = System.DateTime.Now;
            coin -= piece;
            PlayerPrefs.SetInt("coin",coin);
            coinText.text = ""+coin;
            btn_ly.SetActive(false);
            GetComponent<charAI>().lyStart();
            piectText.gameObject.SetActive(false);
        }
        else
        {
            noMoneyUI.SetActive(true);
            GetComponent<freeCoin>().freeCoinCheck();
            GetComponent<soundResources>().freeCoin();
        }
    }
}
