/*
 * Stores recorded TextAssets for each car model and returns the text of one picked at random,
 * avoiding recent picks. GetRandomForCar selects the model's array, and GetRandomNotUsed draws
 * from it. Up to three recent names are kept in lastUsedNames, which is shared by every car in
 * this component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TrackRecordings : MonoBehaviour
{
    public TextAsset[] bullet;
    public TextAsset[] blaze;
    public TextAsset[] r18;
    public TextAsset[] sunstorm;
    public TextAsset[] tsunami;
    public TextAsset[] vice;

    private Queue<string> lastUsedNames = new Queue<string>();

    public string GetRandomForCar(CarModel model)
    {
        TextAsset[] records = null;

        switch (model)
        {
            case CarModel.Bullet:
                records = bullet;
                break;
            case CarModel.Blaze:
                records = blaze;
                break;
            case CarModel.R18:
                records = r18;
                break;
            case CarModel.Sunstorm:
                records = sunstorm;
                break;
            case CarModel.Tsunami:
                records = tsunami;
                break;
            case CarModel.Vice:
                records = vice;
                break;
        }
        // Models with no array here, and arrays that are empty or unassigned, give an empty
        // string.
        if (records == null || records.Length == 0)
            return String.Empty;

        return GetRandomNotUsed(records).text;
    }

    public TextAsset GetRandomNotUsed(TextAsset[] carRecords)
    {
        TextAsset ret;
        // Redraws while the pick is remembered, but only while the array is longer than the
        // memory. Example: with five recordings and three of them remembered, the pick must be one
        // of the other two. With three or fewer recordings and a full memory, any pick is
        // accepted.
        do
        {
            ret = carRecords.GetRandom();
        }
        while (lastUsedNames.Contains(ret.name) && carRecords.Length > lastUsedNames.Count);

        lastUsedNames.Enqueue(ret.name);
        // Keeps at most three names, and the oldest is dropped first.
        if(lastUsedNames.Count > 3)
            lastUsedNames.Dequeue();

        return ret;
    }
}
