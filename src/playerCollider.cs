/*
 * Routes trigger hits on the player by the other object's tag. Push objects start their animation
 * and enable their child "obj" collider. Lower and upper obstacles are passed to control on the
 * object tagged "GameManage".
 */
using UnityEngine;

public class playerCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    void OnTriggerEnter(Collider other)
    {
        // Objects with any other tag are ignored.
        if (other.tag == "pushObj")
        {
            other.gameObject.GetComponent<Animator>().enabled = true;
            other.transform.Find("obj").GetComponent<Collider>().enabled = true;
        }
        else if (other.tag == "zhangaiDown")
        {
            GameObject.FindGameObjectWithTag("GameManage").GetComponent<control>().hitZhangaiDown();
        }
        else if (other.tag == "zhangaiUp")
        {
            GameObject.FindGameObjectWithTag("GameManage").GetComponent<control>().hitZhangaiUp();
        }
    }
}
