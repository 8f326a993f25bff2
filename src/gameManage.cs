/*
 * Controls the main menu: it shows one panel at a time (main, shop, the timed "ly" session) and
 * the Back button, and shows the stored coin total. The buttons call these methods. game loads the
 * "game" scene after an ad request. Two keys change the saved coin data directly.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class gameManage : MonoBehaviour {
    public GameObject btn_out;
    public GameObject shopUI;
    public GameObject lyUI;
    public GameObject mainUI;
    public GameObject textPlay;
    public Text coinText;
    public GameObject noMoneyUI;
    /// <summary>
    /// Awake sets the panel states before any Start runs, so the menu opens on the main panel.
    /// </summary>
    void Awake()
    {
        coinText.text = "" + PlayerPrefs.GetInt("coin");
        shopUI.SetActive(false);
        lyUI.SetActive(false);
        mainUI.SetActive(true);
        btn_out.SetActive(false);
        textPlay.SetActive(false);
    }
	void Start () {
        noMoneyUI.SetActive(false);
        Transform player = GameObject.FindGameObjectWithTag("Player").transform;
        // Hides the "school" child of the player's body.
        player.Find("body/school").gameObject.SetActive(false);
        if (SceneManager.GetActiveScene().name == "main")
        {
            // In the scene named "main", the camera under the player is turned off.
            player.Find("Main Camera").gameObject.SetActive(false);
        }
	}
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Insert))
        {
            // Insert adds 10000 coins to the saved total and refreshes the label.
            int coin = PlayerPrefs.GetInt("coin");
            PlayerPrefs.SetInt("coin",coin+10000);
            coinText.text = "" + PlayerPrefs.GetInt("coin");
        }
        else if (Input.GetKeyDown(KeyCode.Delete))
        {
            // Delete clears every PlayerPrefs key, including coins and the chosen character.
            PlayerPrefs.DeleteAll();
        }
    }
    public void shop()
    {
        shopUI.SetActive(true);
        mainUI.SetActive(false);
        btn_out.SetActive(true);
    }
    public void levelSelect()
    {
        mainUI.SetActive(false);
    }
    public void game()
    {
        SDKManager.GetInstance().AdShowRequest_Unity(7,2001);
        SceneManager.LoadScene("game");
    }
    public void ly()
    {
        lyUI.SetActive(true);
        GetComponent<charAI>().changeUI_ly();
        mainUI.SetActive(false);
        btn_out.SetActive(true);
    }
    public void exit()
    {
        // Leaving a sub-panel re-checks free coins, returns to the main panel and lets charAI stop
        // dancing and switch music.
        GetComponent<freeCoin>().freeCoinCheck();
        shopUI.SetActive(false);
        lyUI.SetActive(false);
        mainUI.SetActive(true);
        btn_out.SetActive(false);
        GetComponent<charAI>().changeUI_other();
        coinText.transform.parent.gameObject.SetActive(true);
    }
    public void noMoneyUIClose()
    {
        noMoneyUI.SetActive(false);
    }
}
