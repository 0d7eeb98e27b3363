using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>The Desert scene: an open plain with 21 checkpoint rings, of which each layout
    /// variant visits its own group in its own order.</summary>
    public static class Desert
    {
        /// <summary>Checkpoint k (one-based) on a 7 by 3 grid, 100 m apart.</summary>
        public static Vector3 Checkpoint(int k)
        {
            return new Vector3((k - 1) % 7 * 100 - 300, Tracks.CarHeight, (k - 1) / 7 * 100 - 100);
        }

        /// <summary>Where AICar puts each variant's extra points under the track, and the first
        /// two checkpoints of that variant's group, between which the points lie.</summary>
        static readonly Vector3[] offsets = { new Vector3(60.15948f, -45.32373f, -132.0386f), new Vector3(-60.65009f, 27.6035f, 24.47513f), new Vector3(29.64563f, -84.46387f, 101.8057f) };
        static readonly int[,] firstLegs = { { 1, 2 }, { 10, 11 }, { 2, 3 } };

        /// <summary>Opponents' extra points for a variant: named to sort between the first two
        /// checkpoints of the route, a little off the straight line.</summary>
        public static GameObject ExtraPoints(int variant)
        {
            var go = new GameObject("DesertExtraPoints_" + variant);
            Vector3 a = Checkpoint(firstLegs[variant - 1, 0]), b = Checkpoint(firstLegs[variant - 1, 1]);
            for (int i = 1; i <= 2; i++)
            {
                Vector3 world = Vector3.Lerp(a, b, i / 3f) + new Vector3(0, 0, 10);
                var point = Obj("Point00" + (char)('a' + i - 1), go.transform, world - offsets[variant - 1]);
                point.tag = "TrackSinglePoints";
            }
            return go;
        }

        public static void Scene(bool debug)
        {
            var go = new GameObject("DesertTrack") { tag = "TrackPoints" };
            var track = go.AddComponent<DesertTrackController>();
            track.lapCount = 1;
            Box(Obj("Ground", go.transform, 0, -0.5f), 1000, 1, 700);
            track.checkpoints = new TrackCheckpoint[21];
            var ringMat = Mat("Ring", Color.white);
            for (int k = 1; k <= 21; k++)
            {
                var cp = Obj("Checkpoint" + k, go.transform, Checkpoint(k));
                Box(cp, 14, 10, 14).isTrigger = true;
                var checkpoint = cp.AddComponent<DesertTrackCheckpoint>();
                checkpoint.ring = Render(Obj("Ring", cp.transform, 0, 3), ringMat);
                track.checkpoints[k - 1] = checkpoint;
            }
            track.buoys = new Transform[8];
            int[] buoyAt = { 1, 4, 7, 10, 13, 16, 19, 21 };
            for (int i = 0; i < buoyAt.Length; i++)
                track.buoys[i] = Obj("Buoy" + i, go.transform, Checkpoint(buoyAt[i]) + new Vector3(0, 0, -20)).transform;
            track.startPositions = Obj("StartPositions", go.transform, 0, Tracks.CarHeight, -250);
            track.startLocations = new Transform[4];
            for (int i = 0; i < 4; i++)
                track.startLocations[i] = Obj("Start" + i, track.startPositions.transform, i % 2 == 0 ? -3 : 3, 0, -(i / 2) * 10).transform;
            track.arrowPrefab = Engine.Asset(() =>
            {
                var arrow = new GameObject("DesertArrow");
                Render(arrow, Mat("Arrow", Color.white));
                arrow.AddComponent<DesertArrow>().followHeight = 4;
                return arrow;
            });
            RaceUI.Build(debug).track = track;
        }
    }
}
