/*
 * Plays the clip named str through the GameManage object's soundResources when its animator state
 * is entered, with a chance set by gl.
 */
using UnityEngine;

public class sound : StateMachineBehaviour
{
    public string str;
    public float gl = 100;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Random.Range(0, 100) yields 0–99, so gl 100 always plays and gl 30 plays on 30 of 100
        // rolls.
        if (gl > Random.Range(0, 100))
        {
            soundResources sr = GameObject.FindGameObjectWithTag("GameManage").GetComponent<soundResources>();
            sr.str = str;
            sr.play();
        }
    }

}
