using System.IO;
using MIVEFEN.MoPubLib;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Loading bar, privacy notice, entry ad, then the menu with the banner.</summary>
    public class StartupTests
    {
        [Fact]
        public void StartShowsPrivacyNoticeOnceThenEntryAdAndMenuWithBanner()
        {
            if (Sandbox.Run(this)) return;
            Sandbox.Boot();
            Transform bar = Object.FindObjectOfType<LoadingBar>().tf;
            Play.Do("wait 0.5");
            Assert.InRange(bar.localScale.x / 12, 0.4f, 0.55f);
            Play.Do("wait 1", "net off");
            Assert.InRange(bar.localScale.x / 12, 0.7f, 0.8f);
            Assert.Contains("touch: SeeDetails, Accept", Play.Screen());

            Play.Do("tap SeeDetails", "wait 0.5");
            Assert.True(Play.Shows("ErrorText: No internet connection."));
            Assert.True(Play.Shows("Paragraph(Clone): Privacy policy"));

            float shown = bar.localScale.x;
            Play.Do("net on", "tap Accept", "wait 3");
            Assert.True(bar.localScale.x > shown);
            Assert.False(Play.Shows("Accept"));
            Play.Do("wait 5");
            Assert.True(Play.Logged("[Ads] entry interstitial requested"));
            Assert.True(AdManagerBase<AdManager>.bannerShown);
            Assert.Contains("touch: Play, Options", Play.Screen());
            Assert.Contains("smigielko", File.ReadAllText(Path.Combine(Application.persistentDataPath, "prefs.txt")));

            // A later start: the loader comes again, and the accepted notice closes itself.
            Application.LoadLevel("Loader");
            Play.Do("wait 1.5");
            Assert.False(Play.Shows("Accept"));
        }
    }
}
