/*
 * Lays out each race track as a stadium-shaped Loop and builds its prefab from that geometry.
 * Loop.Point maps a distance along the driving direction to a centre-line point and heading, and
 * Side offsets from that point. Prefab uses them to place walls, checkpoints, buoys, start slots
 * and the TrackPoints path, with indexDirection setting the order in which buoys and points are
 * stored. Cached builds each named prefab once, and Race assigns a scene's three prefabs to the
 * GameController that RaceUI built.
 */
using System.Collections.Generic;
using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>A closed track: a stadium of two straights and two half circles, driven either way.
    /// Distances u run along the driving direction from the finish line.</summary>
    public class Loop
    {
        public readonly float straight, radius;
        public readonly bool clockwise;

        public Loop(float straight, float radius, bool clockwise)
        {
            this.straight = straight;
            this.radius = radius;
            this.clockwise = clockwise;
        }

        public float Length { get { return 2 * straight + 2 * Mathf.PI * radius; } }

        /// <summary>Centre-line point and driving heading (degrees) at distance u.</summary>
        public Vector3 Point(float u, out float yaw)
        {
            // Clockwise runs the same path backwards: u is negated and wrapped into [0, L), and
            // the heading turns 180. With h half a straight, the segments are the right half of
            // the z = -radius straight, the +x half circle, the whole z = +radius straight, the -x
            // half circle, and the left half back to x 0. For Monza L ≈ 977, h = 150 and each arc
            // ≈ 188.5; clockwise, u = 10 gives s ≈ 967, the last segment, so p = (-10, 0, -60) and
            // yaw 270.
            float L = Length, s = Mathf.Repeat(clockwise ? -u : u, L), h = straight / 2, arc = Mathf.PI * radius;
            Vector3 p;
            if (s < h) { p = new Vector3(s, 0, -radius); yaw = 90; }
            else if (s < h + arc)
            {
                float t = (s - h) / radius;
                p = new Vector3(h + radius * Mathf.Sin(t), 0, -radius * Mathf.Cos(t));
                // Over a half circle t runs from 0 to π, so the heading turns from 90 down to -90,
                // which points the same way as 270.
                yaw = 90 - t * Mathf.Rad2Deg;
            }
            else if (s < 3 * h + arc) { p = new Vector3(h - (s - h - arc), 0, radius); yaw = 270; }
            else if (s < 3 * h + 2 * arc)
            {
                float t = (s - 3 * h - arc) / radius;
                p = new Vector3(-h - radius * Mathf.Sin(t), 0, radius * Mathf.Cos(t));
                yaw = 270 - t * Mathf.Rad2Deg;
            }
            else { p = new Vector3(-h + (s - 3 * h - 2 * arc), 0, -radius); yaw = 90; }
            if (clockwise) yaw += 180;
            return p;
        }

        public Vector3 Point(float u)
        {
            float yaw;
            return Point(u, out yaw);
        }

        /// <summary>A point beside the centre line: positive offsets lie to the driver's right.</summary>
        public Vector3 Side(float u, float offset, float height)
        {
            float yaw;
            Vector3 p = Point(u, out yaw);
            // Yaw 90 turns right to -z, so on Monza's first straight Side(0, 5, 1) gives (0, 1,
            // -65), away from the centre; clockwise flips the heading, so positive offsets there
            // point toward the centre.
            return p + Quaternion.Euler(0, yaw, 0) * Vector3.right * offset + Vector3.up * height;
        }
    }

    /// <summary>Track prefabs and race scenes.</summary>
    public static class Tracks
    {
        /// <summary>
        /// GridDistance is the u of the front grid row; walls stand 2 beyond each edge of Width.
        /// </summary>
        public const float GridDistance = 30f, Width = 16f, CarHeight = 0.3f;
        const int CheckpointCount = 8;

        public static readonly Loop Monza = new Loop(300, 60, false), MonzaReversed = new Loop(300, 60, true);
        public static readonly Loop Canyon = new Loop(260, 70, false), CanyonReversed = new Loop(260, 70, true);
        public static readonly Loop Country = new Loop(400, 80, false), CountryReversed = new Loop(400, 80, true);

        public static Loop For(TrackInfo info)
        {
            switch (info.track)
            {
                case TrackInfo.Track.Canyon: return info.reversed ? CanyonReversed : Canyon;
                case TrackInfo.Track.Country: return info.reversed ? CountryReversed : Country;
                default: return info.reversed ? MonzaReversed : Monza;
            }
        }

        /// <summary>A track prefab. Buoys and waypoints are stored along indexDirection (+1 the
        /// driving direction, -1 against it), as the track's AI and ranking expect; startBuoy is
        /// the buoy at the grid.</summary>
        static GameObject Prefab(string name, Loop loop, int indexDirection, int buoyCount, int startBuoy, PhysicMaterial wall, bool arrows)
        {
            return Engine.Asset(() =>
            {
                float L = loop.Length;
                var go = new GameObject(name);
                var track = go.AddComponent<TrackController>();
                track.isReverse = indexDirection < 0;
                track.lapCount = 3;
                // The last checkpoint is the finish line; it is not counted among those to pass.
                track.checkpointCount = CheckpointCount - 1;

                var ground = Obj("Ground", go.transform, 0, -0.5f);
                // The ground box reaches 40 beyond the loop on every side, 500 × 200 on Monza,
                // with its centre 0.5 below road height.
                Box(ground, loop.straight + 2 * loop.radius + 80, 1, 2 * loop.radius + 80);

                var walls = Obj("Walls", go.transform, 0, 0);
                // Walls are straight 20-unit chords, the last one cut off at L, and the u < L - 1
                // bound drops a final piece shorter than 1. Each stands 10 to either side of the
                // centre line with its centre 1 up, turned along its chord and sized to its
                // length.
                for (float u = 0; u < L - 1; u += 20)
                    foreach (int side in new[] { -1, 1 })
                    {
                        Vector3 a = loop.Side(u, side * (Width / 2 + 2), 1), b = loop.Side(Mathf.Min(u + 20, L), side * (Width / 2 + 2), 1);
                        var w = Obj("Wall", walls.transform, (a + b) / 2);
                        w.transform.rotation = Quaternion.LookRotation(b - a);
                        Box(w, 1, 2, (b - a).magnitude).sharedMaterial = wall;
                    }

                var checkpoints = Obj("Checkpoints", go.transform, 0, 0);
                track.checkpoints = new TrackCheckpoint[CheckpointCount];
                for (int i = 0; i < CheckpointCount; i++)
                {
                    // Checkpoint 7 is at u 0. Checkpoints 0 to 6 start 20 past the grid and share
                    // the rest evenly, on Monza 50 + i × 132.4, so they run from 50 to about 844.6
                    // in the loop's driving direction whatever indexDirection is.
                    float u = i == CheckpointCount - 1 ? 0 : GridDistance + 20 + i * (L - GridDistance - 20) / (CheckpointCount - 1);
                    float yaw;
                    var cp = Obj("Checkpoint" + i, checkpoints.transform, loop.Point(u, out yaw) + Vector3.up * 3);
                    cp.transform.rotation = Quaternion.Euler(0, yaw, 0);
                    Box(cp, Width + 6, 6, 1).isTrigger = true;
                    track.checkpoints[i] = cp.AddComponent<TrackCheckpoint>();
                }

                var buoys = Obj("Buoys", go.transform, 0, 0);
                track.buoys = new Transform[buoyCount];
                for (int i = 0; i < buoyCount; i++)
                {
                    // Buoy startBuoy lands at the grid and the others step L / buoyCount along
                    // indexDirection; on Canyon, stored with -1, buoy 244 is about 3.2 behind the
                    // grid (L ≈ 959.8 over 300 buoys).
                    float yaw, u = GridDistance + (i - startBuoy) * indexDirection * L / buoyCount;
                    var buoy = Obj("Buoy" + i, buoys.transform, loop.Point(u, out yaw) + Vector3.up * CarHeight);
                    buoy.transform.rotation = Quaternion.Euler(0, yaw, 0);
                    track.buoys[i] = buoy.transform;
                }

                var starts = Obj("StartLocations", go.transform, 0, 0);
                track.startLocations = new Transform[4];
                for (int i = 0; i < 4; i++)
                {
                    // i / 2 is integer division, so slots 0 and 1 share the row at u 30 and slots
                    // 2 and 3 the row at 20, with even slots at offset -3 and odd slots at +3;
                    // Point is called here only for the heading.
                    float yaw, u = GridDistance - (i / 2) * 10;
                    loop.Point(u, out yaw);
                    var start = Obj("Start" + i, starts.transform, loop.Side(u, i % 2 == 0 ? -3 : 3, CarHeight));
                    start.transform.rotation = Quaternion.Euler(0, yaw, 0);
                    track.startLocations[i] = start.transform;
                }

                // The group is itself the path's first point, so it sits on its first child.
                int pointCount = (int)(L / 10);
                // The path starts at u = L / 2, opposite the finish line, with (int)(L / 10)
                // points (97 on Monza), each L / pointCount apart along indexDirection; positions
                // are given as offsets from the group.
                var points = Obj("TrackPoints", go.transform, loop.Point(L / 2));
                points.tag = "TrackPoints";
                for (int i = 0; i < pointCount; i++)
                    Obj("Point" + i, points.transform, loop.Point(L / 2 + i * indexDirection * L / pointCount) - points.transform.position);

                if (arrows)
                {
                    var arrow = Obj("Arrows", go.transform, 0, 0);
                    Render(arrow, Mat("Arrows", Color.white));
                    arrow.AddComponent<CountryTrackArrows>().arrows = arrow.GetComponent<Renderer>().sharedMaterial;
                }
                return go;
            });
        }

        /// <summary>
        /// Created lazily by Wall and then reused by every track prefab.
        /// </summary>
        static PhysicMaterial wall;
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>The wall material that walls and the race's GameController share.</summary>
        public static PhysicMaterial Wall { get { return wall ?? (wall = new PhysicMaterial("Wall")); } }

        static GameObject Cached(string name, Loop loop, int indexDirection, int buoyCount, int startBuoy, bool arrows)
        {
            GameObject prefab;
            // Only the name is the key, so a second call with the same name but other arguments
            // gets the first prefab back.
            if (!prefabs.TryGetValue(name, out prefab))
                prefabs[name] = prefab = Prefab(name, loop, indexDirection, buoyCount, startBuoy, Wall, arrows);
            return prefab;
        }

        /// <summary>Monza, Canyon or Country: the race UI with the normal, reversed and tutorial
        /// prefabs of the track. Canyon stores its data against its normal driving direction.</summary>
        public static void Race(string scene, bool debug)
        {
            var control = RaceUI.Build(debug);
            switch (scene)
            {
                case "Canyon":
                    // Canyon's normal prefab stores buoys and points against the driving direction
                    // and its reversed one along it; both put buoy 243 at the grid.
                    control.normalTrackPrefab = Cached("CanyonTrack", Canyon, -1, 300, 243, false);
                    control.reverseTrackPrefab = Cached("CanyonTrackReversed", CanyonReversed, 1, 300, 243, false);
                    // Tutorial prefabs repeat the normal arguments under their own name, so they
                    // are cached and built as separate objects.
                    control.tutorialPrefab = Cached("CanyonTutorial", Canyon, -1, 300, 243, false);
                    break;
                case "Country":
                    control.normalTrackPrefab = Cached("CountryTrack", Country, 1, 450, 427, true);
                    // Only Country's reversed layout uses a different start buoy, 355 instead of
                    // 427.
                    control.reverseTrackPrefab = Cached("CountryTrackReversed", CountryReversed, -1, 450, 355, true);
                    control.tutorialPrefab = Cached("CountryTutorial", Country, 1, 450, 427, true);
                    break;
                default:
                    control.normalTrackPrefab = Cached("MonzaTrack", Monza, 1, 200, 0, false);
                    control.reverseTrackPrefab = Cached("MonzaTrackReversed", MonzaReversed, -1, 200, 0, false);
                    control.tutorialPrefab = Cached("MonzaTutorial", Monza, 1, 200, 0, false);
                    break;
            }
        }
    }
}
