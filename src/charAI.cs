/*
 * Spawns the chosen character model under the object tagged "bodyPos" and drives its Animator.
 * Other scripts call the trigger methods for run, push, down, jump and hit poses. A timer in
 * Update picks random dances while dancing is on. lyStart, lyOver and the two changeUI methods
 * switch dancing on or off and ask soundResources to change music.
 */
using UnityEngine;

public class charAI : MonoBehaviour {

    public GameObject[] player;
    private Animator animatorBody;
    private Transform bodyPos;
    public float danceCD;
    private float timeTemp;
    /// <summary>
    /// Prefab index read from PlayerPrefs "charNum". It defaults to 0 when the key has never been
    /// saved.
    /// </summary>
    private int charNum;
    private bool lyDO;
    private bool danceDO;
	// Use this for initialization
	void Start () {
        bodyPos = GameObject.FindGameObjectWithTag("bodyPos").transform;
        changePF();
        timeTemp = Time.time+danceCD;
	}
    /// <summary>
    /// Removes any existing model, then instantiates player[charNum] at bodyPos. This can be called
    /// again to swap characters.
    /// </summary>
    public void changePF()
    {
        for (int i = 0; i < bodyPos.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so the child count stays the same while
            // this loop indexes the children.
            Destroy(bodyPos.GetChild(i).gameObject);
        }
        charNum = PlayerPrefs.GetInt("charNum");
        GameObject body = Instantiate(player[charNum],bodyPos.position,bodyPos.rotation);
        body.transform.SetParent(bodyPos);
        animatorBody = body.GetComponent<Animator>();
        // Every prefab except index 5 is raised 0.171 units above the anchor.
        if (charNum != 5)
        {
            body.transform.localPosition+=new Vector3(0,0.171f,0);
        }
    }
	// Update is called once per frame
	void Update () {
        if (danceDO&&Time.time > timeTemp)
        {
            // The upper bound of the integer Random.Range is exclusive, so the dance value is 1 to
            // 9. Zero is kept to mean no dance.
            animatorBody.SetInteger("dance", Random.Range(1, 10));
            timeTemp = Time.time + danceCD;
        }
	}
    public void gameStart()
    {
        animatorBody.SetTrigger("run");
    }
    public void gameOver()
    {

    }
    public void pushL()
    {
        animatorBody.SetTrigger("pushL");
    }
    public void pushR()
    {
        animatorBody.SetTrigger("pushR");
    }
    public void down()
    {
        animatorBody.SetTrigger("down");
    }
    public void jump()
    {
        animatorBody.SetTrigger("jump");
    }
    public void hitDown()
    {
        animatorBody.SetTrigger("hitDown");
    }
    public void hitUp()
    {
        animatorBody.SetTrigger("hitUp");
    }

    public void lyOver()
    {
        animatorBody.SetInteger("dance", 0);
        danceDO = false;
        lyDO = false;
    }
    public void lyStart()
    {
        lyDO = true;
        danceDO = true;
        GetComponent<soundResources>().music(1);
    }
    public void changeUI_other()
    {
        animatorBody.SetInteger("dance", 0);
        danceDO = false;
        GetComponent<soundResources>().music(0);
    }
    /// <summary>
    /// Dancing resumes on this screen only if a timed session started with lyStart is still
    /// running.
    /// </summary>
    public void changeUI_ly()
    {
        if (lyDO)
        {
            danceDO = true;
            GetComponent<soundResources>().music(1);
        }
    }
}
