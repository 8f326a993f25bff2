/*
 * Plays sounds loaded by name from Resources/sound, keeping the current clip name in the shared
 * str field. Each shortcut method sets str from an inspector string and then calls one of three
 * load-and-play paths. The paths differ only in the AudioSource they use: this object's own, the
 * child named freeCoinS, or the scene object named music. Start begins music track 0 unless gameDO
 * is set.
 */
using UnityEngine;

public class soundResources : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (!gameDO)
        {
            music(0);
        }
    }

    // Update is called once per frame
    void Update()
    {


    }

    public string str;
    public string btnClick;
    public string musicS;

    public string perfectS;
    public string gogoS;
    public string readyS;
    public string freeCoinS;
    public string dieS;

    public bool gameDO;

    AudioClip clip;
    public void play()
    {
        clip = (AudioClip)Resources.Load("sound/" + str, typeof(AudioClip));
        PlayAudioClip();
    }
    public void PlayAudioClip()
    {
        // When no clip matches the name, this logs and returns, and the source keeps whatever it
        // was playing.
        if (clip == null)
        {
            Debug.LogError("1");
            return;
        }
        AudioSource _source = gameObject.GetComponent<AudioSource>();
        if (_source == null)
            _source = gameObject.AddComponent<AudioSource>();
        // Swapping the clip and calling Play stops this source's current sound, so effects played
        // here cut each other off; freeCoin plays on the child's source instead.
        _source.clip = clip;
        _source.Play();
    }



    public void click()
    {
        str = btnClick;
        play();
    }

    public void music(int musicNum)
    {
        // With musicS set to bgm, track 2 loads sound/bgm02, and track 12 gives bgm012, since only
        // a literal 0 is put in front.
        str = musicS + "0" + musicNum;
        musicPlay();
    }
    public void perfect()
    {
        str = perfectS ;
        play();
    }
    public void go()
    {
        str = gogoS;
        play();
    }
    public void ready()
    {
        str = readyS;
        play();
    }
    public void die()
    {
        str = dieS;
        play();
    }
    public void freeCoin()
    {
        str = freeCoinS;
        play2();
    }

    public void play2()
    {
        clip = (AudioClip)Resources.Load("sound/" + str, typeof(AudioClip));
        PlayAudioClip2();
    }
    public void PlayAudioClip2()
    {
        if (clip == null)
        {
            Debug.LogError("1");
            return;
        }
        AudioSource _source = gameObject.transform.Find("freeCoinS").gameObject.GetComponent<AudioSource>();
        // A source created here is added to this object, not to the child, where PlayAudioClip's
        // GetComponent can then pick it up.
        if (_source == null)
            _source = gameObject.AddComponent<AudioSource>();
        _source.clip = clip;
        _source.Play();
    }



    public void musicPlay()
    {
        clip = (AudioClip)Resources.Load("sound/" + str, typeof(AudioClip));
       musicPlayAudioClip();
    }
    public void musicPlayAudioClip()
    {
        if (clip == null)
        {
            Debug.LogError("1");
            return;
        }
        AudioSource _source = GameObject.Find("music").GetComponent<AudioSource>();

        if (_source == null)
            _source = gameObject.AddComponent<AudioSource>();
        _source.clip = clip;
        _source.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
        _source.Play();
    }


}
