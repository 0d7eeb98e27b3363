/*
 * Drives a whole Desert race in variant 2 and checks the spawned checkpoints, the counter and the
 * arrow. The player steers toward the checkpoint after the current one until the race ends, and on
 * the way the arrow's angle is sampled once.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The Desert's checkpoint groups, arrow, counter and opponents' extra points.</summary>
    public class DesertTests
    {
        [Fact]
        public void VariantKeepsItsGroupAndTheArrowLeadsThroughItToTheFinish()
        {
            if (Sandbox.Run(this)) return;
            Play.Race(TrackInfo.Track.Desert, param: 2);
            var track = (DesertTrackController)GameController.instance.track;
            Play.Do("wait 0.1");
            Assert.Equal(9, Object.FindObjectsOfType<DesertTrackCheckpoint>().Length);
            // Variant 2 spawns exactly these nine keys in this order, compared by position, so a
            // change to the group list shows up here.
            Assert.Equal(new[] { 10, 11, 2, 13, 4, 7, 8, 21, 9 }.Select(k => Host.Desert.Checkpoint(k)), track.checkpoints.Select(c => c.transform.position));
            Assert.True(Play.Shows("Lap: 0/9"));
            Assert.NotNull(GameObject.Find("Point00a"));
            var arrow = Object.FindObjectOfType<DesertArrow>().transform;

            Play.Do("wait 3");
            float pointing = 0;
            Play.DriveTo(() => track.checkpoints[Play.Progress().currentCheckpointNum + 1].transform.position, 120, () =>
            {
                if (Play.Progress().currentCheckpointNum == 2 && pointing == 0)
                {
                    Vector3 to = track.checkpoints[3].transform.position - Play.Player.transform.position;
                    // The angle from the car's forward to checkpoint 3 about the down axis, plus
                    // 180, minus the arrow's z angle; it is zero when the arrow points there. It
                    // is taken once, on the first callback after checkpoint 2 is passed.
                    pointing = DesertArrow.AngleSigned(Play.Player.transform.forward, to, Vector3.down) + 180 - arrow.eulerAngles.z;
                }
            });
            Assert.True(Play.Progress().finished);
            Assert.True(Play.Shows("Lap: 9/9"));
            // DeltaAngle folds the residual into -180..180, so 360 or -360 counts as zero, to one
            // decimal.
            Assert.Equal(0, Mathf.DeltaAngle(pointing, 0), 1);
        }
    }
}
