// Stand-in for the rating-prompt plugin (MIVEFEN.Rater.NRater.NewRater): there from the start; no
// rater configuration is served here, so it never shows the prompt and says so.
using UnityEngine;

namespace MIVEFEN.Rater.NRater
{
	public class NewRater
	{
		public static readonly NewRater instance = new NewRater();

		public RaterShowResult ShowRater()
		{
			Debug.Log("[Rater] ShowRater: " + RaterShowResult.IsNotEnabled + " (no rater configuration is served here)");
			return RaterShowResult.IsNotEnabled;
		}
	}
}
