// Stand-in for the Unity engine (UnityEngine): time, application, screen and the device's input.
// Unity itself cannot run here; the host feeds the input for the next frame and the time is
// simulated, 1/60 s a frame, scaled by Time.timeScale.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        const double FrameLength = 1.0 / 60.0;
        internal static double timeValue, fixedTimeValue, realTime;
        static bool inFixed;
        static float frameDelta;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;

        // Inside FixedUpdate the time and delta are the fixed step's, as in Unity.
        public static float time => (float)(inFixed ? fixedTimeValue : timeValue);
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
        public static float realtimeSinceStartup => (float)realTime;

        internal static void Reset()
        {
            timeValue = fixedTimeValue = realTime = 0;
            frameCount = 0;
            frameDelta = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            inFixed = false;
        }

        internal static void NextFrame()
        {
            frameCount++;
            realTime += FrameLength;
            frameDelta = (float)(FrameLength * timeScale);
            timeValue += FrameLength * timeScale;
        }

        internal static void BeginFixed()
        {
            fixedTimeValue += fixedDeltaTime;
            inFixed = true;
        }

        internal static void EndFixed() => inFixed = false;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate;
        public static string loadedLevelName { get; internal set; }
        public static bool isEditor => false;
        public static bool isPlaying => true;

        // The network answers; the genuine-copy check in iPhoneUtils decides.
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        // The folder set by the host in GAME_DATA_DIR, else the current folder.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                return string.IsNullOrEmpty(dir) ? Directory.GetCurrentDirectory() : dir;
            }
        }

        // The scene switches at the end of the frame.
        public static void LoadLevel(string name) => Host.pendingLevel = name;

        public static void OpenURL(string url) => Host.Print("open URL: " + url);

        public static void Quit()
        {
            Host.quitRequested = true;
            Host.Print("quit");
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 960 by 640 pixels in this stub, where Unity reports the actual screen or window
        /// size.
        /// </summary>
        public static int width => 960;
        public static int height => 640;
        public static int sleepTimeout;
        public static bool showCursor = true;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class iPhoneSettings
    {
        public static bool screenCanDarken = true;
    }

    // The licence check: this copy is never a genuine store install.
    public static class iPhoneUtils
    {
        public static bool isApplicationGenuine => false;
    }

    public enum KeyCode
    {
        /// <summary>
        /// The members are numbered in order from zero here, unlike Unity, whose key codes follow
        /// character codes, so a key cast to or from int differs.
        /// </summary>
        None, Space, Return, Escape,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    // The device: the host sets what the next frame sees.
    public static class Input
    {
        const float MouseSensitivity = 0.1f;
        static readonly bool[] buttons = new bool[3], previous = new bool[3], next = new bool[3];
        static Vector3 nextMousePosition, lastMousePosition;
        static float nextWheel, wheel;
        static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        static Touch[] nextTouches = new Touch[0], touches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled;
        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];
        public static bool GetMouseButton(int button) => buttons[button];
        public static bool GetMouseButtonDown(int button) => buttons[button] && !previous[button];
        public static bool GetMouseButtonUp(int button) => !buttons[button] && previous[button];
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        public static float GetAxis(string axis)
        {
            switch (axis)
            {
                case "Mouse X": return (mousePosition.x - lastMousePosition.x) * MouseSensitivity;
                case "Mouse Y": return (mousePosition.y - lastMousePosition.y) * MouseSensitivity;
                case "Mouse ScrollWheel": return wheel;
                // Only the three mouse axes exist here; Unity's default input settings also define
                // axes such as Horizontal and Vertical, which throw in this stub.
                default: throw new ArgumentException("Input Axis " + axis + " is not setup.");
            }
        }

        // Host side: the pointer and buttons hold until changed; the wheel, keys and touches last
        // one frame.
        public static void SetMouse(Vector3 position, bool leftButton)
        {
            nextMousePosition = position;
            next[0] = leftButton;
        }

        public static void SetMouseButton(int button, bool down) => next[button] = down;
        public static void SetWheel(float delta) => nextWheel = delta;
        public static void PressKey(KeyCode key) => nextKeys.Add(key);
        public static void SetTouches(params Touch[] frameTouches) => nextTouches = frameTouches;

        internal static void NextFrame()
        {
            Array.Copy(buttons, previous, 3);
            Array.Copy(next, buttons, 3);
            lastMousePosition = mousePosition;
            mousePosition = nextMousePosition;
            wheel = nextWheel;
            nextWheel = 0;
            keys.Clear();
            keys.UnionWith(nextKeys);
            nextKeys.Clear();
            touches = nextTouches;
            nextTouches = new Touch[0];
        }

        internal static void Reset()
        {
            Array.Clear(buttons, 0, 3);
            Array.Clear(previous, 0, 3);
            Array.Clear(next, 0, 3);
            nextMousePosition = lastMousePosition = mousePosition = Vector3.zero;
            nextWheel = wheel = 0;
            keys.Clear();
            nextKeys.Clear();
            touches = nextTouches = new Touch[0];
        }
    }
}
