using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Ghost recordings through the public calls.</summary>
    public class RecordingTests
    {
        static RecordingPlayer Ghost(CarModel model)
        {
            var ghost = new GameObject("Ghost");
            ghost.AddComponent<Car>().type = model;
            var player = ghost.AddComponent<RecordingPlayer>();
            player.wheels = new[] { new GameObject("Wheel").transform };
            return player;
        }

        [Fact]
        public void RecordSaveAndPlayBackFromFilesAndTheBuiltInSet()
        {
            if (Sandbox.Run(this)) return;
            Play.Race(TrackInfo.Track.Monza);
            var recorder = Play.Player.gameObject.AddComponent<Recorder>();
            recorder.StartRecording();
            Play.Do("wait 3");
            Play.Drive(12);
            int count = recorder.GetSnapshots().Count;
            Assert.True(count > 10);
            Assert.Equal("Porsche911GT31.txt", recorder.SaveSnapshotsToFile());
            Assert.Equal("", recorder.SaveSnapshotsToFile());
            var second = Play.Player.gameObject.AddComponent<Recorder>();
            second.StartRecording();
            Play.Do("wait 1");
            Assert.Equal("Porsche911GT32.txt", second.SaveSnapshotsToFile());
            string folder = Path.Combine(Application.persistentDataPath, "Races", "MonzaNormal");
            Assert.Equal("2", File.ReadAllText(Path.Combine(folder, "Porsche911GT3.txt")));
            Assert.Equal(count + 2, File.ReadAllLines(Path.Combine(folder, "Porsche911GT31.txt")).Length);

            var ghost = Ghost(CarModel.Porsche911GT3);
            Timer.time = 0;
            ghost.PlayFromFile("Porsche911GT31.txt");
            Assert.True(ghost.enabled);
            Vector3 start = ghost.transform.position;
            Play.Do("wait 2");
            Assert.True((ghost.transform.position - start).magnitude > 20);
            Assert.NotEqual(0f, ghost.wheels[0].localEulerAngles.x);

            var last = Ghost(CarModel.Porsche911GT3);
            last.PlayLastForCurrentCar();
            Assert.False(last.enabled, "the last recording is too short to play");
            var random = Ghost(CarModel.Porsche911GT3);
            random.PlayRandomForCurrentCar();
            random.PlayRandomForCurrentCar();
            random.enabled = false;
            random.PlayRandomForCurrentCar();
            Assert.False(random.enabled, "both recordings were used");

            RecordingManager.Init();
            var builtin = Ghost(CarModel.Bullet);
            builtin.PlayFromBuiltin();
            Assert.True(builtin.enabled);
            Play.Do("wait 3");
            Assert.True(builtin.transform.position.x > 30);
            RecordingManager.instance.monzaNormalRecordings.vice = new TextAsset[0];
            var none = Ghost(CarModel.Vice);
            none.PlayFromBuiltin();
            Assert.False(none.enabled, "an empty set has nothing to play");
        }
    }
}
