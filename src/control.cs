/*
 * Runs the player during a game. Update moves the player forward, eases the body sideways toward a
 * push offset and raises speed on a timer. Each action (push, down, jump) plays an animation and
 * locks further input until a timed coroutine clears the lock. Obstacle hits end the run once:
 * they detach the body, tell gameUI, then show the game-over UI after two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class control : MonoBehaviour {

    public float pushDist;
    public float speed;
    public float pushLTime;
    public float pushRTime;
    public float downTime;
    public float jumpTime;
    public float speedAddCount;
    public float smoothTime = 0.3f;
    public float speedAddCD = 10.0f;
    public float speedMax = 200.0f;
    public GameObject FX_zhangai_player;
    /// <summary>
    /// Time at which speed may next increase.
    /// </summary>
    private float speedTimeTemp;
    private float controlTime;
    /// <summary>
    /// True while an action is playing. Every input method refuses new actions until waitControl
    /// clears it.
    /// </summary>
    private bool controlDO;
    private float velocity;
    private Transform player;
    /// <summary>
    /// Sideways target for the body's local x. A push sets it, and Update resets it to 0 once
    /// reached.
    /// </summary>
    private float pushDistTemp;
    /// <summary>
    /// Set on the first hit so later hits do nothing and no new actions start.
    /// </summary>
    private bool dieDO;
    private Transform body;
    /// <summary>
    /// True during a jump, which makes hitZhangaiDown harmless.
    /// </summary>
    private bool jumpDO;
    /// <summary>
    /// True during a duck, which makes hitZhangaiUp harmless.
    /// </summary>
    private bool downDO;
    private bool gameOverDO;
    // Use this for initialization
    void Start() {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        body = GameObject.Find("body").transform;
        speedTimeTemp = speedAddCD + Time.time;
        GetComponent<charAI>().gameStart();
    }
    public void pushL()
    {
        if (!controlDO && !dieDO)
        {
            GetComponent<charAI>().pushL();
            // Positive x for left and negative for right. Down and jump leave the sideways target
            // unchanged.
            pushDistTemp = pushDist;
            controlTime = pushLTime;
            controlDO = true;
            StartCoroutine("waitControl");
        }
    }
    public void pushR()
    {
        if (!controlDO && !dieDO)
        {
            GetComponent<charAI>().pushR();
            pushDistTemp = -pushDist;
            controlTime = pushRTime;
            controlDO = true;
            StartCoroutine("waitControl");
        }
    }
    public void down()
    {
        if (!controlDO && !dieDO)
        {
            GetComponent<charAI>().down();
            controlTime = downTime;
            controlDO = true;
            StartCoroutine("waitControl");
            downDO = true;
        }
    }
    public void jump()
    {
        if (!controlDO && !dieDO)
        {
            GetComponent<charAI>().jump();
            controlTime = jumpTime;
            controlDO = true;
            StartCoroutine("waitControl");
            jumpDO = true;
        }
    }
    /// <summary>
    /// Started by name, so the string in each StartCoroutine call must match this method's name.
    /// All three flags clear together after the action's time.
    /// </summary>
    IEnumerator waitControl()
    {
        yield return new WaitForSeconds(controlTime);
        controlDO = false;
        jumpDO = false;
        downDO = false;
    }
    public void hitDown()
    {
        if (!dieDO)
        {
            GetComponent<charAI>().hitDown();
            // gameOver runs before dieDO is set, but nothing in between can re-enter this method.
            gameOver();
            dieDO = true;
        }
    }
    public void hitUp()
    {
        if (!dieDO)
        {
            GetComponent<charAI>().hitUp();
            gameOver();
            dieDO = true;
        }
    }
    public void zombleGetPlayer()
    {
        if (!dieDO)
        {
            hitDown();
            dieDO = true;
        }
    }
    public void hitZhangaiDown()
    {
        if (!jumpDO)
        {
            hitDown();
            // The hit effect spawns at the player's position. Hits on upper obstacles (below)
            // place it 2.36 units higher.
            Instantiate(FX_zhangai_player, new Vector3(player.position.x, player.position.y, player.position.z), Quaternion.identity);
        }
    }
    public void hitZhangaiUp()
    {
        if (!downDO)
        {
            hitUp();
            Instantiate(FX_zhangai_player, new Vector3(player.position.x, player.position.y + 2.36f, player.position.z), Quaternion.identity);
        }
    }
    
   



    void gameOver()
    {
        // Detaching the body leaves it where it was hit, while Update keeps moving the player for
        // the two seconds before gameOverDO stops it.
        body.SetParent(null);
        StartCoroutine("waitGameOverUI");
        GetComponent<gameUI>().gameOver();
    }
    IEnumerator waitGameOverUI()
    {
        yield return new WaitForSeconds(2.0f);
        GetComponent<gameUI>().gameOverUI.SetActive(true);
        // Requests an ad through SDKManager once the game-over panel is shown.
        SDKManager.GetInstance().AdShowRequest_Unity(7, 1001);
        gameOverDO = true;
    }
	// Update is called once per frame
	void Update () {
        if (gameOverDO)
        {
            return;
        }
        player.Translate(Vector3.forward * Time.deltaTime * speed);
        float bodyX = Mathf.SmoothDamp(body.localPosition.x, pushDistTemp, ref velocity, smoothTime);
        body.localPosition = new Vector3(bodyX, body.localPosition.y, body.localPosition.z);
        // Once within 0.1 of the push offset, the target snaps back to 0, so a push slides out and
        // then eases back to the centre.
        if (Mathf.Abs(pushDistTemp - body.localPosition.x) < 0.1f)
        {
            pushDistTemp = 0;
        }
        // The speed < speedMax check comes before the addition, so the final speed can exceed
        // speedMax by up to speedAddCount.
        if (Time.time > speedTimeTemp && speed < speedMax)
        {
            speed += speedAddCount;
            speedTimeTemp = speedAddCD + Time.time;
        }
	}
}
