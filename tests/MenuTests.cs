/*
 * Drives the menu by taps, drags and key presses and reads back what the screen shows, the saved
 * preferences and player data, the log and the loaded level. Each test starts from the menu, and
 * where it enters car selection it first sets trainingRaces to 0.
 */
using System.Linq;
using MIVEFEN.MoPubLib;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>What the menu does.</summary>
    public class MenuTests
    {
        [Fact]
        public void BackKeyClosesWhatIsOnTopThenAsksBeforeQuitting()
        {
            if (Sandbox.Run(this)) return;
            Play.ToMenu();
            Play.Do("tap Credits");
            Assert.True(Play.Shows("CreditsText"));
            // The banner is hidden while the credits show, and comes back when escape closes them.
            Assert.False(AdManagerBase<AdManager>.bannerShown);
            Play.Do("key escape");
            Assert.False(Play.Shows("CreditsText"));
            Assert.True(AdManagerBase<AdManager>.bannerShown);

            PlayerData.trainingRaces = 0;
            Play.Do("tap Play");
            Assert.True(Play.Shows("CarName: Bullet"));
            Play.Do("key escape");
            // Escape from car selection goes back to the title screen.
            Assert.True(Play.Shows("Title: RACING"));

            Play.Do("key escape");
            // At the title, the first escape offers confirm and cancel, the second closes the
            // offer, and a third followed by ConfirmExit quits.
            Assert.Contains("touch: ConfirmExit, CancelExit", Play.Screen());
            Play.Do("key escape");
            Assert.False(Play.Shows("ExitText"));
            Play.Do("key escape", "tap ConfirmExit");
            Assert.True(Application.quitRequested);
        }

        [Fact]
        public void OptionsChangeVolumesAndSteeringAndSaveOnClose()
        {
            if (Sandbox.Run(this)) return;
            Play.ToMenu();
            Play.Do("tap Options", "tap Swipe");
            Assert.False(Options.SteeringWithGyro);
            // Swipe steering is stored as 0.
            Assert.Equal(0, PlayerPrefs.GetInt("SteeringMethod"));
            Play.Do("tap SoundTab");
            Assert.False(Play.Shows("Tilt"));
            Play.Do("drag MusicSlider 0.4", "release MusicSlider", "drag SoundSlider 0.7", "release SoundSlider");
            // The slider spans x -3 to 3 of a screen 2 * 5 * 16 / 9 wide: 0.4 of the width is x -1.78.
            Assert.Equal((-1.78f + 3) / 6, Options.MusicVolume, 2);
            // Music plays at 0.8 of the chosen volume, and button sounds at the full sound volume.
            Assert.Equal(0.8f * Options.MusicVolume, AudioControl.instance.music.volume, 3);
            Assert.Equal(Options.SoundVolume, AudioControl.instance.buttonSound.volume, 3);
            // The stored value still differs from the new volume of about (-1.78 + 3) / 6 = 0.203,
            // so dragging does not save; closing does.
            Assert.Equal(0.75f, PlayerPrefs.GetFloat("OptionsMusicVol"));
            Play.Do("tap ControlsTab");
            Assert.True(Play.Shows("Tilt"));
            Play.Do("tap OptionsClose");
            Assert.Equal(Options.MusicVolume, PlayerPrefs.GetFloat("OptionsMusicVol"));
            Assert.Equal(Options.SoundVolume, PlayerPrefs.GetFloat("OptionsSoundVol"));
        }

        [Fact]
        public void CarSelectionBrowsesWithWrapAndBuildsTheRace()
        {
            if (Sandbox.Run(this)) return;
            Play.ToMenu();
            PlayerData.trainingRaces = 0;
            Play.Do("tap Play", "tap CarLeft");
            // From the first car, CarLeft wraps around to the last, and two CarRight presses pass
            // the first car to reach Blaze.
            Assert.True(Play.Shows("CarName: Audi R10"));
            Play.Do("tap CarRight", "tap CarRight");
            Assert.True(Play.Shows("CarName: Blaze"));
            var pane = Object.FindObjectOfType<CarSelectPane>();
            // Blaze shows 3 speed, 4 acceleration and 3 handling bars.
            Assert.Equal(new[] { 3, 4, 3 }, new[] { pane.carStatsDisplay.speedBar, pane.carStatsDisplay.accelBar, pane.carStatsDisplay.handlingBar }.Select(b => b.bars.Count(x => x.activeSelf)));
            // The second dot is green because Blaze is second in the list.
            Assert.True(pane.dots[1].sharedMaterial == pane.dotGreen && pane.dots[0].sharedMaterial == pane.dotGray);
            Assert.Contains("Select", Play.Screen());
            Assert.DoesNotContain("CarUnlock", Play.Screen());

            Play.Do("tap Skin3");
            // Skin3 puts the third skin, index 2, on the car's material.
            Assert.Same(pane.carDetails[1].skins[2], pane.carDetails[1].mat.mainTexture);
            Play.Do("tap Select");
            Assert.Equal(CarModel.Blaze, Global.raceData.carInfos[0].model);
            Assert.Equal(2, Global.raceData.carInfos[0].skin);
            // The race holds the player and three named opponents.
            Assert.Equal(4, Global.raceData.carInfos.Length);
            Assert.All(Global.raceData.carInfos.Skip(1), c => Assert.False(string.IsNullOrEmpty(c.name)));
            PlayerData.Load();
            // Reloading reads back car 1 and skin 2 for it, so the choice was saved.
            Assert.Equal(1, PlayerData.lastPlayedCarNum);
            Assert.Equal(2, PlayerData.lastPlayerCarSkinNums[1]);
        }

        [Fact]
        public void TrackSelectionWrapsAndRaceFadesOutAndLoadsTheTrack()
        {
            if (Sandbox.Run(this)) return;
            Play.ToMenu();
            PlayerData.trainingRaces = 0;
            Play.Do("tap Play", "tap Select");
            Assert.True(Play.Shows("TrackName: Monza"));
            Play.Do("tap TrackLeft");
            // Left from Monza wraps to Desert Solo; right goes back, and a direct tap then selects
            // Canyon Reversed.
            Assert.True(Play.Shows("TrackName: Desert Solo"));
            Play.Do("tap TrackRight", "tap TrackCanyonReversed");
            Assert.True(Play.Shows("TrackName: Canyon Reversed"));
            Assert.Contains("Race", Play.Screen());

            Play.Do("tap Race");
            Assert.True(LoadingOverlay.instance.loadingRenderer.enabled);
            Assert.True(AudioControl.instance.music.isPlaying);
            Play.Do("wait 0.4");
            // The overlay appears at once and the music stops within 0.4 seconds.
            Assert.False(AudioControl.instance.music.isPlaying);
            Play.Do("wait 0.4");
            Assert.True(Play.Shows("Dot1: ."));
            Assert.Equal("Main", Application.loadedLevelName);
            Play.Do("wait 1");
            // The dots animate while the menu level stays loaded; a second later the track level
            // is loaded with four cars.
            Assert.Equal("Canyon", Application.loadedLevelName);
            Assert.True(Global.raceData.trackInfo.reversed);
            Assert.Equal(4, GameController.instance.cars.Length);
        }

        [Fact]
        public void DesertSoloLeavesOnlyThePlayer()
        {
            if (Sandbox.Run(this)) return;
            Play.ToMenu();
            PlayerData.trainingRaces = 0;
            Play.Do("tap Play", "tap Select", "tap TrackDesertSolo", "tap Race", "wait 2");
            Assert.Equal("Desert", Application.loadedLevelName);
            // The solo track keeps only the player's car.
            Assert.Single(GameController.instance.cars);
        }

        [Fact]
        public void StoreSlideIsAnsweredUnpaidOfflineNoticeAndPaidPurchaseUnlocks()
        {
            if (Sandbox.Run(this)) return;
            Play.ToMenu();
            Play.Do("tap Unlock", "drag UnlockSlider 0.95", "release UnlockSlider");
            // An unpaid slide is refused and premium stays off.
            Assert.True(Play.Logged("[Store] purchase refused: unpaid"));
            Assert.False(PlayerData.premiumVersion);

            Play.Do("wait 3", "net off", "drag UnlockSlider 0.95", "release UnlockSlider");
            // Offline the slide shows a notice instead of buying.
            Assert.True(Play.Shows("NoNetText"));
            Play.Do("tap NoNetOk", "net on", "tap Restore");
            Assert.True(Play.Logged("[Store] restore"));

            StoreManager.nextPurchasePaid = true;
            Play.Do("wait 3", "drag UnlockSlider 0.95", "release UnlockSlider");
            // A paid purchase turns on premium and removes the store text, the Unlock button and
            // the banner.
            Assert.True(PlayerData.premiumVersion);
            Assert.False(Play.Shows("StoreText"));
            Assert.DoesNotContain("Unlock", Play.Screen());
            Assert.False(AdManagerBase<AdManager>.bannerShown);
        }

        [Fact]
        public void RankingAndAchievementsAskToSignIn()
        {
            if (Sandbox.Run(this)) return;
            Play.ToMenu();
            Play.Do("tap Ranking", "tap Achievements");
            // Each of the two taps logs one failed sign-in.
            Assert.Equal(2, Sandbox.Log.Count(l => l.Contains("[GameServices] sign-in attempt failed")));
        }
    }
}
