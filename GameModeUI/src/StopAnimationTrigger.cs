/*
 * Exposes a public method that invokes a UnityEvent assigned in the Inspector.
 */
using UnityEngine;
using UnityEngine.Events;

public class StopAnimationTrigger : MonoBehaviour
{
    [SerializeField]
    private UnityEvent callback;

    public void AfterStopAnimation()
    {
        if (null != this.callback)
        {
            this.callback.Invoke();
        }
    }

}
