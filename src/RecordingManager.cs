/*
 * Holds one TrackRecordings set for each track and direction and hands out recording text for the
 * current race. Init spawns this from a Resources prefab under the persistent anchor and stores it
 * in instance. GetRandomForCurrentTrack picks the set from Global.raceData's track and reversed
 * flag, then asks that set for a random recording for the car model. Each set keeps its own
 * recent-pick memory.
 */
using System;
using UnityEngine;

public class RecordingManager : MonoBehaviour
{
    public static RecordingManager instance;

    public TrackRecordings monzaNormalRecordings;
    public TrackRecordings monzaRevRecordings;

    public TrackRecordings canyonNormalRecordings;
    public TrackRecordings canyonRevRecordings;

    public TrackRecordings countryNormalRecordings;
    public TrackRecordings countryRevRecordings;

    public static void Init()
    {
        instance = CreationHelper.SpawnLocal<RecordingManager>("Recordings/RecordingManager", PersistentAnchor.Get());
    }

    public string GetRandomForCurrentTrack(CarModel model)
    {
        var trackInfo = Global.raceData.trackInfo;
        TrackRecordings recordings = null;

        switch (trackInfo.track)
        {
            case TrackInfo.Track.Monza:
                recordings = trackInfo.reversed ? monzaRevRecordings : monzaNormalRecordings;
                break;
            case TrackInfo.Track.Canyon:
                recordings = trackInfo.reversed ? canyonRevRecordings : canyonNormalRecordings;
                break;
            case TrackInfo.Track.Country:
                recordings = trackInfo.reversed ? countryRevRecordings : countryNormalRecordings;
                break;
        }
        // A track not listed above, or an unassigned set, gives an empty string.
        if (recordings == null)
            return String.Empty;

        return recordings.GetRandomForCar(model);
    }
}
