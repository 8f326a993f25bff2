// Stand-in of the Unity engine: UI, events, pointer handlers and scene loading, with only the
// members the game's scripts and the start call.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(l => l());
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>A load takes effect at the end of the frame: every object goes but those kept by
    /// DontDestroyOnLoad, the scene's builder makes the new ones, then they all Awake, then Start,
    /// so a player's first touch finds the scene started.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.loading = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Host.scene };
    }
}
