// Stand-in of the Unity engine: sound, animation, camera, colliders and attributes, with only the
// members the game's scripts and the start call. Nothing is rendered, heard or simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public enum AudioVelocityUpdateMode { Auto, Fixed }

    public enum FFTWindow { BlackmanHarris }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public AudioVelocityUpdateMode velocityUpdateMode;
        /// <summary>Stand-in: the band levels the host sets, as the audio device would report them.</summary>
        public float[] bands = new float[0];

        /// <summary>Prints what is played on which object.</summary>
        public void Play() => Console.WriteLine("play " + clip?.name + " on " + gameObject.name);
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            Array.Clear(samples);
            Array.Copy(bands, samples, Math.Min(bands.Length, samples.Length));
        }
    }

    /// <summary>Keeps its parameters; a trigger enters the state of that name and calls
    /// OnStateEnter on the behaviours put on that state.</summary>
    public class Animator : Behaviour
    {
        string state = "";
        Dictionary<string, int> integers = new Dictionary<string, int>();
        readonly Dictionary<string, List<StateMachineBehaviour>> behaviours = new Dictionary<string, List<StateMachineBehaviour>>();

        /// <summary>Stand-in: what the animator asset does, puts a behaviour on a state.</summary>
        public void AddBehaviour(string stateName, StateMachineBehaviour behaviour)
        {
            if (!behaviours.ContainsKey(stateName)) behaviours[stateName] = new List<StateMachineBehaviour>();
            behaviours[stateName].Add(behaviour);
        }
        public void SetTrigger(string name)
        {
            state = name;
            if (behaviours.TryGetValue(name, out var list))
                foreach (StateMachineBehaviour b in list) b.OnStateEnter(this, new AnimatorStateInfo(), 0);
        }
        public void SetInteger(string name, int value) => integers[name] = value;
        internal override Component Copy()
        {
            var a = (Animator)base.Copy();
            a.integers = new Dictionary<string, int>(integers);
            return a;
        }
        /// <summary>What show prints: "animator [off] state name=value ...".</summary>
        public override string ToString() =>
            "animator" + (enabled ? "" : " off") + " " + state + string.Concat(integers.Select(p => " " + p.Key + "=" + p.Value));
    }

    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public class Texture : Object { }

    public class Material
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    /// <summary>Waits seconds of game time in a coroutine.</summary>
    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
