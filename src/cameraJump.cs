/*
 * Makes a camera's field of view pulse with the bass of the object named "music". Once begin has
 * run, FixedUpdate reads the audio spectrum and sets a target field of view, and Update eases the
 * camera toward it. stop ends the effect and restores the field of view recorded at Start.
 */
using UnityEngine;

public class cameraJump : MonoBehaviour {

    public Camera camera;
    public float strenge;
    public float smoothTime = 0.3f;
    private float velocity;
    private bool beginDO;
    private float cameraCount;
    [HideInInspector]
    public float[] spectrumData = new float[64];
    public float jumpCount = 1.0F;
    private AudioSource AS;
    private float cameraCountTemp;


	// Use this for initialization
	void Start () {
        cameraCountTemp = camera.fieldOfView;
	}
    public void begin()
    {
        beginDO = true;
        // The audio source is looked up here, so FixedUpdate must not run its spectrum read before
        // begin has been called.
        AS = GameObject.Find("music").GetComponent<AudioSource>();
    }
    public void stop()
    {
        beginDO = false;
        camera.fieldOfView = cameraCountTemp;
        // Clearing the SmoothDamp velocity keeps leftover motion from carrying into the next
        // begin.
        velocity = 0;
    }
	// Update is called once per frame
	void Update () {
        if (!beginDO)
        {
            return;
        }
        camera.fieldOfView = Mathf.SmoothDamp(camera.fieldOfView, cameraCount, ref velocity, smoothTime);
    }
    void FixedUpdate()
    {
        if (!beginDO)
        {
            return;
        }
        AS.GetSpectrumData(spectrumData, 0, FFTWindow.BlackmanHarris);
        // Example: base 60, strenge 20 and a bin-0 value of 0.5 above jumpCount give a target of
        // 50, which zooms in. Below the threshold the target returns to the base.
        if (spectrumData[0] > jumpCount)
        {
            cameraCount = cameraCountTemp - spectrumData[0] * strenge;
        }
        else
        {
            cameraCount = cameraCountTemp;
        }
    }
}
