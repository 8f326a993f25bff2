using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Free coins on a system-clock timer. Pays freeCoinCount when freeCoinCD seconds have passed since
/// the last payout, or when none was ever made; the payout time is saved so it holds across runs.
/// </summary>
public class freeCoin : MonoBehaviour {
    public float freeCoinCD;
    public int freeCoinCount;
    public Text coinText;

    public void freeCoinCheck()
    {
        string lastTime = PlayerPrefs.GetString("freeCoinTime");
        if (lastTime != "" && (System.DateTime.Now - System.DateTime.FromBinary(long.Parse(lastTime))).TotalSeconds < freeCoinCD)
        {
            return;
        }
        int coin = PlayerPrefs.GetInt("coin");
        PlayerPrefs.SetInt("coin", coin + freeCoinCount);
        coinText.text = "" + (coin + freeCoinCount);
        PlayerPrefs.SetString("freeCoinTime", System.DateTime.Now.ToBinary().ToString());
    }
}
