/*
 * Checks game rules that need no track: opponent naming and name decoration, which opponent models
 * the race builder picks, the back-key stack, how often ads are asked for, and how recorder
 * snapshots are written and read. Name checks load the names list through NameManager.Init before
 * drawing.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using MIVEFEN.MoPubLib;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Opponent names and the rules of race data, the back key and the ads.</summary>
    public class GameRuleTests
    {
        [Fact]
        public void OpponentsGetNamesFromTheListWithoutRecentRepeats()
        {
            if (Sandbox.Run(this)) return;
            NameManager.Init();
            var race = new RaceData(3);
            var baseNames = ((TextAsset)Resources.Load("Common/Text/names")).text.Split('\n');
            // Decoration may change case and add characters, so each opponent's lowercased name
            // need only contain a list entry.
            Assert.All(race.carInfos.Skip(1), c => Assert.Contains(baseNames, n => c.name.ToLower().Contains(n)));

            // Swaps the list for six one-letter names, so that after Init each draw's core is a
            // single letter.
            Resources.Add("Common/Text/names", new TextAsset("a\nb\nc\nd\ne\nf"));
            NameManager.Init();
            // Keeping only a to f strips the digits and the x and o that decoration adds, leaving
            // the drawn name.
            var cores = Enumerable.Range(0, 60).Select(i => new string(NameManager.GetRandomName().ToLower().Where(ch => ch >= 'a' && ch <= 'f').ToArray())).ToList();
            // Every run of six draws must hold six different names, so no name comes back within
            // five draws.
            for (int i = 0; i + 6 <= cores.Count; i++) Assert.Equal(6, cores.Skip(i).Take(6).Distinct().Count());
        }

        [Fact]
        public void DecorationChangesCaseAddsNumbersAndWrapsSometimes()
        {
            if (Sandbox.Run(this)) return;
            var names = Enumerable.Range(0, 2000).Select(i => NameManager.DecorateName("racer")).ToList();
            Assert.All(names, n => Assert.Contains("racer", n.ToLower()));
            // About half stay plain: 850 to 1100 of 2000.
            Assert.InRange(names.Count(n => n == "racer"), 850, 1100);
            // 350 to 650 gain a digit, x or o at the end, and 130 to 280 gain an x or o at the
            // start.
            Assert.InRange(names.Count(n => char.IsDigit(n[n.Length - 1]) || n.EndsWith("x") || n.EndsWith("X") || n.EndsWith("o") || n.EndsWith("O")), 350, 650);
            Assert.InRange(names.Count(n => n.StartsWith("x") || n.StartsWith("X") || n.StartsWith("o") || n.StartsWith("O")), 130, 280);
        }

        [Fact]
        public void OpponentFillingFollowsThePlayersCarAndDesertTrimsTheField()
        {
            if (Sandbox.Run(this)) return;
            NameManager.Init();
            var outside = new[] { CarModel.AudiR10_1, CarModel.AudiR10_2 };
            for (int i = 0; i < 100; i++)
            {
                var tsunami = new RaceData(new CarInfo(CarModel.Tsunami, 0), 3).carInfos;
                // A player in the Tsunami always meets exactly one other Tsunami.
                Assert.Equal(1, tsunami.Skip(1).Count(c => c.model == CarModel.Tsunami));
                // Against the Vice no opponent has a model at or below R18 in the enum, and at
                // most one of the two outside models appears.
                Assert.DoesNotContain(new RaceData(new CarInfo(CarModel.Vice, 0), 3).carInfos.Skip(1), c => c.model <= CarModel.R18);
                Assert.True(new RaceData(new CarInfo(CarModel.Vice, 0), 3).carInfos.Skip(1).Count(c => outside.Contains(c.model)) <= 1);
            }
            // With the R18 both outside models can appear together; one of 200 tries must show it.
            Assert.Contains(Enumerable.Range(0, 200), i => new RaceData(new CarInfo(CarModel.R18, 0), 3).carInfos.Count(c => outside.Contains(c.model)) == 2);
            Assert.All(new RaceData(new CarInfo(CarModel.Vice, 0), 5).carInfos.Skip(1), c => Assert.False(string.IsNullOrEmpty(c.name)));

            Play.ToMenu();
            PlayerData.trainingRaces = 0;
            Play.Do("tap Play", "tap Select");
            System.Array.Resize(ref Global.raceData.carInfos, 6);
            Play.Do("tap TrackDesert1", "tap Race");
            // The field was stretched to six cars, and starting a Desert race cuts it back to
            // four.
            Assert.Equal(4, Global.raceData.carInfos.Length);
        }

        [Fact]
        public void BackKeyGoesToTheLastRegisteredQuitsWhenNoneAndWaitsWhilePauseIsBlocked()
        {
            if (Sandbox.Run(this)) return;
            new GameObject("Scene");
            EscapeButtonHandler.Init();
            var calls = new List<string>();
            var first = new Back(() => calls.Add("first"));
            var second = new Back(() => calls.Add("second"));
            EscapeButtonHandler.Register(first);
            EscapeButtonHandler.Register(second);
            Play.Do("key escape");
            EscapeButtonHandler.Deregister(second);
            Play.Do("key escape");
            EscapeButtonHandler.canShowPause = false;
            Play.Do("key escape");
            // Escape runs the last registered handler, then the one left after deregistering; the
            // third press, while pause is blocked, runs nothing.
            Assert.Equal(new[] { "second", "first" }, calls);
            EscapeButtonHandler.Reset();
            Assert.False(Application.quitRequested);
            EscapeButtonHandler.canShowPause = true;
            Play.Do("key escape");
            // With no handler left and pause allowed, escape asks the application to quit.
            Assert.True(Application.quitRequested);
        }

        class Back : IEscapeBackable
        {
            readonly System.Action action;
            public Back(System.Action action) { this.action = action; }
            public void EscapeButtonAction() { action(); }
        }

        [Fact]
        public void AdsAreAskedOnOddGamesOnlyAndNeverForPremium()
        {
            if (Sandbox.Run(this)) return;
            int closed = 0;
            var asked = new List<int>();
            for (int game = 0; game < 4; game++)
            {
                Time.timeScale = 1.5f;
                AdManager.ShowAd(() => closed++);
                asked.Add(AdManagerBase<AdManager>.adsRequested);
                // ShowAd puts the time scale back to 1 whatever it was before.
                Assert.Equal(1f, Time.timeScale);
            }
            // The counter rises only on the first and third games, yet the close callback runs all
            // four times.
            Assert.Equal(new[] { 1, 1, 2, 2 }, asked);
            Assert.Equal(4, closed);
            PlayerData.premiumVersion = true;
            AdManager.ShowAd();
            AdManager.ShowAd();
            // In the premium version ShowAd asks for nothing more.
            Assert.Equal(2, AdManagerBase<AdManager>.adsRequested);
        }

        [Fact]
        public void SnapshotRoundTripsInACommaDecimalCulture()
        {
            if (Sandbox.Run(this)) return;
            // The German culture uses a comma as decimal separator, so this shows that writing and
            // parsing ignore it.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            var line = new Recorder.Snapshot(new Vector3(1.25f, -2.5f, 300.75f), new Vector3(10.5f, 359.9f, 0), 12.345f).AppendTo(new StringBuilder()).ToString();
            // Points separate decimals and commas separate components; position has two decimals,
            // rotation one and time three.
            Assert.Equal("1.25,-2.50,300.75 10.5,359.9,0.0 12.345\n", line);
            var back = new Recorder.Snapshot(line.TrimEnd('\n'));
            Assert.Equal(new Vector3(1.25f, -2.5f, 300.75f), back.position);
            Assert.Equal(359.9f, back.rotation.y, 3);
            Assert.Equal(12.345f, back.time, 3);
        }
    }
}
