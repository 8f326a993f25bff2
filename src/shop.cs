/*
 * Skin shop backed by PlayerPrefs. The key char0 plus an index marks a skin as owned with 1,
 * charNum holds the selected index, and coin holds the coin total. buy(int) either selects an
 * owned skin or records a new one as owned and selected. btnChect then relabels every button and
 * hides the one for the current selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class shop : MonoBehaviour
{
    public int[] piece;
    public Text[] pieceText;
    public GameObject noMoneyUI;
    public Text coinText;
    public Text[] btn_state;
    public Text textPlay;

    int buyNum;
    int coinCount;
    // Use this for initialization
    void Start()
    {
        PlayerPrefs.SetInt("char00", 1);
        for (int x = 0; x < pieceText.Length; x++)
        {
            // piece needs at least as many entries as pieceText, since both are read with the same
            // index.
            pieceText[x].text = string.Empty + piece[x];
        }

        btnChect();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void buy(int num)
    {

        buyNum = num;
        buy();
    }

    void buy()
    {
        //点击是否出现按钮字符
        if (PlayerPrefs.GetInt("char0" + buyNum) == 1)
        {
            PlayerPrefs.SetInt("charNum", buyNum);
            GetComponent<charAI>().changePF();
            btnChect();
        }
        else
        {
            coinCount = PlayerPrefs.GetInt("coin");
            coinCount += piece[buyNum];
            PlayerPrefs.SetInt("coin", coinCount);
            coinText.text = string.Empty + coinCount;

            // Switching the object off and on again reruns anything on it that starts on enable,
            // so the message replays on each purchase.
            textPlay.gameObject.SetActive(false);
            textPlay.gameObject.SetActive(true);
            textPlay.text = "您获得了新皮肤";
            // charNum is stored before changePF runs, and before btnChect reads it to hide the
            // selected skin's button.
            PlayerPrefs.SetInt("charNum", buyNum);

            GetComponent<charAI>().changePF();
            PlayerPrefs.SetInt("char0" + buyNum, 1);

            btnChect();
        }


    }

    void btnChect()
    {
        for (int x = 0; x < btn_state.Length; x++)
        {
            // Index 3 gives char03 and index 12 gives char012. Missing keys read as 0, so only
            // skin 0, set in Start, begins owned.
            string temp = "char0" + x;

            if (PlayerPrefs.GetInt(temp) == 1)
            {//使用
                btn_state[x].text = "使用";

            }
            else
            {//购买
                btn_state[x].text = "购买";
            }
            //是否需要隐藏按钮
            if (PlayerPrefs.GetInt("charNum") == x)
            {
                btn_state[x].transform.parent.gameObject.SetActive(false);
            }
            else
            {
                btn_state[x].transform.parent.gameObject.SetActive(true);
            }
        }
    }
}
