/*
 * Turns pointer presses and releases on a UI element into two UnityEvents set in the Inspector, so
 * a button can act on press and on release separately (for example, hold-to-act controls).
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class btncontrol : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IPointerExitHandler
{
    /// <summary>
    /// Serialized so listeners can be wired in the Inspector; initialized here so Invoke never
    /// meets a null event.
    /// </summary>
    [SerializeField]
    UnityEvent keyDown = new UnityEvent();
    [SerializeField]
    UnityEvent keyUp = new UnityEvent();

    void Start()
    {
    }

    void Update()
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        keyDown.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        keyUp.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {

    }
}
