/*
 * Holds the game's shared static state and the data types a race is built from. Global.Init loads
 * Options, the name list and PlayerStats once. Options and PlayerData keep settings and progress
 * in memory, write them to preferences through Save and fire events when values change. RaceData
 * puts the player's CarInfo in slot 0, fills the other slots with opponents that CarInfo generates
 * at random, then assigns names.
 */
using UnityEngine;
using EventExtensions;

/// <summary>
/// A car model, a skin index kept in 0 to 3 by random choice or clamping, and a display name that
/// RaceData fills in.
/// </summary>
public class CarInfo
{
	//Class for holding information on a car. By default it's a random car from calibration + ordinary tier and random from 4 skins
	public CarModel model;
	public int skin;
	public string name;

	public CarInfo()
	{
		// The int overload of Random.Range excludes its upper bound, so the cast receives 2
		// through 16.
		model = (CarModel)Random.Range(2, 17); //Return any car without Tsunami
		// Same exclusive bound: the skin is 0, 1, 2 or 3.
		skin = Random.Range(0,4);
	}

	public CarInfo(CarModel model)
	{
		//Generate car from a provided carModel
		this.model = model;
		// Only the model is fixed; the skin is still drawn from 0 to 3.
		skin = Random.Range(0, 4);
	}
	
	public CarInfo(CarModel model, int skin)
	{
		this.model = model;
		// Clamping keeps a caller's skin inside the four skins: 5 becomes 3 and -1 becomes 0.
		// FillOpponentsWithCar relies on this when it passes slot indexes as skins.
		this.skin = Mathf.Clamp(skin, 0, 3);
	}

	/// <summary>
	/// Picks one of thirteen listed models, each with a 1 in 13 chance, and a random skin through
	/// the one-model constructor.
	/// </summary>
	public static CarInfo GetRandomUpToMidTier()
	{
		// Tsunami is only the starting value; cases 0 to 12 cover every number Random.Range can
		// return here, so it is always replaced.
		CarModel model = CarModel.Tsunami;
		// The exclusive upper bound gives randomNum from 0 to 12.
		int randomNum = Random.Range(0, 13);

		switch ( randomNum )
		{
		case 0:
			model = CarModel.Bullet;
			break;
		 
		case 1:
			model = CarModel.Blaze;
			break;
				
		case 2:
			model = CarModel.Sunstorm;
			break;
				
		case 3:
			model = CarModel.Vice;
			break;
				
		case 4:
			model = CarModel.FordFiesta;
			break;
				
		case 5:
			model = CarModel.Porsche911GT3;
			break;
				
		case 6:
			model = CarModel.BMW328iE36;
			break;
				
		case 7:
			model = CarModel.AstonMartinV12VantageGT3;
			break;
				
		case 8:
			model = CarModel.DodgeViper;
			break;
				
		case 9:
			model = CarModel.NissanSkyline;
			break;
				
		case 10:
			model = CarModel.FordMustangGT;
			break;
				
		case 11:
			model = CarModel.ChevroletChevelleSS;
			break;
				
		case 12:
			model = CarModel.PlymouthCuda;
			break;
		}
		
		return new CarInfo(model);
	}
    
    /// <summary>
    /// Maps each listed model to Old or New; a model not listed falls through the switch to Old.
    /// </summary>
    public CarSetupType SetupType(CarModel carModel)
    {
		switch(carModel)
		{
			case CarModel.Blaze: return CarSetupType.Old;
			case CarModel.Bullet: return CarSetupType.Old;
			case CarModel.R18: return CarSetupType.Old;
			case CarModel.Sunstorm: return CarSetupType.Old;
			case CarModel.Tsunami: return CarSetupType.Old;
			case CarModel.Vice: return CarSetupType.Old;

			case CarModel.FordFiesta: return CarSetupType.New;
			case CarModel.Porsche911GT3: return CarSetupType.New;
			case CarModel.BMW328iE36: return CarSetupType.New;
			case CarModel.AstonMartinV12VantageGT3: return CarSetupType.New;
			case CarModel.DodgeViper: return CarSetupType.New;
			case CarModel.NissanSkyline: return CarSetupType.New;
			case CarModel.FordMustangGT: return CarSetupType.New;
			case CarModel.ChevroletChevelleSS: return CarSetupType.New;
			case CarModel.PlymouthCuda: return CarSetupType.New;
			case CarModel.AudiR10_1: return CarSetupType.New;
			case CarModel.AudiR10_2: return CarSetupType.New;
		}
		return CarSetupType.Old;
	}

}

/// <summary>
/// Process-wide race and start-up state; Init and LateInit each run their body at most once,
/// guarded by their flags.
/// </summary>
public static class Global
{
    /// <summary>
    /// The next race's setup; the car select screen assigns a new RaceData here before starting the
    /// game.
    /// </summary>
    public static RaceData raceData;
    public static bool forceBuiltinCarSetups; //if enabled, builtin car speeds will be used instead of SDK Ab Test ones
    public static bool startRecordingOnLoad = true;

    private static bool initialized;
    private static bool lateInitialized;
    public static bool isCurrTrackReversed;

    public static void Init()
    {
        if (!initialized)
        {
            Options.Load();
            NameManager.Init();
            PlayerStats.Load();


            // The flag is set after the loads, so a call that throws partway leaves it false and a
            // later call retries everything.
            initialized = true;
        }
    }

    public static void LateInit()
    {
        if (!lateInitialized)
        {
            StoreManager.Create();
            EscapeButtonHandler.Init();
            // As in Init, the flag is set last, and any further call does nothing.
            lateInitialized = true;
        }
    }
}

/// <summary>
/// Settings held in static fields, with 0.75 as the default volume; setters notify listeners only
/// when the value actually changes.
/// </summary>
public static class Options
{
    private static bool steeringWithGyro;
    private static float musicVolume = 0.75f;
    private static float soundVolume = 0.75f;

    #region keys
    const string musicVolumePrefsKey = "OptionsMusicVol";
    const string soundVolumePrefsKey = "OptionsSoundVol";
    const string steeringMethodPrefsKey = "SteeringMethod";
    #endregion

    #region events
    public static event EventExtensions.EventDelegate SteeringMethodChangedEvent;
    public static event EventExtensions.EventDelegate MusicVolumeChanged;
    public static event EventExtensions.EventDelegate SoundVolumeChanged;
    #endregion

    #region properties
    public static float MusicVolume
    {
        get { return musicVolume; }
        set
        {
            // Exact float comparison, so assigning the same value fires nothing. The volume
            // setters do not save; the change persists only when Options.Save is called.
            if (musicVolume != value)
            {
                musicVolume = value;
                MusicVolumeChanged.Fire();
            }
        }
    }

    public static float SoundVolume
    {
        get { return soundVolume; }
        set
        {
            if (soundVolume != value)
            {
                soundVolume = value;
                SoundVolumeChanged.Fire();
            }
        }
    }

    public static bool SteeringWithGyro
    {
        get { return steeringWithGyro; }
        set
        {
            if (steeringWithGyro != value)
            {
                steeringWithGyro = value;
                SteeringMethodChangedEvent.Fire();
                // Unlike the volume setters, steering saves all three options right after
                // notifying listeners.
                Save();
            }
        }
    }
    #endregion

    #region methods
    public static void Save()
    {
        PlayerPrefs.SetFloat(musicVolumePrefsKey, musicVolume);
        PlayerPrefs.SetFloat(soundVolumePrefsKey, soundVolume);
        // Load treats the steering flag as gyro only when the stored int equals 1.
        PlayerPrefs.SetInt(steeringMethodPrefsKey, steeringWithGyro.ToBit());
        PlayerPrefs.Save();
    }

    public static void Load()
    {
        // Fields are assigned directly, so no change events fire while loading; any exception sets
        // all three back to their defaults.
        try
        {
            // Volumes are clamped to 0..1, so a stored 1.4 loads as 1; a missing key gives 0.75.
            musicVolume = Mathf.Clamp01(PlayerPrefs.GetFloat(musicVolumePrefsKey, .75f));
            soundVolume = Mathf.Clamp01(PlayerPrefs.GetFloat(soundVolumePrefsKey, .75f));
            // Gyro steering needs the stored flag, which defaults to 1, and a gyroscope or
            // accelerometer. A device with neither loads false even if true was saved.
            steeringWithGyro = (PlayerPrefs.GetInt(steeringMethodPrefsKey, 1) == 1)
                               && (SystemInfo.supportsGyroscope || SystemInfo.supportsAccelerometer);
        }
        catch (System.Exception ex)
        {
            musicVolume = 0.75f;
            soundVolume = 0.75f;
            steeringWithGyro = true;
        }
    }
    #endregion
}

/// <summary>
/// Player profile kept as one ';'-separated record under a single SecurePrefs key; Save writes
/// every field and Load restores them or resets them to defaults.
/// </summary>
public static class PlayerData
{
	const bool defaultPremiumState = false; //should be false
	const string prefsKey = "Player" ; //kinda signature as well

	public static string name;
	public static int lastPlayedCarNum;
	/// <summary>
	/// One skin index per car number, 15 entries after Load or Reset.
	/// </summary>
	public static int[] lastPlayerCarSkinNums;
	public static bool premiumVersion;
	public static int trainingRaces; // number of "training" races for new players
	public static bool loggedWithGameService;

    #region events
    public static event EventExtensions.EventDelegate PremiumUnlockedEvent;
    #endregion

    #region methods
    public static bool IsCarUnlocked(int carNum)
	//Invoked to tell is player have access to car by carNum
	{
		// Every car counts as unlocked; the argument is not read.
		return true;
	}
	
	public static bool IsTrackUnlocked(int trackNum)
	//Invoked to tell is player have access to track by trackNum
	//TrackInfo reference is not used here to avoid cross-datatype depedencies. 
	{
		// Every track counts as unlocked.
		return true;
	}
	
	public static void SetNick(string newNick)
	{
		//That's simple. Just setter. MonoBehaviours will use a lot of this setter (InputField text usually).
		// The field separator is left out, so the saved record keeps its fields.
		name = newNick.Replace(";", "");
		// A null newNick throws on Replace before anything is saved. For example, "Max;1" is
		// stored as "Max1".
		Save();
	}

	public static void Save()
	{               
		System.Text.StringBuilder sb = new System.Text.StringBuilder();

		// Seven fields in this order: name, last car number, skin list, premium bit, name again,
		// trainingRaces, game-service bit. Load reads them by position, so any change here must be
		// mirrored there.
		sb.Append(name).Append(';');
		sb.Append(lastPlayedCarNum).Append(';');
		// The skin list's own separator cannot be ';', or Split in Load would break it into extra
		// fields. It must match what Helper.ParseStringToIntArray reads by default.
		sb.AppendCollection(lastPlayerCarSkinNums).Append(';');
		sb.Append(premiumVersion.ToBit()).Append(';');
		sb.Append(name).Append(';');
		sb.Append(trainingRaces).Append(';');
		sb.Append(loggedWithGameService.ToBit());
		
		SecurePrefs.SetString(prefsKey, sb.ToString());
		PlayerPrefs.Save();
	}

	public static void Load()
	{
		//sets all variables from player preferences; turns to defaults if there are none.
		try
		{
			string data = SecurePrefs.GetString(prefsKey);
			
			// An empty or null record throws below, so it takes the same Reset path as corrupt
			// data.
			if (!string.IsNullOrEmpty(data))
			{
				string[] parameters = data.Split (';');
				
				name = parameters[0]; //name
				lastPlayedCarNum = int.Parse( parameters[1] ); //int selected car
				lastPlayerCarSkinNums = Helper.ParseStringToIntArray(parameters[2]);
				// Pads with zeros or truncates to 15 entries so that car numbers 0 to 14 can be
				// indexed. For example, a stored list of 6 gains nine zeros.
				System.Array.Resize(ref lastPlayerCarSkinNums, 15);
				premiumVersion = (int.Parse(parameters[3]) == 1); //bool boughtPremium
				// Fields 0 and 4 both feed name; this assignment comes last and wins.
				name = parameters[4]; //name
				trainingRaces = int.Parse(parameters[5]); //number of "training" races
				loggedWithGameService = int.Parse(parameters[6]) == 1;  //Logined on to Google Play Services or Game Center
			}
			else
			{
				throw new System.Exception("No data");
			}
		}
		catch (System.Exception ex)
		{
			// A missing field or an unparsable number lands here. Reset changes memory only, and
			// the defaults reach storage on the next Save.
			Reset();
		}
	}

	public static void PremiumBought()
	{
		premiumVersion = true;
		Save();
		// The profile is saved before PremiumUnlockedEvent fires, so listeners such as
		// CarSelectPane.RefreshLock run after the state is stored.
		PremiumUnlockedEvent.Fire();
	}

	public static void LoggedWithGameService()
	{
		// Saves only on the first change from false to true; later calls write nothing.
		if (!loggedWithGameService)
		{
			loggedWithGameService = true;
			Save();
		}
	}

	/// <summary>
	/// Defaults: name "You", car 0, 15 zero skin indexes, one training race, not premium, not
	/// logged in.
	/// </summary>
	static void Reset()
	{
		name = "You";
		lastPlayedCarNum = 0;
		lastPlayerCarSkinNums = new int[15];
		premiumVersion = defaultPremiumState;
		trainingRaces = 1;
		loggedWithGameService = false;
	}
    #endregion
}

/// <summary>
/// Race counters kept as one record: per-track counts, per-car per-skin counts and top speed.
/// </summary>
public static class PlayerStats
{
	const string prefsKey = "PlayerStats";

	/// <summary>
	/// Sizes used when building defaults: 6 car rows of 4 skins, and 6 track slots for 3 tracks in
	/// both directions.
	/// </summary>
	const int carNum = 6;
	const int carColorNum = 4;
	const int trackNum = 6;

	public static int[] timesRacedOnTracks;
	public static int[][] timesRacedWithCars;
	public static int maxSpeed;
	
	public static void Load()
	{
		try
		{
			string data = SecurePrefs.GetString( prefsKey );
            
			if ( data != string.Empty )
			{
				string[] parameters = data.Split(';');

				//setting times raced on tracks
				timesRacedOnTracks = Helper.ParseStringToIntArray(parameters[0], '.');
				// A shorter stored array is padded with zeros up to 6; a longer one is kept as it
				// is.
				if (timesRacedOnTracks.Length < trackNum)
				{
					System.Array.Resize(ref timesRacedOnTracks, trackNum);
				}

				//setting times raced with cars
				string[] carSkinArrays = parameters[1].Split(',');
				// Car rows are rebuilt from whatever was stored, without padding, so their count
				// and widths follow the saved data rather than carNum and carColorNum.
				timesRacedWithCars = new int[carSkinArrays.Length][];
				for (int i = 0; i < carSkinArrays.Length; ++i)
				{
					timesRacedWithCars[i] = Helper.ParseStringToIntArray(carSkinArrays[i], '.');
				}
				
				maxSpeed = int.Parse( parameters[2] );
			}
			
			else
			{
				throw new System.Exception("No data");
			}
		}
		
		catch (System.Exception ex)
		{
			// Parse or index failures reset the counters to zero, and Reset saves that right away.
			Reset();
		}
	}

	/// <summary>
	/// Builds the layout Load expects: track counts joined by '.', then ';', each car's skin counts
	/// joined by '.' with ',' between cars, then ';', then maxSpeed.
	/// </summary>
	public static void Save()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		
		//concatenating racesOnTracks to the string
		sb.AppendCollection(timesRacedOnTracks, '.').Append(';');
		
		//concatenating racesWithCars
        foreach(int[] carSkins in timesRacedWithCars)
		{
			sb.AppendCollection(carSkins, '.').Append(',');
		}
		sb.RemoveLast().Append(';');
		
		//concatenating other stuff
		sb.Append(maxSpeed);
		
		// Unlike PlayerData.Save, this does not call PlayerPrefs.Save.
		SecurePrefs.SetString(prefsKey, sb.ToString());
	}
	
	static void Reset()
	{
		timesRacedOnTracks = new int[trackNum];
		timesRacedWithCars = new int[carNum][];
		
		for (int i = 0; i < carNum; ++i)
		{
			timesRacedWithCars[i] = new int[carColorNum];
		}
		
		Save();
	}
	
	public static void AddTrackCompletion(TrackInfo.Track track, bool isReverse, float bestLapTime)
	{
		// Slots: Monza 0 or 2, Canyon 1 or 3, Country 4 or 5 for forward or reverse; any other
		// track stays at slot 0.
		int trackIndex = 0;
		
		switch (track)
		{
			case TrackInfo.Track.Monza:
				trackIndex = (isReverse == false) ? 0 : 2;
				break;
				
			case TrackInfo.Track.Canyon:
				trackIndex = (isReverse == false) ? 1 : 3;
				break;
				
			case TrackInfo.Track.Country:
				trackIndex = (isReverse == false) ? 4 : 5;
				break;
		}
		timesRacedOnTracks[trackIndex] ++;
		
		CheckForTrackAchiev();
	}
	
	static void CheckForTrackAchiev()
	{
        bool ownsOneOfEveryTrack = true;
		
        foreach(int timesRaced in timesRacedOnTracks)
		{
            if(timesRaced == 0)
			{
                ownsOneOfEveryTrack = false;
			}
		}
	}
	
	public static void AddCarCompletion(CarModel model, int skin)
	{
		// Only six models have their own rows; any other model, such as FordFiesta, is counted
		// under row 0 with Blaze.
		int carIndex = 0;
		
		switch (model)
		{
			case CarModel.Blaze:
				carIndex = 0;
				break;
				
			case CarModel.Bullet:
				carIndex = 1;
				break;
				
			case CarModel.R18:
				carIndex = 2;
				break;
				
			case CarModel.Sunstorm:
				carIndex = 3;
				break;
				
			case CarModel.Tsunami:
				carIndex = 4;
				break;
				
			case CarModel.Vice:
				carIndex = 5;
				break;
		}
		
		// skin indexes the car's row, which Reset makes 4 wide to match CarInfo's skins 0 to 3.
		timesRacedWithCars[carIndex][skin] ++;
		CheckForCarAchievs();
	}
	
	static void CheckForCarAchievs()
	{
        bool ownsOneOfEveryCar = true;
		bool ownsOneOfEveryCarSkin = true;

		foreach(int[] carSkins in timesRacedWithCars)
		{
			bool ownsOneOfThatCar = false;
            bool ownsAllColors = true;
			
			foreach(int skin in carSkins)
			{
				if(skin != 0)
				{
					ownsOneOfThatCar = true;
				}
                else
				{
                    ownsAllColors = false;
				}
			}

            if(ownsAllColors == false)
			{
                ownsOneOfEveryCarSkin = false;
			}
			
            if(ownsOneOfThatCar == false)
			{
                ownsOneOfEveryCar = false;
			}
		}
	}

	public static void SetNewMaxSpeed(int speed)
	{
		maxSpeed = speed;
		
		// maxSpeed is overwritten even by a lower value, and nothing is saved here. The thresholds
		// are strict: 250 reports MaxSpeed1 only, 280 reports both, and exactly 240 reports
		// neither.
		if (maxSpeed > 240)
		{
			GameServices.ReportAchiev(GameServices.AchievID.MaxSpeed1);
		}
		
		
		if (maxSpeed > 270)
		{
			GameServices.ReportAchiev(GameServices.AchievID.MaxSpeed2);
		}
	}

}

/// <summary>
/// Cars and track for the next race; slot 0 is the player and slots from 1 on are opponents.
/// </summary>
public class RaceData
{	
	//General information for controlling the next race.
	
	//Info we need to start the game
	public bool single;
	public CarInfo[] carInfos;
	public TrackInfo trackInfo;

	/// <summary>
	/// Takes the array as given. Neither this nor the single-car constructor fills opponents or
	/// assigns names.
	/// </summary>
	public RaceData(CarInfo[] carInfos)
	{
		this.carInfos = carInfos;
	}
	
	public RaceData(CarInfo carInfo)
	{
		carInfos = new CarInfo[1] {carInfo};
	}
	
	/// <summary>
	/// Three opponents against a player in an R18 with skin 0.
	/// </summary>
	public RaceData() : this(3)
	{}
	
	public RaceData(int opponentCount)
	{
		// opponentCount + 1 slots: 3 opponents give 4 cars, and 0 leaves the player alone, so
		// RandomizeOpponents then names only the player.
		carInfos = new CarInfo[opponentCount + 1];
		
		carInfos[0] = new CarInfo(CarModel.R18,0);
		RandomizeOpponents();
	}
	
	public RaceData(CarInfo carInfo, int opponentCount)
	{
		carInfos = new CarInfo[opponentCount + 1];
		
		carInfos[0] = carInfo;
		RandomizeOpponents();
	}
	
	public RaceData(TrackInfo trackInfo) : this()
	{
		this.trackInfo = trackInfo;
	}
	
	public RaceData(int opponentCount, TrackInfo trackInfo) : this(opponentCount)
	{
		this.trackInfo = trackInfo;
	}
	
	private void FillOpponentsWithCar(CarModel car)
	{
		for(int i = 1; i < carInfos.Length; ++i)
		{
			// Opponent i gets the given model with skin i, clamped by CarInfo: slots 1, 2 and 3
			// get skins 1, 2 and 3, and any later slot gets skin 3.
			carInfos[i] = new CarInfo(car, i);
		}
	}
	
	private void FillOpponentsRandomly()
	{
		CarModel playerCarModel = carInfos[0].model;
		// Slot numbers 1 to n are shuffled so the special picks below land in random positions;
		// slot 0 is never touched.
		int[] placeArray = GetPlaceArray(carInfos.Length - 1);
		placeArray.Shuffle();

		if (carInfos.Length > 1)
		{
            
			// A Tsunami player faces at least one Tsunami; otherwise the first shuffled slot gets
			// a car from the default CarInfo range.
			if (playerCarModel == CarModel.Tsunami)
			{
				carInfos[placeArray[0]] = new CarInfo(CarModel.Tsunami);
			}
			else
			{
				carInfos[placeArray[0]] = new CarInfo();
			}
		}
		if (carInfos.Length > 2)
		{
			// An R18 player gets a second car from the default range; any other player gets a
			// mid-tier car.
			if (playerCarModel == CarModel.R18)
			{
				carInfos[placeArray[1]] = new CarInfo();
			}
			else
			{
				carInfos[placeArray[1]] = CarInfo.GetRandomUpToMidTier();
			}
		}
		// Starts at 2 because the first two shuffled slots were filled above. Example: 3 opponents
		// shuffled to [3,1,2] with a Tsunami player give slot 3 a Tsunami and slots 1 and 2
		// mid-tier cars.
		for (int i = 2; i < placeArray.Length; i++)
		{
			carInfos[placeArray[i]] = CarInfo.GetRandomUpToMidTier();
		}
	}

	private int[] GetPlaceArray(int length)
	{
		int[] aray = new int[length];
		for (int i = 0; i < length; i++)
		{
			aray[i] = i + 1;
		}
		return aray;
	}
	
	private void GenerateNames()
	{
		carInfos[0].name = PlayerData.name;
		
		for(int i = 1; i < carInfos.Length; ++i)
		{
			carInfos[i].name = NameManager.GetRandomName();
		}
	}

	//Equalizes all cars to match the player
	public void EqualizeOpponents()
	{
		FillOpponentsWithCar(carInfos[0].model);
		GenerateNames();
	}
	
	//Randomizes cars to show diversity of experience
	public void RandomizeOpponents()
	{
		FillOpponentsRandomly();
		GenerateNames();
	}
}
