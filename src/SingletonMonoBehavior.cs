/*
 * Gives a MonoBehaviour subclass one shared instance. Instance adopts an existing component from
 * the scene or creates a new GameObject to hold one, and Awake removes any other copy.
 */
using UnityEngine;

public class SingletonMonoBehavior<T> : MonoBehaviour
       where T : MonoBehaviour
{
    private static T _Instance;

    public static T Instance {
        get {
            if (_Instance == null)
            {
                _Instance = (T)FindObjectOfType(typeof(T));

                if (_Instance == null)
                {
                    GameObject gameObj = new GameObject(typeof(T).Name);
                    _Instance = gameObj.AddComponent<T>();
                }
            }
            return _Instance;
        }
    }

    protected virtual void Awake()
    {
        // If nothing is registered yet, reading Instance here can adopt this very component; any
        // other copy loses both the component and its GameObject.
        if (this != SingletonMonoBehavior<T>.Instance)
        {
            GameObject gameObj = this.gameObject;
            Destroy(this);
            Destroy(gameObj);
            Debug.LogWarning("has instance destory " + typeof(T).Name);
        }

    }
}
