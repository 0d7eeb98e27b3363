using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RaceTests
    {
        [Fact]
        public void PlayerFinishesMonza()
        {
            if (Sandbox.Run(this)) return;
            Play.Race(TrackInfo.Track.Monza);
            Play.Do("wait 3");
            Play.DriveToFinish();
            Assert.True(Play.Progress().finished);
            Play.Do("wait 1");
            System.IO.File.WriteAllText("/tmp/out.txt", Play.Screen() + string.Join("\n", Sandbox.Log));
        }
    }
}
