/*
 * Plays a first launch from the menu through the training race with scripted taps, waits and key
 * presses, and checks the track, the car count, how help steps pause play and mute sound, and the
 * screens after the race. Each step relies on the state the previous one left.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The first race is a training race.</summary>
    public class TrainingTests
    {
        [Fact]
        public void FirstPlayIsATrainingRaceWithPausingHelpStepsAndAHintAfter()
        {
            // When Sandbox.Run returns true, the rest of the test is skipped.
            if (Sandbox.Run(this)) return;
            Play.ToMenu();
            Play.Do("tap Play", "wait 2");
            var control = GameController.instance;
            Assert.Equal("MonzaTutorial(Clone)", control.track.name);
            Assert.Single(control.cars);
            bool blinked = false, shown = control.ui.tutorialLabels.activeSelf;
            // Over 120 stepped frames, blinked turns true if the tutorial labels' active state
            // ever differs from its starting value.
            for (int frame = 0; frame < 120; frame++) { Engine.Step(); blinked |= control.ui.tutorialLabels.activeSelf != shown; }
            Assert.True(blinked);
            // [^2] picks the second-to-last line of the screen text.
            Assert.Equal("touch: LoadingOverlay", Play.Screen().Split('\n')[^2]);

            Play.Do("tap LoadingOverlay", "wait 4.7");
            Assert.True(Play.Shows("HelpPedalsText"));
            Assert.True(Time.timeScale < 0.001f);
            Assert.Equal(0f, Options.SoundVolume);
            // Escape during a help step must not open the exit prompt.
            Play.Do("key escape");
            Assert.False(Play.Shows("ExitText"));
            Play.Do("tap HelpUnderlay");
            // Dismissing the help step restores time scale 1.5 and volume 0.75.
            Assert.Equal(1.5f, Time.timeScale);
            Assert.Equal(0.75f, Options.SoundVolume);
            Play.Do("wait 2.1");
            Assert.True(Play.Shows("HelpSteeringText"));
            Play.Do("tap HelpUnderlay", "wait 3.4");
            Assert.True(Play.Shows("HelpResetText"));
            Play.Do("tap HelpUnderlay");
            Assert.Equal(1.5f, Time.timeScale);

            Play.Drive();
            // The training race leaves trainingRaces at zero.
            Assert.Equal(0, PlayerData.trainingRaces);
            Assert.True(Play.Shows("RaceAgain: continue"));
            Play.Do("tap RaceAgain", "wait 2");
            Assert.Equal("Main", Application.loadedLevelName);
            Assert.True(Play.Shows("TrainingDone"));
            Play.Do("tap LoadingOverlay", "wait 0.5");
            Assert.False(Play.Shows("TrainingDone"));
            Assert.False(Play.Shows("TrainingRaces"));
        }
    }
}
