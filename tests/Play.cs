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
        public static void ToMenu()
        {
            Sandbox.Boot();
            Do("wait 1", "tap Accept", "wait 8");
            Assert.Equal("Main", Application.loadedLevelName);
        }

        /// <summary>Loads a race as the menu does, past the training races.</summary>
        public static void Race(TrackInfo.Track track, bool reversed = false, int opponents = 3, CarModel car = CarModel.Porsche911GT3, int param = 0)
        {
            ToMenu();
            PlayerData.trainingRaces = 0;
            Global.raceData = new RaceData(new CarInfo(car, 1), opponents);
            Global.raceData.trackInfo = new TrackInfo(track, reversed, true);
            Global.raceData.trackInfo.additionalParam = param;
            Application.LoadLevel(track.ToString());
            Engine.Step();
        }

        public static Car Player { get { return GameController.instance.cars[0]; } }

        public static TrackController.PlayerProgress Progress(int car = 0)
        {
            return GameController.instance.track.playerProgresses[car];
        }

        /// <summary>Holds the throttle and tilts toward a point of the centre line ahead until the
        /// player finishes, or the time runs out.</summary>
        public static void DriveToFinish(float seconds = 90)
        {
            Loop loop = Tracks.For(Global.raceData.trackInfo);
            Do("press Throttle");
            for (int frame = 0; frame < seconds * 60 && !Progress().finished; frame++)
            {
                Transform car = Player.transform;
                float best = 0, bestDistance = float.MaxValue;
                for (float u = 0; u < loop.Length; u += 2)
                {
                    float d = (loop.Point(u) - car.position).sqrMagnitude;
                    if (d < bestDistance) { bestDistance = d; best = u; }
                }
                Vector3 to = loop.Point(best + 20) - car.position;
                float angle = Mathf.Atan2(Vector3.Dot(to, car.right), Vector3.Dot(to, car.forward));
                Input.Tilt(Mathf.Clamp(angle * 0.8f, -0.45f, 0.45f));
                Engine.Step();
            }
            Do("release Throttle");
        }
    }
}
