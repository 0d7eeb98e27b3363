using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The rules a race rests on: checkpoints, places, finishing, AI sections,
    /// Desert groups and the race clock's format.</summary>
    public class TrackRuleTests
    {
        static TrackController Track { get { return GameController.instance.track; } }

        static void HoldCars()
        {
            foreach (var car in GameController.instance.cars) car.GetComponent<CarController>().Toggle(false);
        }

        [Fact]
        public void CheckpointsCountOnlyInOrderWrapToTheFirstAndWarnOnlyThePlayer()
        {
            if (Sandbox.Run(this)) return;
            Play.Race(TrackInfo.Track.Monza);
            HoldCars();
            var p = Track.playerProgresses;
            var sign = GameController.instance.ui.wrongWayDisplay.GetComponent<Renderer>();

            Track.CheckpointPassed(1, 2);
            Assert.Equal(-1, p[1].currentCheckpointNum);
            foreach (int num in new[] { 0, 1, 3, 2, 3, 4, 5, 6 }) Track.CheckpointPassed(1, num);
            Assert.Equal(6, p[1].currentCheckpointNum);
            Track.CheckpointPassed(1, 0);
            Assert.True(p[1].finished);
            foreach (int num in Enumerable.Range(1, 7)) Track.CheckpointPassed(1, num);
            Assert.Equal(new[] { GameController.instance.cars[1].playerName, "", "", "" }, GameController.instance.ui.raceFinishedOverlay.places.Select(r => r.nameDisplay.text));
            Play.Do("wait 0.1");
            Assert.Equal(1, p[1].currentPosition);

            Track.CheckpointPassed(3, 7);
            Track.CheckpointPassed(3, 6);
            Play.Do("wait 0.3");
            Assert.False(sign.enabled);
            Track.CheckpointPassed(0, 7);
            Track.CheckpointPassed(0, 6);
            Play.Do("wait 0.3");
            Assert.True(sign.enabled);

            // With every checkpoint counted, the last one is followed by the first again.
            Track.checkpointCount = Track.checkpoints.Length;
            foreach (int num in Enumerable.Range(0, 8).Concat(new[] { 0 })) Track.CheckpointPassed(0, num);
            Assert.Equal(1, p[0].currentLap);
        }

        [Fact]
        public void PlacesFollowLapsAndBuoysInEitherDirection()
        {
            if (Sandbox.Run(this)) return;
            foreach (bool reversed in new[] { false, true })
            {
                if (reversed)
                {
                    Global.raceData.trackInfo.reversed = true;
                    Play.Load("Monza");
                }
                else Play.Race(TrackInfo.Track.Monza);
                HoldCars();
                var loop = Host.Tracks.For(Global.raceData.trackInfo);
                var cars = GameController.instance.cars;
                float[] along = { 90, 60, 150, 120 };
                for (int i = 0; i < 4; i++) cars[i].transform.position = loop.Point(along[i]) + Vector3.up * 0.3f;
                Play.Do("wait 0.5");
                Assert.Equal(new[] { 3, 4, 1, 2 }, Track.playerProgresses.Select(p => p.currentPosition));
                Track.playerProgresses[1].currentLap = 1;
                Play.Do("wait 0.1");
                Assert.Equal(new[] { 4, 1, 2, 3 }, Track.playerProgresses.Select(p => p.currentPosition));
            }
        }

        [Fact]
        public void OpponentTakesEachSectionsLimitAndCyclesBackAfterTheLast()
        {
            if (Sandbox.Run(this)) return;
            AISpeedLimits.blazeMonzaNormal = new[] { 0, 40, 120, 41, 96, 200 };
            Play.Race(TrackInfo.Track.Monza, car: CarModel.Blaze, equal: true);
            var ai = GameController.instance.cars[1];
            var limits = new List<int>();
            for (int frame = 0; frame < 4000; frame++)
            {
                Engine.Step();
                int limit = Mathf.RoundToInt(ai.GetComponent<Drivetrain>().veloLimit * 7.2f);
                if (limits.Count == 0 || limits.Last() != limit) limits.Add(limit);
            }
            float skill = ai.GetComponent<AICar>().aiSkillModifierPercent / 100f;
            int slow = (int)(120 * skill), fast = (int)(200 * skill);
            Assert.Equal(new[] { slow, fast, slow, fast }, limits.Take(4));
        }

        [Fact]
        public void OpponentStartingOrBackingOutAtThePathsEndWrapsOntoIt()
        {
            if (Sandbox.Run(this)) return;
            foreach (bool reversed in new[] { false, true })
            {
                Play.Race(TrackInfo.Track.Monza, reversed);
                var prefab = (GameObject)(reversed ? GameController.instance.reverseTrackPrefab : GameController.instance.normalTrackPrefab);
                var points = prefab.transform.Find("TrackPoints").GetComponentsInChildren<Transform>();
                // Forward the path ends at its last point; in reverse at the group, its first.
                prefab.GetComponent<TrackController>().startLocations[1].position = reversed ? points[0].position : points.Last().position;
                Play.Load("Monza");
                var ai = GameController.instance.cars[1];
                Vector3 start = ai.transform.position;
                ai.GetComponent<CarController>().Toggle(false);
                for (int frame = 0; frame < 600 && ai.GetComponent<AICar>().newBrakeVal < 1; frame++) Engine.Step();
                ai.GetComponent<CarController>().Toggle(true);
                Play.Do("wait 8");
                Assert.True((ai.transform.position - start).magnitude > 30);
            }
        }

        [Fact]
        public void OpponentAtItsLimitLessFiftyOrAboveNoLongerSwervesFromARival()
        {
            if (Sandbox.Run(this)) return;
            AISpeedLimits.blazeMonzaNormal = new[] { 0, 1000, 300 };
            Play.Race(TrackInfo.Track.Monza, opponents: 2, car: CarModel.Blaze, equal: true);
            var ai = GameController.instance.cars[1].GetComponent<AICar>();
            var rival = GameController.instance.cars[2];
            // Past the start, when rivals are first swerved from, at full speed.
            Play.Do("wait 17");
            Assert.True(ai.dt.velo * 7.2f > (int)(300 * ai.aiSkillModifierPercent / 100f) - 50);
            rival.GetComponent<CarController>().Toggle(false);
            rival.transform.position = ai.transform.position + ai.transform.forward * 20;
            rival.transform.rotation = ai.transform.rotation;
            Engine.Step();
            Assert.Equal(0f, ai.newSteerNormalize, 3);
        }

        [Fact]
        public void DesertVariantsPickTheirGroupsAndTheRandomOneTenToTwelve()
        {
            if (Sandbox.Run(this)) return;
            Play.Race(TrackInfo.Track.Desert, param: 1);
            Assert.Equal(Enumerable.Range(1, 10).Select(k => Host.Desert.Checkpoint(k)), Track.checkpoints.Select(c => c.transform.position));
            Assert.Equal(9, Track.checkpointCount);
            foreach (int param in new[] { 3, 4 })
            {
                Global.raceData.trackInfo.additionalParam = param;
                Play.Load("Desert");
                if (param == 3)
                    Assert.Equal(new[] { 2, 3, 12, 11, 10, 18, 7, 6, 16, 15, 1 }.Select(k => Host.Desert.Checkpoint(k)), Track.checkpoints.Select(c => c.transform.position));
                else
                {
                    Assert.InRange(Track.checkpoints.Length, 10, 12);
                    Assert.Equal(Track.checkpoints.Length, Track.checkpoints.Distinct().Count());
                }
            }
        }

        [Fact]
        public void ClockShowsMinutesSecondsAndHundredthsCut()
        {
            if (Sandbox.Run(this)) return;
            Assert.Equal("1:23.45", Timer.FormatTime(83.456f));
            Assert.Equal("0:00.00", Timer.FormatTime(0f));
            Assert.Equal("10:00.00", Timer.FormatTime(600f));
            Assert.Equal("0:59.99", Timer.FormatTime(59.999f));
        }
    }
}
