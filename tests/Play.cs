using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>A player at the host: the host's own commands, plus a driver that tilts the device
    /// to follow the track.</summary>
    public static class Play
    {
        static readonly Commands commands = new Commands(TextWriter.Null);

        public static void Do(params string[] lines)
        {
            foreach (var line in lines) commands.Execute(line);
        }

        public static string Screen() { return Commands.Show(); }

        public static bool Shows(string text) { return Screen().Contains(text); }

        public static bool Logged(string text) { return Sandbox.Log.Any(l => l.Contains(text)); }

        /// <summary>From a fresh start to the menu: the privacy notice accepted, the entry ad
        /// timed out.</summary>
        public static void ToMenu(bool debug = false)
        {
            Sandbox.Boot(debug);
            Do("wait 1.5", "tap Accept", "wait 8");
            Assert.Equal("Main", Application.loadedLevelName);
        }

        /// <summary>Loads a race as the menu does, past the training races.</summary>
        public static void Race(TrackInfo.Track track, bool reversed = false, int opponents = 3, CarModel car = CarModel.Porsche911GT3, int param = 0, bool tilt = true, bool debug = false, bool equal = false)
        {
            ToMenu(debug);
            PlayerData.trainingRaces = 0;
            Options.SteeringWithGyro = tilt;
            Global.raceData = new RaceData(new CarInfo(car, 1), opponents);
            Global.raceData.trackInfo = new TrackInfo(track, reversed, true);
            Global.raceData.trackInfo.additionalParam = param;
            if (equal) Global.raceData.EqualizeOpponents();
            Load(track.ToString());
        }

        /// <summary>Loads a scene at once, as the game's own synchronous loads do, and wakes it.</summary>
        public static void Load(string scene)
        {
            Application.LoadLevel(scene);
            Engine.Step();
            Engine.Step();
        }

        public static Car Player { get { return GameController.instance.cars[0]; } }

        public static TrackController.PlayerProgress Progress(int car = 0)
        {
            return GameController.instance.track.playerProgresses[car];
        }

        /// <summary>Holds the throttle and tilts toward a point of the centre line (ahead metres
        /// on) until the player finishes or the time runs out; each frame is shown to watch.</summary>
        public static void Drive(float seconds = 90, float ahead = 20, Action watch = null)
        {
            Loop loop = Tracks.For(Global.raceData.trackInfo);
            DriveTo(() =>
            {
                float best = 0, bestDistance = float.MaxValue;
                for (float u = 0; u < loop.Length; u += 2)
                {
                    float d = (loop.Point(u) - Player.transform.position).sqrMagnitude;
                    if (d < bestDistance) { bestDistance = d; best = u; }
                }
                return loop.Point(best + ahead);
            }, seconds, watch);
        }

        public static void DriveTo(Func<Vector3> target, float seconds, Action watch = null)
        {
            Do("press Throttle");
            for (int frame = 0; frame < seconds * 60 && !Progress().finished; frame++)
            {
                Transform car = Player.transform;
                Vector3 to = target() - car.position;
                float angle = Mathf.Atan2(Vector3.Dot(to, car.right), Vector3.Dot(to, car.forward));
                Input.Tilt(Mathf.Clamp(angle * 0.8f, -0.45f, 0.45f));
                Engine.Step();
                if (watch != null) watch();
            }
            Do("release Throttle", "tilt 0");
        }
    }
}
