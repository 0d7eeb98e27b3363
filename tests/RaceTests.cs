using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>A race from its start to its results.</summary>
    public class RaceTests
    {
        static GameController Control { get { return GameController.instance; } }

        [Fact]
        public void RaceStartsWithGridSkinsCamerasCountdownAndClock()
        {
            if (Sandbox.Run(this)) return;
            Play.Race(TrackInfo.Track.Monza, reversed: true);
            Assert.Equal("MonzaTrackReversed(Clone)", Control.track.name);
            Assert.Equal(4, Control.cars.Length);
            for (int i = 0; i < 4; i++)
                Assert.Equal(Control.track.startLocations[i].position, Control.cars[i].transform.position);
            Assert.Equal("You", Play.Player.playerName);
            var skins = Control.GetComponentInChildren<CarResourceManager>().porsche911Gt3.skins;
            Assert.Same(skins[1], Play.Player.transform.Find("Body").GetComponent<Renderer>().material.mainTexture);
            Assert.Same(Play.Player.transform, Camera.main.GetComponent<CarCameras>().target);

            var shown = new List<string>();
            float loaded = Time.time, started = -1;
            for (int frame = 0; frame < 300; frame++)
            {
                Engine.Step();
                string text = Control.ui.countdown.gameObject.activeSelf ? Control.ui.countdown.GetComponent<TextMesh>().text : "";
                if (text != "" && (shown.Count == 0 || shown.Last() != text)) shown.Add(text);
                if (started < 0 && Play.Player.GetComponent<CarController>().enabled) started = Time.time;
            }
            Assert.Equal(new[] { "3", "2", "1", "GO!" }, shown);
            Assert.InRange(started - loaded, 3.9f, 4.1f);
            Assert.Equal(Time.time - started, Timer.time, 1);
            Assert.Equal(Timer.FormatTime(Timer.time), Control.ui.timeDisplay.text);
        }

        [Fact]
        public void PedalsSliderAndTiltDriveTheCarWithSpeedShownAndSteeringAid()
        {
            if (Sandbox.Run(this)) return;
            Play.Race(TrackInfo.Track.Monza, tilt: false);
            var drive = Play.Player.GetComponent<Drivetrain>();
            var control = Play.Player.GetComponent<CarController>();
            Play.Do("wait 3", "press Throttle", "wait 2");
            float fast = drive.velo;
            Assert.True(fast > 10);
            Assert.Equal(drive.GetDisplaySpeed().ToString(), Control.ui.speedDisplay.speedDisplay.text);
            Assert.InRange(Control.ui.speedDisplay.speedBarMaterial.GetFloat("_Progress"), 0.5f, 0.99f);
            Play.Do("release Throttle", "press Brake", "wait 0.5", "release Brake");
            Assert.True(drive.velo < fast - 5);
            float slower = drive.velo;
            Play.Do("press Handbrake", "wait 0.3", "release Handbrake");
            Assert.True(drive.velo < slower);
            Assert.True(Control.ui.speedDisplay.achievedMaxSpeed >= (int)(fast * 7.2f));

            float yaw = Play.Player.transform.eulerAngles.y;
            Play.Do("press Throttle", "drag SteeringSlider 0.05", "wait 0.5");
            Assert.Equal(-1f, control.steerInput);
            Assert.True(Mathf.DeltaAngle(yaw, Play.Player.transform.eulerAngles.y) < -10);
            Play.Do("release SteeringSlider", "wait 1");
            Assert.Equal(0f, control.steerInput);

            Options.SteeringWithGyro = true;
            Play.Do("tilt 0.3", "wait 0.5");
            Assert.Equal(0.3f / 0.45f, control.steerInput, 2);
            Play.Do("tilt 0", "wait 1");

            // Steering aid: a small turn away from the track is brought back while the throttle is held.
            Transform buoy = Control.track.buoys[Control.track.carsBuoys[0]];
            Play.Player.transform.rotation = buoy.rotation * Quaternion.Euler(0, 4, 0);
            Play.Do("wait 0.5");
            Assert.True(Mathf.Abs(Mathf.DeltaAngle(Control.track.GetTrackAngleForPlayer(), Play.Player.transform.eulerAngles.y)) < 2);
            // A slight left turn that the player steers is not pulled back.
            Play.Do("tilt -0.03", "wait 1");
            float left = Mathf.DeltaAngle(Control.track.GetTrackAngleForPlayer(), Play.Player.transform.eulerAngles.y);
            Assert.True(left < -8, "left " + left);
        }

        [Fact]
        public void OpponentsFinishWithinTheirSpeedLimitsAndReverseWhenStuck()
        {
            if (Sandbox.Run(this)) return;
            Play.Race(TrackInfo.Track.Monza);
            // Held still, an opponent decides to back out; let go, it does.
            var stuck = Control.cars[1];
            stuck.GetComponent<CarController>().Toggle(false);
            for (int frame = 0; frame < 600 && stuck.GetComponent<AICar>().newBrakeVal < 1; frame++) Engine.Step();
            stuck.GetComponent<CarController>().Toggle(true);
            float slowest = 0, fastest = 0;
            for (int frame = 0; frame < 3600 && !Enumerable.Range(1, 3).All(i => Play.Progress(i).finished); frame++)
            {
                Engine.Step();
                slowest = Mathf.Min(slowest, stuck.GetComponent<Drivetrain>().velo);
                foreach (var car in Control.cars.Skip(1)) fastest = Mathf.Max(fastest, car.GetComponent<Drivetrain>().velo);
            }
            Assert.True(slowest < -1, "the stuck car reverses");
            Assert.All(Enumerable.Range(1, 3), i => Assert.True(Play.Progress(i).finished));
            Assert.True(fastest <= 250 / 7.2f + 0.01f);
            Assert.Equal(4, Play.Progress(0).currentPosition);
        }

        [Fact]
        public void CheckpointsCountInOrderWithLapBestLapPlacesAndWrongWay()
        {
            if (Sandbox.Run(this)) return;
            Play.Race(TrackInfo.Track.Monza);
            var passed = new List<int>();
            TrackCheckpoint.PassedEvent += (car, num) => { if (car == 0) passed.Add(num); };
            Play.Do("wait 3");
            bool wrongWay = false;
            var sign = Control.ui.wrongWayDisplay.GetComponent<Renderer>();
            Play.Drive(10, -20, () => wrongWay |= sign.enabled);
            Assert.True(wrongWay);
            Assert.True(Play.Shows("Place: "));
            passed.Clear();
            Play.Drive();
            Assert.Equal(new[] { 7, 0, 1, 2, 3, 4, 5, 6, 7 }, passed.Skip(passed.IndexOf(0) - 1));
            Assert.True(Play.Shows("Lap: 1/1"));
            Assert.True(Play.Shows("BestLap: best " + Timer.FormatTime(Play.Progress().bestLapTime)));
        }

        [Fact]
        public void FinishShowsResultsReportsTimesAndSpeedAndSavesStats()
        {
            if (Sandbox.Run(this)) return;
            Play.Race(TrackInfo.Track.Monza);
            Play.Do("wait 3");
            Play.Drive();
            for (int frame = 0; frame < 3600 && !Enumerable.Range(1, 3).All(i => Play.Progress(i).finished); frame++) Engine.Step();
            var results = Control.ui.raceFinishedOverlay;
            Assert.True(results.gameObject.activeSelf);
            var row = results.places.Single(p => p.nameDisplay.text == "You");
            Assert.Equal(row.playerColor, row.nameDisplay.color);
            Assert.Equal(Timer.FormatTime(Play.Progress().GetTotalTime()), row.timeDisplay.text);
            Assert.All(results.places, p => Assert.NotEqual("", p.timeDisplay.text));
            Assert.True(Play.Shows("TimeLabel: time"));
            Play.Do("tap SwapTimes");
            Assert.True(Play.Shows("TimeLabel: best lap time"));
            Assert.Equal(Timer.FormatTime(Play.Progress().bestLapTime), row.timeDisplay.text);

            Assert.True(Play.Logged("[GameServices] times reported for MonzaNormal: best lap " + Timer.FormatTime(Play.Progress().bestLapTime)));
            Assert.True(Play.Logged("[GameServices] achievement MaxSpeed1 reported"));
            Assert.False(Play.Logged("MaxSpeed2"));
            PlayerStats.Load();
            Assert.Equal(1, PlayerStats.timesRacedOnTracks[0]);
            Assert.Equal(1, PlayerStats.timesRacedWithCars[0][1]);
            Assert.True(PlayerStats.maxSpeed > 240);
        }

        [Fact]
        public void RaceMenuSettingsCameraResetRaceAgainAndQuit()
        {
            if (Sandbox.Run(this)) return;
            Play.Race(TrackInfo.Track.Monza);
            Play.Do("wait 3", "tap Menu");
            Assert.True(Play.Shows("ExitText"));
            Play.Do("key escape");
            Assert.False(Play.Shows("ExitText"));
            Play.Do("key escape", "tap CancelExit");
            Assert.False(Play.Shows("ExitText"));

            Play.Do("tap Settings");
            Assert.Contains("touch: Settings, SoundTab, ControlsTab, Tilt, Swipe", Play.Screen());
            Play.Do("tap Settings");
            Assert.Contains("Reset", Play.Screen());
            Play.Do("tap AuxCam");
            Assert.True(Control.auxCam.activeSelf);

            // Reset: back at the nearest buoy, blinking until no other car overlaps.
            var other = Control.cars[1];
            other.GetComponent<CarController>().Toggle(false);
            Transform car = Play.Player.transform;
            car.position += car.right * 40;
            Transform buoy = Control.track.GetNearestBuoy(car.position);
            other.GetComponent<CarDynamics>().ResetCarPosition(buoy.position, buoy.eulerAngles);
            Play.Do("tap Reset");
            Assert.Equal(buoy.position, car.position);
            Assert.Equal(28, car.Find("Body").gameObject.layer);
            var body = car.Find("Body").GetComponent<Renderer>();
            bool off = false;
            for (int frame = 0; frame < 360; frame++) { Engine.Step(); off |= !body.enabled; }
            Assert.True(off);
            Assert.NotNull(Play.Player.GetComponent<AfterRestartCheck>());
            other.GetComponent<CarDynamics>().ResetCarPosition(buoy.position + buoy.forward * 30, buoy.eulerAngles);
            Play.Do("wait 1");
            Assert.Null(Play.Player.GetComponent<AfterRestartCheck>());
            Assert.Equal(30, car.Find("Body").gameObject.layer);
            Assert.True(body.enabled);

            var before = Global.raceData.carInfos.Select(c => c.name).ToArray();
            Control.RaceFinished(0);
            Play.Do("tap RaceAgain", "wait 2");
            Assert.NotEqual(before, Global.raceData.carInfos.Select(c => c.name));
            Assert.Equal("Monza", Application.loadedLevelName);
            Assert.False(Control.ui.raceFinishedOverlay.gameObject.activeSelf);

            Play.Do("wait 1", "tap Menu", "tap ConfirmExit", "wait 1");
            Assert.Equal("Main", Application.loadedLevelName);
            Assert.True(Play.Logged("[Ads] in-game interstitial requested"));
            Assert.True(Play.Logged("[Rater] ShowRater"));
        }
    }
}
