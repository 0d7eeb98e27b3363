/*
 * Picks the AI speed-limit table, an int array, that a car should use in the current race. Each of
 * the two public entry points, normal and reversed, routes on car.type to a per-model selector.
 * That selector branches on Global.raceData.trackInfo and returns the matching table from
 * AISpeedLimits. The track and its Desert variant are read at call time, so trackInfo must be
 * filled in before either entry point is called. Any combination that has no table gives null
 * rather than an exception.
 */
using UnityEngine;

/// <summary>
/// Declares no fields, so every result depends only on the car's type and on Global.raceData at the
/// moment of the call.
/// </summary>
public class AISpeedLimitsSelector : MonoBehaviour {

	/// <summary>
	/// Runs six independent checks on car.type; since a car has a single type, at most one of them
	/// assigns. A model other than these six leaves speedLimitArray null, and a null car throws
	/// when car.type is read, before any branch runs.
	/// </summary>
	public int[] SelectNormalSpeedLimitsArray(Car car)
	{
				int[] speedLimitArray = null;

		if (car.type == CarModel.Blaze)
				{
						speedLimitArray = BlazeSelectNormal (car);
				}

		if (car.type == CarModel.Bullet)
				{	
						speedLimitArray = BulletSelectNormal (car);
				}

		if (car.type == CarModel.R18)
				{
						speedLimitArray = R18SelectNormal (car);
				}

		if (car.type == CarModel.Sunstorm)
				{
						speedLimitArray = SunstormSelectNormal (car);
				}

		if (car.type == CarModel.Tsunami)
				{
						speedLimitArray = TsunamiSelectNormal (car);
				}		
		if (car.type == CarModel.Vice)
				{
						speedLimitArray = ViceSelectNormal (car);
				}

				// Whatever the chosen selector returned is passed on unchanged, including its null
				// for an unmatched track, so the caller must test for null before indexing.
				return speedLimitArray;
		}


		/// <summary>
		/// Mirrors SelectNormalSpeedLimitsArray but calls the Reversed selectors. Those cover only
		/// Monza, Canyon and Country, so on a Desert track this returns null for every model,
		/// whatever additionalParam holds.
		/// </summary>
		public int[] SelectReversedSpeedLimitsArray(Car car)
		{
				int[] speedLimitArray = null;
		
				// As in the normal routing, these ifs are independent and a later match would
				// overwrite an earlier one; with one type per car only one can match.
				if (car.type == CarModel.Blaze)
				{
						speedLimitArray = BlazeSelectReversed (car);
				}
		
				if (car.type == CarModel.Bullet)
				{	
						speedLimitArray = BulletSelectReversed (car);
				}
		
				if (car.type == CarModel.R18)
				{
						speedLimitArray = R18SelectReversed (car);
				}
		
				if (car.type == CarModel.Sunstorm)
				{
						speedLimitArray = SunstormSelectReversed (car);
				}
		
				if (car.type == CarModel.Tsunami)
				{
						speedLimitArray = TsunamiSelectReversed (car);
				}		
				if (car.type == CarModel.Vice)
				{
						speedLimitArray = ViceSelectReversed (car);
				}
		
				// Example: a Vice car on Canyon passes only the last test, and the result is
				// AISpeedLimits.viceCanyonReversed.
				return speedLimitArray;
		}



		/// <summary>
		/// Maps the current track to a Blaze table. Monza, Canyon and Country have one table each;
		/// Desert has three, chosen by additionalParam. Branches are tested in that order and the
		/// first match wins.
		/// </summary>
		int[] BlazeSelectNormal(Car car)
		{
				int[] speedLimits = null;

				// The track is read through Global.raceData on every test, so the result reflects
				// trackInfo as it stands when this runs, not when the component was created.
				if (Global.raceData.trackInfo.track == TrackInfo.Track.Monza)
				{
						speedLimits = new int [AISpeedLimits.blazeMonzaNormal.Length];
						speedLimits = AISpeedLimits.blazeMonzaNormal;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Canyon)
				{
						speedLimits = new int[AISpeedLimits.blazeCanyonNormal.Length];
						speedLimits = AISpeedLimits.blazeCanyonNormal;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Country)
				{
						speedLimits = new int [AISpeedLimits.blazeCountryNormal.Length];
						speedLimits = AISpeedLimits.blazeCountryNormal;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Desert && Global.raceData.trackInfo.additionalParam == 1)
				{
						// Example: Desert with additionalParam 1 fails the three single-table
						// tests and lands here, giving blazeDesert_1; Desert with additionalParam
						// 0 or 4 passes none of the three Desert tests, and the method returns
						// null.
						speedLimits = new int[AISpeedLimits.blazeDesert_1.Length];
						speedLimits = AISpeedLimits.blazeDesert_1;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Desert && Global.raceData.trackInfo.additionalParam == 2)
				{
						speedLimits = new int [AISpeedLimits.blazeDesert_2.Length];
						speedLimits = AISpeedLimits.blazeDesert_2;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Desert && Global.raceData.trackInfo.additionalParam == 3)
				{
						speedLimits = new int[AISpeedLimits.blazeDesert_3.Length];
						speedLimits = AISpeedLimits.blazeDesert_3;
				}

				// Still null when no branch matched, such as an unlisted track or an out-of-range
				// Desert variant.
				return speedLimits;
		}


		/// <summary>
		/// Same track and variant mapping as BlazeSelectNormal, returning the bullet tables
		/// instead.
		/// </summary>
		int[] BulletSelectNormal(Car car)
		{
				int[] speedLimits = null;
		
				if (Global.raceData.trackInfo.track == TrackInfo.Track.Monza)
				{
						speedLimits = new int [AISpeedLimits.bulletMonzaNormal.Length];
						speedLimits = AISpeedLimits.bulletMonzaNormal;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Canyon)
				{
						speedLimits = new int[AISpeedLimits.bulletCanyonNormal.Length];
						speedLimits = AISpeedLimits.bulletCanyonNormal;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Country)
				{
						speedLimits = new int [AISpeedLimits.bulletCountryNormal.Length];
						speedLimits = AISpeedLimits.bulletCountryNormal;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Desert && Global.raceData.trackInfo.additionalParam == 1)
				{
						// additionalParam is consulted only once the track is Desert; on Monza,
						// Canyon or Country it has no effect.
						speedLimits = new int[AISpeedLimits.bulletDesert_1.Length];
						speedLimits = AISpeedLimits.bulletDesert_1;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Desert && Global.raceData.trackInfo.additionalParam == 2)
				{
						speedLimits = new int [AISpeedLimits.bulletDesert_2.Length];
						speedLimits = AISpeedLimits.bulletDesert_2;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Desert && Global.raceData.trackInfo.additionalParam == 3)
				{
						speedLimits = new int[AISpeedLimits.bulletDesert_3.Length];
						speedLimits = AISpeedLimits.bulletDesert_3;
				}
		
				// Null for a Desert variant outside 1 to 3, or for a track not listed above.
				return speedLimits;
		}


		/// <summary>
		/// R18 version of the normal selector: six possible tables, three for the single-table
		/// tracks and three for Desert variants 1, 2 and 3.
		/// </summary>
		int[] R18SelectNormal(Car car)
		{
				int[] speedLimits = null;
		
				if (Global.raceData.trackInfo.track == TrackInfo.Track.Monza)
				{
						speedLimits = new int [AISpeedLimits.r18MonzaNormal.Length];
						speedLimits = AISpeedLimits.r18MonzaNormal;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Canyon)
				{
						speedLimits = new int[AISpeedLimits.r18CanyonNormal.Length];
						speedLimits = AISpeedLimits.r18CanyonNormal;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Country)
				{
						speedLimits = new int [AISpeedLimits.r18CountryNormal.Length];
						speedLimits = AISpeedLimits.r18CountryNormal;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Desert && Global.raceData.trackInfo.additionalParam == 1)
				{
						speedLimits = new int[AISpeedLimits.r18Desert_1.Length];
						speedLimits = AISpeedLimits.r18Desert_1;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Desert && Global.raceData.trackInfo.additionalParam == 2)
				{
						speedLimits = new int [AISpeedLimits.r18Desert_2.Length];
						speedLimits = AISpeedLimits.r18Desert_2;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Desert && Global.raceData.trackInfo.additionalParam == 3)
				{
						// Last branch; Desert with any other additionalParam falls through with
						// speedLimits still null.
						speedLimits = new int[AISpeedLimits.r18Desert_3.Length];
						speedLimits = AISpeedLimits.r18Desert_3;
				}
		
				return speedLimits;
		}


		/// <summary>
		/// Sunstorm version of the normal selector, with the same branch order and the same null
		/// result when nothing matches.
		/// </summary>
		int[] SunstormSelectNormal(Car car)
		{
				int[] speedLimits = null;
		
				// Each Desert branch also requires its own additionalParam value, so the three
				// never overlap; the single-table tracks need no second test.
				if (Global.raceData.trackInfo.track == TrackInfo.Track.Monza)
				{
						speedLimits = new int [AISpeedLimits.sunstormMonzaNormal.Length];
						speedLimits = AISpeedLimits.sunstormMonzaNormal;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Canyon)
				{
						speedLimits = new int[AISpeedLimits.sunstormCanyonNormal.Length];
						speedLimits = AISpeedLimits.sunstormCanyonNormal;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Country)
				{
						speedLimits = new int [AISpeedLimits.sunstormCountryNormal.Length];
						speedLimits = AISpeedLimits.sunstormCountryNormal;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Desert && Global.raceData.trackInfo.additionalParam == 1)
				{
						speedLimits = new int[AISpeedLimits.sunstormDesert_1.Length];
						speedLimits = AISpeedLimits.sunstormDesert_1;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Desert && Global.raceData.trackInfo.additionalParam == 2)
				{
						speedLimits = new int [AISpeedLimits.sunstormDesert_2.Length];
						speedLimits = AISpeedLimits.sunstormDesert_2;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Desert && Global.raceData.trackInfo.additionalParam == 3)
				{
						speedLimits = new int[AISpeedLimits.sunstormDesert_3.Length];
						speedLimits = AISpeedLimits.sunstormDesert_3;
				}
		
				return speedLimits;
		}


		/// <summary>
		/// Tsunami version of the normal selector; the six tables it can return come from the
		/// tsunami fields of AISpeedLimits.
		/// </summary>
		int[] TsunamiSelectNormal(Car car)
		{
				int[] speedLimits = null;
		
				if (Global.raceData.trackInfo.track == TrackInfo.Track.Monza)
				{
						speedLimits = new int [AISpeedLimits.tsunamiMonzaNormal.Length];
						speedLimits = AISpeedLimits.tsunamiMonzaNormal;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Canyon)
				{
						speedLimits = new int[AISpeedLimits.tsunamiCanyonNormal.Length];
						speedLimits = AISpeedLimits.tsunamiCanyonNormal;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Country)
				{
						speedLimits = new int [AISpeedLimits.tsunamiCountryNormal.Length];
						speedLimits = AISpeedLimits.tsunamiCountryNormal;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Desert && Global.raceData.trackInfo.additionalParam == 1)
				{
						speedLimits = new int[AISpeedLimits.tsunamiDesert_1.Length];
						speedLimits = AISpeedLimits.tsunamiDesert_1;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Desert && Global.raceData.trackInfo.additionalParam == 2)
				{
						speedLimits = new int [AISpeedLimits.tsunamiDesert_2.Length];
						speedLimits = AISpeedLimits.tsunamiDesert_2;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Desert && Global.raceData.trackInfo.additionalParam == 3)
				{
						speedLimits = new int[AISpeedLimits.tsunamiDesert_3.Length];
						speedLimits = AISpeedLimits.tsunamiDesert_3;
				}
		
				// Example: Country returns tsunamiCountryNormal whatever additionalParam holds,
				// because only the Desert tests read it.
				return speedLimits;
		}


		/// <summary>
		/// Vice version of the normal selector, the last one SelectNormalSpeedLimitsArray tests
		/// for.
		/// </summary>
		int[] ViceSelectNormal(Car car)
		{
				int[] speedLimits = null;
		
				if (Global.raceData.trackInfo.track == TrackInfo.Track.Monza)
				{
						speedLimits = new int [AISpeedLimits.viceMonzaNormal.Length];
						speedLimits = AISpeedLimits.viceMonzaNormal;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Canyon)
				{
						speedLimits = new int[AISpeedLimits.viceCanyonNormal.Length];
						speedLimits = AISpeedLimits.viceCanyonNormal;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Country)
				{
						speedLimits = new int [AISpeedLimits.viceCountryNormal.Length];
						speedLimits = AISpeedLimits.viceCountryNormal;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Desert && Global.raceData.trackInfo.additionalParam == 1)
				{
						// Desert variants 1 to 3 each map to a separate Vice table.
						speedLimits = new int[AISpeedLimits.viceDesert_1.Length];
						speedLimits = AISpeedLimits.viceDesert_1;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Desert && Global.raceData.trackInfo.additionalParam == 2)
				{
						speedLimits = new int [AISpeedLimits.viceDesert_2.Length];
						speedLimits = AISpeedLimits.viceDesert_2;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Desert && Global.raceData.trackInfo.additionalParam == 3)
				{
						speedLimits = new int[AISpeedLimits.viceDesert_3.Length];
						speedLimits = AISpeedLimits.viceDesert_3;
				}
		
				// Null for an unmatched track or Desert variant, which
				// SelectNormalSpeedLimitsArray passes straight on to its caller.
				return speedLimits;
		}
		

		/// <summary>
		/// Reversed Blaze tables exist for Monza, Canyon and Country only. With no Desert branch,
		/// additionalParam is never read here, and a Desert track returns null.
		/// </summary>
		int[] BlazeSelectReversed(Car car)
		{
				int[] speedLimits = null;

				if (Global.raceData.trackInfo.track == TrackInfo.Track.Monza)
				{
						speedLimits = new int [AISpeedLimits.blazeMonzaReversed.Length];
						speedLimits = AISpeedLimits.blazeMonzaReversed;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Canyon)
				{
						speedLimits = new int[AISpeedLimits.blazeCanyonReversed.Length];
						speedLimits = AISpeedLimits.blazeCanyonReversed;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Country)
				{
						speedLimits = new int [AISpeedLimits.blazeCountryReversed.Length];
						speedLimits = AISpeedLimits.blazeCountryReversed;
				}

				// Example: Blaze on Desert with additionalParam 2 gets blazeDesert_2 from the
				// normal selector but null from this one.
				return speedLimits;
		}


		/// <summary>
		/// Bullet reversed selector, with the same three tracks and the same null result on any
		/// other.
		/// </summary>
		int[] BulletSelectReversed(Car car)
		{
				int[] speedLimits = null;
		
				if (Global.raceData.trackInfo.track == TrackInfo.Track.Monza)
				{
						speedLimits = new int [AISpeedLimits.bulletMonzaReversed.Length];
						speedLimits = AISpeedLimits.bulletMonzaReversed;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Canyon)
				{
						speedLimits = new int[AISpeedLimits.bulletCanyonReversed.Length];
						speedLimits = AISpeedLimits.bulletCanyonReversed;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Country)
				{
						speedLimits = new int [AISpeedLimits.bulletCountryReversed.Length];
						speedLimits = AISpeedLimits.bulletCountryReversed;
				}
				
				return speedLimits;
		}


		/// <summary>
		/// R18 reversed selector; only Monza, Canyon and Country produce a table.
		/// </summary>
		int[] R18SelectReversed(Car car)
		{
				int[] speedLimits = null;
		
				// Monza is checked first, then Canyon, then Country; any other track skips all
				// three tests.
				if (Global.raceData.trackInfo.track == TrackInfo.Track.Monza)
				{
						speedLimits = new int [AISpeedLimits.r18MonzaReversed.Length];
						speedLimits = AISpeedLimits.r18MonzaReversed;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Canyon)
				{
						speedLimits = new int[AISpeedLimits.r18CanyonReversed.Length];
						speedLimits = AISpeedLimits.r18CanyonReversed;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Country)
				{
						speedLimits = new int [AISpeedLimits.r18CountryReversed.Length];
						speedLimits = AISpeedLimits.r18CountryReversed;
				}
				
				return speedLimits;
		}


		/// <summary>
		/// Sunstorm reversed selector, returning sunstormMonzaReversed, sunstormCanyonReversed,
		/// sunstormCountryReversed or null.
		/// </summary>
		int[] SunstormSelectReversed(Car car)
		{
				int[] speedLimits = null;
		
				if (Global.raceData.trackInfo.track == TrackInfo.Track.Monza)
				{
						speedLimits = new int [AISpeedLimits.sunstormMonzaReversed.Length];
						speedLimits = AISpeedLimits.sunstormMonzaReversed;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Canyon)
				{
						speedLimits = new int[AISpeedLimits.sunstormCanyonReversed.Length];
						speedLimits = AISpeedLimits.sunstormCanyonReversed;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Country)
				{
						speedLimits = new int [AISpeedLimits.sunstormCountryReversed.Length];
						speedLimits = AISpeedLimits.sunstormCountryReversed;
				}
				
				return speedLimits;
		}


		/// <summary>
		/// Tsunami reversed selector, with the same three-track mapping as the other reversed
		/// selectors.
		/// </summary>
		int[] TsunamiSelectReversed(Car car)
		{
				int[] speedLimits = null;
		
				if (Global.raceData.trackInfo.track == TrackInfo.Track.Monza)
				{
						speedLimits = new int [AISpeedLimits.tsunamiMonzaReversed.Length];
						speedLimits = AISpeedLimits.tsunamiMonzaReversed;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Canyon)
				{
						speedLimits = new int[AISpeedLimits.tsunamiCanyonReversed.Length];
						speedLimits = AISpeedLimits.tsunamiCanyonReversed;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Country)
				{
						speedLimits = new int [AISpeedLimits.tsunamiCountryReversed.Length];
						speedLimits = AISpeedLimits.tsunamiCountryReversed;
				}
				
				return speedLimits;
		}


		/// <summary>
		/// Vice reversed selector; as with every reversed selector here, no Desert table can come
		/// back.
		/// </summary>
		int[] ViceSelectReversed(Car car)
		{
				int[] speedLimits = null;
		
				if (Global.raceData.trackInfo.track == TrackInfo.Track.Monza)
				{
						speedLimits = new int [AISpeedLimits.viceMonzaReversed.Length];
						speedLimits = AISpeedLimits.viceMonzaReversed;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Canyon)
				{
						speedLimits = new int[AISpeedLimits.viceCanyonReversed.Length];
						speedLimits = AISpeedLimits.viceCanyonReversed;
				}
				else if (Global.raceData.trackInfo.track == TrackInfo.Track.Country)
				{
						speedLimits = new int [AISpeedLimits.viceCountryReversed.Length];
						speedLimits = AISpeedLimits.viceCountryReversed;
				}
				
				return speedLimits;
		}
}
