/*
 * Hides the referenced object when Over is called.
 */
using UnityEngine;

public class coinTextOver : MonoBehaviour {

    public GameObject obj;
    void Start()
    {
  
    }
    void Update()
    {
    }
    void Over()
    {
        obj.SetActive(false);
    }
}
