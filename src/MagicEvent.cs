/*
 * Forwards Unity lifecycle and 2D or 3D collision-enter and collision-exit callbacks to
 * serializable UnityEvent fields, so actions can be wired in the Inspector. The collision data is
 * dropped: listeners receive no arguments.
 */
using UnityEngine;
using UnityEngine.Events;

public class MagicEvent : MonoBehaviour
{
    public EventHandler OnEnableThis;
    public EventHandler OnDisableThis;
    public EventHandler OnAwakeThis;
    public EventHandler OnStartThis;
    public EventHandler OnCollisionEnter2DThis;
    public EventHandler OnCollisionExit2DThis;
    public EventHandler OnCollisionEnterThis;
    public EventHandler OnCollisionExitThis;

    private void OnEnable()
    {
        OnEnableThis.Invoke();
    }

    private void OnDisable()
    {
        OnDisableThis.Invoke();
    }

    private void Awake()
    {
        OnAwakeThis.Invoke();
    }

    private void Start()
    {
        OnStartThis.Invoke();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        OnCollisionEnter2DThis.Invoke();
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        OnCollisionExit2DThis.Invoke();
    }

    private void OnCollisionEnter(Collision collision)
    {
        OnCollisionEnterThis.Invoke();
    }   

    private void OnCollisionExit(Collision collision)
    {
        OnCollisionExitThis.Invoke();
    }

    /// <summary>
    /// A concrete, non-generic subclass marked Serializable, so Unity can show and save these
    /// events in the Inspector.
    /// </summary>
    [System.Serializable]
    public class EventHandler : UnityEvent
    {

    }
}
