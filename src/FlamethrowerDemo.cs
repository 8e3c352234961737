/*
 * Drives the flamethrower effect on this object's EffectProjectedBehaviour from mouse events. A
 * press starts it aimed from this object at the cursor's hit point, or with no direction when
 * nothing is hit. In the aimed case, a coroutine keeps updating the direction while the button is
 * held. Release stops the effect and nulls the reference, which also ends that coroutine.
 */
using UnityEngine;
using System.Collections;

public class FlamethrowerDemo : MonoBehaviour
{
    EffectProjectedBehaviour _effectBehaviour;
	
    void Start()
    {
        EventManager.Instance.RegisterCallback(EventManager.EventID.MOUSE_DOWN, HandleMouseDownCallback);
        EventManager.Instance.RegisterCallback(EventManager.EventID.MOUSE_UP, HandleMouseUpCallback);
    }

    void HandleMouseDownCallback(EventManager.EventID eventID)
    {
        // Looked up again on every press since release clears it.
        _effectBehaviour = GetComponent<EffectProjectedBehaviour>();

        if (InputManager.s_hitInfo.collider == null)
        {
            _effectBehaviour.StartEffect();
        }
        else
        {
            _effectBehaviour.StartEffect(InputManager.s_hitInfo.point - transform.position);
            StartCoroutine(UpdateDirection());
        }
    }

    void HandleMouseUpCallback(EventManager.EventID eventID)
    {
        // A release with no press before it (the demo began mid-press) has nothing to stop.
        if (_effectBehaviour == null) return;
        _effectBehaviour.StopEffect();
        _effectBehaviour = null;
    }

    IEnumerator UpdateDirection()
    {
        // Stops once the release handler sets the reference to null.
        while (_effectBehaviour != null)
        {
            if (InputManager.s_hitInfo.collider != null)
            {
                _effectBehaviour._effectDirection = InputManager.s_hitInfo.point - transform.position;
            }

            yield return null;
        }
    }

    void OnDisable()
    {
        if (Application.isPlaying == true)
        {
            EventManager.Instance.UnregisterCallback(EventManager.EventID.MOUSE_DOWN, HandleMouseDownCallback);
            EventManager.Instance.UnregisterCallback(EventManager.EventID.MOUSE_UP, HandleMouseUpCallback);
        }
    }
}
