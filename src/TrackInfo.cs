/// <summary>
/// Which track the next race runs on, in which direction, and its lap and layout settings.
/// </summary>
public class TrackInfo
{
	public enum Track
	{
		Monza,
		Canyon,
		Country,
		Desert,
		StreetGrid
	}

	public Track track;
	public bool reversed;
	// -1 keeps the track's own lap count.
	public int lapOverride = -1;
	// Desert layout variant: 1, 2 or 3, or anything else for a random one.
	public int additionalParam;

	public TrackInfo(Track track, bool reversed, bool first)
	{
		this.track = track;
		this.reversed = reversed;
	}

	/// <summary>
	/// The track is the one whose name the level name holds, e.g. "Canyon" for a level "Canyon".
	/// </summary>
	public TrackInfo(string levelName, bool reversed, bool first) : this(Track.Monza, reversed, first)
	{
		foreach (Track t in System.Enum.GetValues(typeof(Track)))
		{
			if (levelName.Contains(t.ToString()))
			{
				track = t;
			}
		}
	}

	public string GetTrackLevelName()
	{
		return track.ToString();
	}

	/// <summary>
	/// The folder under Races/ for this track and direction, e.g. "MonzaReversed".
	/// </summary>
	public string GetRecordingsFolderName()
	{
		return track + (reversed ? "Reversed" : "Normal");
	}
}
