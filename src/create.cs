/*
 * Builds an endless track of random ground tiles along z in the direction of forward. Start lays
 * the first tiles up to beginCreateDist. FixedUpdate adds a tile ahead each time the player
 * crosses a tile boundary and sometimes adds a random enemy on that tile. New tiles are parented
 * to the object tagged "Environment".
 */
using UnityEngine;

public class create : MonoBehaviour {

    public int forward = -1;
    public float lenghtGroud = 9.0f;
    public GameObject[] groudObj;
    public GameObject[] enemyObj;
    public float createEnemyGL = 40;
    /// <summary>
    /// Number of tiles that must pass after the last enemy before another can spawn.
    /// </summary>
    public int createEnemyPerGD = 3;
    public float beginCreateDist;
    private int createEnemyPerGDTemp;
    private Transform player;
    private float playerPosZ;
    private Transform Environment;
    public float TSdist;
	// Use this for initialization
	void Start() {
        Environment = GameObject.FindGameObjectWithTag("Environment").transform;
        // E.g. beginCreateDist 50 and length 9 give tileCount = 5, so tiles go at 9, 18, 27 and 36
        // along forward.
        float tileCount = Mathf.Floor(beginCreateDist / lenghtGroud);
        for (int i = 1; i < tileCount; i++)
        {
            GameObject tile = Instantiate(groudObj[Random.Range(0, groudObj.Length)], new Vector3(0, 0, i * lenghtGroud * forward), Quaternion.identity);
            tile.transform.SetParent(Environment);
        }
        player = GameObject.FindGameObjectWithTag("Player").transform;
        // First boundary, one tile length in, that triggers a new tile.
        playerPosZ = lenghtGroud;
	}
	// Update is called once per frame
	void FixedUpdate () {
        if (player.position.z * forward > playerPosZ)
        {
            // Example with length 9 and beginCreateDist 50: Floor(41/9)*9 = 36 of lead. A player
            // at 10 gives Floor(46/9)*9 = 45, the slot just past the initial tiles at 9 to 36.
            float tileDist = Mathf.Floor((player.position.z * forward+Mathf.Floor((beginCreateDist-lenghtGroud)/lenghtGroud) * lenghtGroud) / lenghtGroud) * lenghtGroud;
            GameObject tile = Instantiate(groudObj[Random.Range(0, groudObj.Length)], new Vector3(0, 0, tileDist * forward), Quaternion.identity);
            tile.transform.SetParent(Environment);
            // The next boundary is the following multiple of the tile length: from 10 it becomes
            // 18.
            playerPosZ = Mathf.Floor((player.position.z * forward + lenghtGroud) / lenghtGroud) * lenghtGroud;
            createEnemyPerGDTemp++;
            // With createEnemyPerGD 3 the chance is first rolled on the fourth tile. The counter
            // resets only when an enemy spawns, so every later tile rolls again until one does.
            if (createEnemyPerGDTemp > createEnemyPerGD)
            {
                // createEnemyGL is a percentage: 40 means Random.Range(0, 100) falls below it on
                // 40 of its 100 values.
                if (Random.Range(0, 100) < createEnemyGL && enemyObj[0])
                {
                    GameObject enemy = Instantiate(enemyObj[Random.Range(0, enemyObj.Length)], new Vector3(0, 0, tileDist * forward), Quaternion.identity);
                    // With forward -1 this holds for enemies closer than TSdist to the start, and
                    // then their "TS" child is shown.
                    if (enemy.transform.position.z > TSdist * forward)
                    {
                        enemy.transform.Find("TS").gameObject.SetActive(true);
                    }
                    createEnemyPerGDTemp = 0;
                }
            }
        }
	}
}
