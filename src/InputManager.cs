/*
 * Samples the mouse once per frame in an endless coroutine. It publishes the results in static
 * fields that the demo scripts read. Left-button presses and releases become MOUSE_DOWN and
 * MOUSE_UP events on EventManager. Each frame it casts a ray from the main camera through the
 * cursor against the culling mask layers, stores the hit, and moves the optional dot marker to the
 * hit point in place of the hidden system cursor.
 */
using UnityEngine;
using System.Collections;

public class InputManager : MonoBehaviour
{
    public static Vector3   s_mousePosition         = Vector3.zero;
    public static Vector3 	s_mouseScreenDelta    	= Vector3.zero;
    public static Vector3 	s_mouseWorldDelta     	= Vector3.zero;
    public static RaycastHit s_hitInfo              = new RaycastHit();

    public LayerMask 		_cullingMask;
    public Transform        _dot;

    private Ray				_screenRay;

    void Start()
    {
        // instantiate mouse dot
        if (_dot != null)
        {
            // Replaces the prefab reference with the spawned instance, which is what gets moved
            // each frame.
            _dot = (Transform)Instantiate(_dot, transform.position, Quaternion.identity);
        }

        Screen.showCursor = false;

        StartCoroutine(ProcessInput());
    }

    IEnumerator ProcessInput()
    {
        Vector3 lastMousePosition = Input.mousePosition;
        // Starts at the origin, so the first frame's world delta equals that frame's hit point.
        Vector3 lastMouseWorldPosition = Vector3.zero;

        while (true == true)
        {
            s_mousePosition = Input.mousePosition;
            // The pixel change scaled by this frame's duration.
            s_mouseScreenDelta = (s_mousePosition - lastMousePosition) * Time.deltaTime;

            _screenRay = Camera.mainCamera.ScreenPointToRay(s_mousePosition);

            Physics.Raycast(_screenRay, out s_hitInfo, Mathf.Infinity, _cullingMask);
            s_mouseWorldDelta = s_hitInfo.point - lastMouseWorldPosition;

            if (_dot != null)
            {
                _dot.position = s_hitInfo.point;
            }

            lastMousePosition = Input.mousePosition;
            lastMouseWorldPosition = s_hitInfo.point;

            if (Input.GetMouseButtonDown(0) == true)
            {
                EventManager.Instance.PostEvent(EventManager.EventID.MOUSE_DOWN);
            }

            if (Input.GetMouseButtonUp(0) == true)
            {
                EventManager.Instance.PostEvent(EventManager.EventID.MOUSE_UP);
            }

            yield return null;
        }
    }
}
