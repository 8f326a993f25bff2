/*
 * Scrolls a UI box sideways to follow a slider, keeping the box's current vertical position.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollPfPos : MonoBehaviour {

    public Slider sliderPf;
    public RectTransform pfBox;
    // Use this for initialization
    void Start () {
		
	}
	
	/// <summary>
	/// The box's x is mirrored around the slider's midpoint over 480 units: value 0.5 gives x 0,
	/// value 0 gives 240 and value 1 gives -240.
	/// </summary>
	public void sliderChange () {
        float posPF=(0.5f-sliderPf.value)*480;
        pfBox.localPosition = new Vector2(posPF, pfBox.localPosition.y);
	}
}
