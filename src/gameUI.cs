/*
 * Runs the in-game HUD and menus: it shows live score and coins, handles pause, resume, restart
 * and main-menu buttons, and at game over saves the coins earned and shows the final score. Each
 * button first requests an ad through SDKManager. Score is the player's distance along z.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class gameUI : MonoBehaviour {

    public GameObject gameOverUI;
    public GameObject gamesUI;
    public Text scoreText;
    public Text coinText;
    public GameObject pauseUI;
    public Text coinText_game;
    public Text scoreText_game;
    public int coinAddCount;
    private Transform player;
    /// <summary>
    /// Coins collected in this run only; added to the saved total at game over.
    /// </summary>
    private int coinCount;
	// Use this for initialization
	void Start () {
        gameOverUI.SetActive(false);
        gamesUI.SetActive(true);
        pauseUI.SetActive(false);
        player = GameObject.FindGameObjectWithTag("Player").transform;
        coinText_game.text = "0";
        scoreText_game.text = "0";
	}

    public void btnRestart()
    {
        SDKManager.GetInstance().AdShowRequest_Unity(7, 2001);
        // timeScale persists across scene loads, so it is reset to 1 before leaving a paused game.
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void btnMainMenu()
    {
        SDKManager.GetInstance().AdShowRequest_Unity(7, 2001);
        Time.timeScale = 1;
        SceneManager.LoadScene("main");
    }
    public void btnPause()
    {
        SDKManager.GetInstance().AdShowRequest_Unity(7, 2001); 
        // Freezing timeScale also pauses WaitForSeconds coroutines and physics steps.
        Time.timeScale = 0;
        pauseUI.SetActive(true);
    }
    public void btnResume()
    {
        SDKManager.GetInstance().AdShowRequest_Unity(7, 2001);
        Time.timeScale = 1;
        pauseUI.SetActive(false);
    }
    public void coinAdd()
    {
        coinCount+=coinAddCount;
        coinText_game.text = "" + coinCount;
    }
    public void gameOver()
    {
        gamesUI.SetActive(false);
        coinText.text= "" + coinCount;
        PlayerPrefs.SetInt("coin",PlayerPrefs.GetInt("coin")+coinCount);
        // Example: z = -123.4 floors to -124, and Abs gives a score of 124.
        scoreText.text = "" + Mathf.Abs(Mathf.FloorToInt(player.position.z));
        StartCoroutine("waitDieSound");
    }
    /// <summary>
    /// WaitForSeconds is scaled, so the die sound plays half a second of game time after the crash.
    /// </summary>
    IEnumerator waitDieSound()
    {
        yield return new WaitForSeconds(0.5f);
        GetComponent<soundResources>().die();
    }
    void FixedUpdate()
    {
        scoreText_game.text = "" + Mathf.Abs(Mathf.FloorToInt(player.position.z));
    }
}
