/*
 * Fires the projectile effect on this object's EffectProjectileBehaviour while the button is held,
 * aimed from this object toward the point under the cursor. A press with no hit starts it with no
 * direction. Otherwise a coroutine re-aims it each frame. Release stops the effect and clears the
 * cached behaviour, which ends the aiming loop at its next check.
 */
using UnityEngine;
using System.Collections;

public class FireballDemo : MonoBehaviour
{
    EffectProjectileBehaviour _effectBehaviour;

    void Start()
    {
        EventManager.Instance.RegisterCallback(EventManager.EventID.MOUSE_DOWN, HandleMouseDownCallback);
        EventManager.Instance.RegisterCallback(EventManager.EventID.MOUSE_UP, HandleMouseUpCallback);
    }

    void HandleMouseDownCallback(EventManager.EventID eventID)
    {
        // Fetched on each press, because release sets the field back to null.
        _effectBehaviour = GetComponent<EffectProjectileBehaviour>();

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
        // Ends on the first frame after the release handler clears the field.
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
