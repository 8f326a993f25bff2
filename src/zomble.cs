/*
 * Chaser that runs forward faster than the player and rereads the player's speed from the
 * GameManage control every speedAddCD seconds. Touching the player or bodyPos stops it, plays eat
 * and reports the catch to control once. Touching an obstacle destroys the obstacle, spawns an
 * effect at its position, adds a coin and slows the chaser for speedDownTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class zomble : MonoBehaviour
{
    public Texture[] skin;
    public Renderer body;

    public float speedAdd = 1f;
    public float speedAddCD = 0.4f;
    public float speedDownTime;
    public Animator animator;

    public float speedUpDist;
    public GameObject FX_zhangaiDestroy;

    GameObject player;
    float speedTemp;
    bool atkDO;
    gameUI gUI;
    float speedPlayer;
    bool getPlayerDO;

    float timeTemp;

    bool hitDO;

    // Use this for initialization
    void Start()
    {
        // Integer Random.Range excludes its upper bound. The skin index is therefore 0 or 1, so
        // skin needs two entries, and run is 1, 2 or 3.
        body.material.mainTexture = skin[Random.Range(0, 2)];
        player = GameObject.FindGameObjectWithTag("Player");
        animator.SetInteger("run", Random.Range(1, 4));

        speedPlayer = GameObject.FindGameObjectWithTag("GameManage").GetComponent<control>().speed;
        // Speed is the player's speed times (1 + speedAdd); player speed 10 with speedAdd 1 gives
        // 20.
        speedTemp = speedPlayer + speedPlayer * speedAdd;
        speedUpDist += transform.position.z - 5;

        gUI = GameObject.FindGameObjectWithTag("GameManage").GetComponent<gameUI>();


        timeTemp = Time.time + speedAddCD;
    }

    // Update is called once per frame
    void Update()
    {
        if (getPlayerDO)
        {
            return;
        }

        // While hitDO is set the refresh is skipped, so the slowed speed holds until waitSpeed
        // clears the flag and the next refresh comes due.
        if (Time.time > timeTemp && !hitDO)
        {
            speedPlayer = GameObject.FindGameObjectWithTag("GameManage").GetComponent<control>().speed;
            speedTemp = speedPlayer + speedPlayer * speedAdd;
            timeTemp = Time.time + speedAddCD;
        }

        transform.Translate(Vector3.forward * Time.deltaTime * speedTemp);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" || other.tag == "bodyPos")
        {
            if (!atkDO)
            {
                atkDO = true;
                atk();
                GameObject.FindGameObjectWithTag("GameManage").GetComponent<control>().zombleGetPlayer();
            }
        }
        else
            if (other.tag == "pushObj2" || other.tag == "zhangaiDown" || other.tag == "zhangaiUp")
        {
            hit();
            Destroy(other.gameObject);
            Instantiate(FX_zhangaiDestroy, new Vector3(transform.position.x, other.transform.position.y, other.transform.position.z), Quaternion.identity);
        }
    }

    void atk()
    {
        // Update returns early from now on, so the chaser never moves again.
        getPlayerDO = true;
        speedTemp = 0;
        transform.LookAt(GameObject.Find("body").transform.position);
        animator.SetTrigger("eat");
        StopCoroutine("waitSpeed");
    }

    void hit()
    {
        animator.SetTrigger("hit");
        // From 20 this gives about 6.67, and a second hit before recovery divides again, to about
        // 2.22.
        speedTemp = speedTemp / 3;
        StartCoroutine("waitSpeed");
        gUI.coinAdd();

        hitDO = true;
    }

    IEnumerator waitSpeed()
    {
        yield return new WaitForSeconds(speedDownTime);
        hitDO = false;
    }
}
