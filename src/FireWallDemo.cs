/*
 * Turns a mouse drag into a trail of emission points on this object's EffectTrackerBehaviour.
 * InputManager posts press and release through EventManager. A press starts a coroutine that drops
 * a point at the current hit, then adds another each time accumulated world-space cursor travel
 * passes a threshold. A release ends it. A press also starts the activation audio while the effect
 * is active.
 */
using UnityEngine;
using System.Collections;

public class FireWallDemo : MonoBehaviour
{
    EffectTrackerBehaviour _effectBehaviour;
    /// <summary>
    /// Travel needed between points; with per-frame moves of 0.2 the total goes 0.2, 0.4, 0.6, so a
    /// point is added on the third frame.
    /// </summary>
    float _dragThresholdMagnitude = 0.5f;
    /// <summary>
    /// Not reset on release, so travel left over from one drag counts toward the next.
    /// </summary>
    float _dragDistanceMagnitude = 0f;
    bool _tracking;

    void Start()
    {
        _effectBehaviour = GetComponent<EffectTrackerBehaviour>();

        EventManager.Instance.RegisterCallback(EventManager.EventID.MOUSE_DOWN, HandleMouseDownCallback);
        EventManager.Instance.RegisterCallback(EventManager.EventID.MOUSE_UP, HandleMouseUpCallback);
    }

    void HandleMouseDownCallback(EventManager.EventID eventID)
    {
        // track effect
        if (_tracking == false)
        {
            StartCoroutine(MonitorEffectInput());
        }

        // check firewall
        if (_effectBehaviour._active)
        {
            _effectBehaviour.StartActivateAudio();
        }
    }

    void HandleMouseUpCallback(EventManager.EventID eventID)
    {
        // The coroutine stops here, so a press right after starts the only one.
        _tracking = false;
        StopAllCoroutines();
    }

    IEnumerator MonitorEffectInput()
    {
        // tracking
        _tracking = true;

        // first drop point
        if (InputManager.s_hitInfo.collider != null)
        {
            _effectBehaviour.AddEmissionPoint(InputManager.s_hitInfo.point);
        }

        // tracking
        while (_tracking)
        {
            // compute distance magnitude
            _dragDistanceMagnitude += InputManager.s_mouseWorldDelta.magnitude;

            if (_dragDistanceMagnitude > _dragThresholdMagnitude && InputManager.s_hitInfo.collider != null)
            {
                _effectBehaviour.AddEmissionPoint(InputManager.s_hitInfo.point);
                _dragDistanceMagnitude = 0f;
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
