/*
 * Inspector data for one selectable track: display name, track, direction, preview material and an
 * extra parameter.
 */
using UnityEngine;

public class TrackSelectInfo : MonoBehaviour {
    public string displayName;
    public TrackInfo.Track track;
    public bool isReverse;
    public Material overviewMat;
    public int additionalParam;
}
