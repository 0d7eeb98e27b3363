/*
 * Runs text commands one line at a time and turns each one into simulated input: finger touches,
 * the Escape key, tilt, GUI clicks and a network switch. After each input change, Engine.Step is
 * called before the next command. Find locates a collider by its object name, and TouchPoint picks
 * a screen point where a ray from a camera hits that collider before anything else. Show reports
 * the scene name, the visible texts and the names that can be touched. The held field keeps a
 * pressed finger between a press or drag and the matching release.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>The player's commands: touches on named objects, keys, tilt, GUI clicks, the
    /// network, waiting and looking at the screen.</summary>
    public class Commands
    {
        readonly TextWriter output;
        /// <summary>
        /// Maps an object name to the finger id from Input.PressFinger. Press and Drag set it and
        /// Release clears it; pressing the same name twice overwrites the entry, and the first
        /// finger can then no longer be released by name.
        /// </summary>
        readonly Dictionary<string, int> held = new Dictionary<string, int>();

        public Commands(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>Runs one command; false once the player quits.</summary>
        public bool Execute(string line)
        {
            // The split gives at most two parts, the command word and everything after it, so
            // "drag Music Slider 0.5" has the argument "Music Slider 0.5".
            var parts = line.Trim().Split(new[] { ' ' }, 2, System.StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # do nothing and keep the session going.
            if (parts.Length == 0 || parts[0].StartsWith("#")) return true;
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "wait": Engine.Run(Number(arg)); break;
                case "tap": Tap(arg); break;
                case "press": Press(arg); break;
                case "release": Release(arg); break;
                case "drag":
                    // The name may contain spaces, so only the last space separates it from the
                    // number.
                    int space = arg.LastIndexOf(' ');
                    Drag(arg.Substring(0, space), Number(arg.Substring(space + 1)));
                    break;
                case "click":
                    var xy = arg.Split(' ');
                    GUI.Click(new Vector2(Number(xy[0]), Number(xy[1])));
                    Engine.Step();
                    break;
                case "key":
                    // Only "escape" is a known key; any other key name is reported as an unknown
                    // command.
                    if (arg != "escape") goto default;
                    Input.PressKey(KeyCode.Escape);
                    Engine.Step();
                    break;
                case "tilt":
                    Input.Tilt(Number(arg));
                    Engine.Step();
                    break;
                case "net":
                    // Any argument other than "off" makes the network reachable.
                    Application.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                    break;
                case "show": output.Write(Show()); break;
                case "quit": return false;
                default: output.WriteLine("unknown command: " + line); break;
            }
            // The session also ends once the game itself has asked to quit.
            return !Application.quitRequested;
        }

        static float Number(string text)
        {
            // The invariant culture makes "0.5" parse the same on every system locale; text that
            // is not a number throws.
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        public void Tap(string name)
        {
            // Down and up each get their own step, so the game sees the press and the lift in
            // separate updates. If Find fails it has already printed why, and nothing is touched.
            Vector2? point = Find(name);
            if (point == null) return;
            int finger = Input.PressFinger(point.Value);
            Engine.Step();
            Input.LiftFinger(finger);
            Engine.Step();
        }

        public void Press(string name)
        {
            Vector2? point = Find(name);
            if (point == null) return;
            // The finger stays down until Release is called with the same name.
            held[name] = Input.PressFinger(point.Value);
            Engine.Step();
        }

        /// <summary>Touches name and slides, held, to the fraction x of the screen's width.</summary>
        public void Drag(string name, float x)
        {
            Vector2? point = Find(name);
            if (point == null) return;
            int finger = Input.PressFinger(point.Value);
            held[name] = finger;
            Engine.Step();
            // Ten equal moves from the touch point to the target: with the touch at x 100 and a
            // screen 1000 wide, x 0.5 gives the target 500, the first move goes to 140 and the
            // tenth to 500, and y never changes. The finger stays down and is recorded in held.
            for (int i = 1; i <= 10; i++)
            {
                Input.MoveFinger(finger, new Vector2(Mathf.Lerp(point.Value.x, x * Screen.width, i / 10f), point.Value.y));
                Engine.Step();
            }
        }

        public void Release(string name)
        {
            int finger;
            if (!held.TryGetValue(name, out finger))
            {
                output.WriteLine("not held: " + name);
                return;
            }
            held.Remove(name);
            Input.LiftFinger(finger);
            Engine.Step();
        }

        Vector2? Find(string name)
        {
            // The first collider with this name, in the order FindObjectsOfType returns them, for
            // which TouchPoint finds a point is the one used.
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                if (collider.gameObject.name != name) continue;
                Vector2? point = TouchPoint(collider);
                if (point != null) return point;
            }
            output.WriteLine("nothing to touch named " + name);
            return null;
        }

        /// <summary>A screen point where a touch lands on this collider and on nothing in front of
        /// it, seen through a camera that shows its layer.</summary>
        public static Vector2? TouchPoint(Collider collider)
        {
            // A disabled collider is never touched.
            if (!collider.enabled) return null;
            var bounds = collider.bounds;
            // Cameras with a higher depth draw on top, so they are tried first.
            foreach (var cam in Camera.allCameras.OrderByDescending(c => c.depth))
            {
                if ((cam.cullingMask & (1 << collider.gameObject.layer)) == 0) continue;
                // The centre is tried first, then four points 30% of the bounds' size away from it
                // towards the corners; a 1.6 by 0.8 box gives offsets of ±0.48 and ±0.24. A
                // collider that is partly covered can still be found.
                foreach (var offset in new[] { Vector3.zero, new Vector3(0.3f, 0.3f, 0), new Vector3(-0.3f, -0.3f, 0), new Vector3(0.3f, -0.3f, 0), new Vector3(-0.3f, 0.3f, 0) })
                {
                    Vector3 screen = cam.WorldToScreenPoint(bounds.center + Vector3.Scale(offset, bounds.size));
                    // A z at or below 0 means the point is behind the camera; points outside the
                    // screen are skipped too.
                    if (screen.z <= 0 || screen.x < 0 || screen.y < 0 || screen.x >= Screen.width || screen.y >= Screen.height) continue;
                    RaycastHit hit;
                    // The ray only hits the layers this camera shows, and it must hit this
                    // collider first, so an 18 by 10 page in front hides the buttons behind it.
                    if (Physics.Raycast(cam.ScreenPointToRay(screen), out hit, float.PositiveInfinity, cam.cullingMask) && hit.collider == collider)
                        return new Vector2(screen.x, screen.y);
                }
            }
            return null;
        }

        /// <summary>The scene, every text shown with its object's name, and what a touch can hit.</summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            sb.Append("scene: ").Append(Application.loadedLevelName).Append('\n');
            foreach (var text in Object.FindObjectsOfType<TextMesh>())
            {
                var r = text.GetComponent<Renderer>();
                // A TextMesh is listed only if it has text and its renderer is enabled or missing.
                if (text.text.Length > 0 && (r == null || r.enabled)) sb.Append("  ").Append(text.name).Append(": ").Append(OneLine(text.text)).Append('\n');
            }
            foreach (var text in Object.FindObjectsOfType<Text>())
                if (text.text.Length > 0) sb.Append("  ").Append(text.name).Append(": ").Append(OneLine(text.text)).Append('\n');
            // A name is listed if its object takes touches and TouchPoint reaches it; Distinct
            // merges objects that share a name.
            var touchable = Object.FindObjectsOfType<Collider>().Where(c => TakesTouch(c.gameObject) && TouchPoint(c) != null).Select(c => c.name).Distinct();
            sb.Append("touch: ").Append(string.Join(", ", touchable)).Append('\n');
            return sb.ToString();
        }

        static string OneLine(string text)
        {
            text = text.Replace("\r", "").Replace("\n", " / ");
            // Longer than 70 characters, the text is cut to 67 characters plus "...", which is 70
            // in all.
            return text.Length > 70 ? text.Substring(0, 67) + "..." : text;
        }

        static bool TakesTouch(GameObject go)
        {
            // The reflection lookup includes non-public OnMouseDown methods, so a private handler
            // also counts.
            return go.GetComponent<Touchable>() != null || go.GetComponent<MultiTouchable>() != null
                || go.GetComponents<MonoBehaviour>().Any(b => b.GetType().GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null);
        }
    }
}
