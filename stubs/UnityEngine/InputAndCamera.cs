// Stand-in for the game engine (UnityEngine): cameras and their projections, input injected by the
// host for the next frame (touches, mouse following the first touch, keys, tilt), mouse messages
// and immediate-mode GUI buttons.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float depth;
        public int eventMask = -1;
        public int cullingMask = -1;

        /// <summary>
        /// Always the screen's width over its height, and read-only here; Unity's aspect can be set
        /// and follows the camera's viewport rect.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            get
            {
                foreach (var cam in Engine.cameras)
                    if (cam.enabled && cam.go.activeInHierarchy && cam.go.tag == "MainCamera") return cam;
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get { return Engine.cameras.FindAll(c => c.enabled && c.go.activeInHierarchy).ToArray(); }
        }

        /// <summary>Offset from the camera, in its own axes, of a screen point at depth 1 (or the
        /// orthographic plane).</summary>
        Vector3 Spread(Vector3 screen)
        {
            // Screen points are mapped across the whole screen here; Unity maps them through the
            // camera's own viewport rect.
            float nx = screen.x / Screen.width * 2f - 1f, ny = screen.y / Screen.height * 2f - 1f;
            if (orthographic) return new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, 0);
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector3(nx * tan * aspect, ny * tan, 1);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 s = Spread(position);
            Quaternion rot = transform.rotation;
            if (orthographic)
                return new Ray(transform.position + rot * new Vector3(s.x, s.y, nearClipPlane), rot * Vector3.forward);
            Vector3 dir = rot * s;
            return new Ray(transform.position + dir * nearClipPlane, dir);
        }

        /// <summary>z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 s = Spread(position);
            Vector3 local = orthographic ? new Vector3(s.x, s.y, position.z) : s * position.z;
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float nx, ny;
            if (orthographic)
            {
                nx = local.x / (orthographicSize * aspect);
                ny = local.y / orthographicSize;
            }
            else
            {
                float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
                nx = local.x / (local.z * tan * aspect);
                ny = local.y / (local.z * tan);
            }
            return new Vector3((nx + 1) / 2 * Screen.width, (ny + 1) / 2 * Screen.height, local.z);
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// Only None and Escape are defined; Unity's KeyCode lists the whole keyboard and the mouse and
    /// joystick buttons.
    /// </summary>
    public enum KeyCode { None = 0, Escape = 27 }

    public class Gyroscope
    {
        public Vector3 gravity;
        public bool enabled;
        public float updateInterval;
    }

    public static class Input
    {
        class Finger
        {
            public int id;
            public Vector2 position;
            public bool began, moved, ended;
        }

        static readonly List<Finger> fingers = new List<Finger>();
        static readonly List<Touch> touches = new List<Touch>();
        static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static int nextFingerId;
        static bool mouseDown;
        static readonly Gyroscope gyroscope = new Gyroscope();

        public static bool multiTouchEnabled = true;
        public static Vector3 acceleration = new Vector3(0, -1, 0);
        public static Vector3 mousePosition;

        public static Gyroscope gyro { get { return gyroscope; } }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        // ---- the host's side: what happens in the next frame ----

        /// <summary>A finger touches the screen; returns its id.</summary>
        public static int PressFinger(Vector2 position)
        {
            var f = new Finger { id = nextFingerId++, position = position, began = true };
            fingers.Add(f);
            return f.id;
        }

        public static void MoveFinger(int id, Vector2 position)
        {
            var f = fingers.Find(x => x.id == id);
            if (f != null) { f.position = position; f.moved = true; }
        }

        public static void LiftFinger(int id)
        {
            var f = fingers.Find(x => x.id == id);
            if (f != null) f.ended = true;
        }

        public static void PressKey(KeyCode key) { nextKeys.Add(key); }

        /// <summary>Tilts the device: the accelerometer's and the gyroscope's gravity x.</summary>
        public static void Tilt(float x)
        {
            acceleration = new Vector3(x, acceleration.y, acceleration.z);
            gyroscope.gravity = new Vector3(x, -1, 0);
        }

        internal static void BeginFrame()
        {
            touches.Clear();
            foreach (var f in fingers)
                touches.Add(new Touch
                {
                    fingerId = f.id,
                    position = f.position,
                    phase = f.began ? TouchPhase.Began : f.ended ? TouchPhase.Ended : f.moved ? TouchPhase.Moved : TouchPhase.Stationary
                });
            if (!multiTouchEnabled && touches.Count > 1) touches.RemoveRange(1, touches.Count - 1);
            mouseDown = touches.Count > 0 && touches[0].phase == TouchPhase.Began;
            if (touches.Count > 0) mousePosition = touches[0].position;
            fingers.RemoveAll(f => f.ended && !f.began);
            foreach (var f in fingers) f.began = f.moved = false;
            keysDown.Clear();
            keysDown.UnionWith(nextKeys);
            nextKeys.Clear();
        }

        /// <summary>A press sends OnMouseDown to the nearest collider under the pointer, seen through
        /// an enabled camera whose event mask takes its layer.</summary>
        internal static void SendMouseEvents()
        {
            // Only OnMouseDown is sent, once, on the frame the first touch begins; Unity also
            // sends OnMouseUp, OnMouseUpAsButton, OnMouseDrag, OnMouseEnter, OnMouseOver and
            // OnMouseExit.
            if (!mouseDown) return;
            var cams = Engine.cameras.FindAll(c => c.enabled && c.go.activeInHierarchy && c.eventMask != 0);
            cams.Sort((a, b) => b.depth.CompareTo(a.depth));
            foreach (var cam in cams)
            {
                RaycastHit hit;
                if (Physics.Raycast(cam.ScreenPointToRay(mousePosition), out hit, float.PositiveInfinity, cam.eventMask & cam.cullingMask))
                {
                    hit.collider.gameObject.SendMessage("OnMouseDown");
                    return;
                }
            }
        }
    }

    public static class GUI
    {
        static Vector2? click, nextClick;

        /// <summary>The host clicks at a GUI point (y runs down from the top) in the next frame.</summary>
        public static void Click(Vector2 guiPoint) { nextClick = guiPoint; }

        internal static void BeginFrame()
        {
            click = nextClick;
            nextClick = null;
        }

        internal static void EndFrame() { click = null; }

        public static bool Button(Rect position, string text)
        {
            // True whenever the host's click for this frame lies inside the rect; Unity's button
            // returns true on mouse release over it, after a press inside it.
            return click.HasValue && position.Contains(click.Value);
        }

        /// <summary>
        /// Ignores input and returns text unchanged; Unity's returns the text as the user edited
        /// it.
        /// </summary>
        public static string TextField(Rect position, string text, int maxLength) { return text; }
    }
}
