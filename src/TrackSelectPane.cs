/*
 * The track selection pane. Awake selects index 0 and subscribes to premium unlocks. Selecting a
 * track highlights buttonRenderers[i], shows the name and overview from tracks[i], and shows
 * either the race or the unlock button based on PlayerData.IsTrackUnlocked. RaceAction writes the
 * chosen track into Global.raceData and asks MenuController to load it. buttonRenderers and tracks
 * share indices, and the left and right arrows wrap around.
 */
using UnityEngine;
using System;

public class TrackSelectPane : Pane, IEscapeBackable {

    public TextMesh trackNameDisplay;
    public Renderer[] buttonRenderers;

    public Renderer currentButtonRenderer;
    public Material buttonSelectedMat;
    public Material buttonUnselectedMat;
    private int selectedTrackNum;

    private int trackCount;
    private bool isReverse;
    public TrackSelectInfo[] tracks;

    public Renderer trackOverview;
    public Material[] trackOverviewMats;

    public GameObject raceButton;
    public GameObject unlockButton;

    private bool isLoading = false;
	// Use this for initialization
	void Awake () {
        trackCount = tracks.Length;
        SelectTrack(0);
        PlayerData.PremiumUnlockedEvent += RefreshLockStatus;
	}

    void OnDestroy() {
        PlayerData.PremiumUnlockedEvent -= RefreshLockStatus;
    }

    void OnEnable() {
        EscapeButtonHandler.Register(this);
    }

    void OnDisable() {
        EscapeButtonHandler.Deregister(this);
    }

    void SelectTrack(int trackNum) {

        // Un-highlights the previous button; the null check covers the case before any button has
        // been highlighted.
        if (currentButtonRenderer != null) currentButtonRenderer.material = buttonUnselectedMat;
        currentButtonRenderer = buttonRenderers[trackNum];
        currentButtonRenderer.material = buttonSelectedMat;

        isReverse = trackNum >= 2;
        
        selectedTrackNum = trackNum;
        trackNameDisplay.text = tracks[selectedTrackNum].displayName;
        trackOverview.material = tracks[selectedTrackNum].overviewMat;

        RefreshLockStatus();
    }

    public void TrackSelectAction(int trackNum) {
        SelectTrack(trackNum);
    }

    void RaceAction() {
        TrackSelectInfo trackInfo = tracks[selectedTrackNum];
        Global.raceData.trackInfo = new TrackInfo(trackInfo.track, trackInfo.isReverse, true);
        Global.raceData.trackInfo.additionalParam = trackInfo.additionalParam;
		// While training races remain, the race lasts one lap and the opponents are equalized.
		if (PlayerData.trainingRaces > 0) {
			Global.raceData.trackInfo.lapOverride = 1;
			Global.raceData.EqualizeOpponents();
		}
        // Desert trims the car list: additionalParam 4 keeps only the first entry, and any other
        // value keeps the first four. Array.Resize keeps the leading entries and pads with nulls
        // if there were fewer.
        if (trackInfo.track == TrackInfo.Track.Desert) {
            if (trackInfo.additionalParam != 4) {
                Array.Resize(ref Global.raceData.carInfos, 4);
            }
            else {
                Array.Resize(ref Global.raceData.carInfos, 1);
            }
        }

        // Once set, escape no longer goes back; nothing in this class clears it.
        isLoading = true;

        MenuController.instance.ContinueFromTrackSelect();
    }

    void BackAction() {
        MenuController.instance.BackFromTrackSelect();
    }

    void RefreshLockStatus() {
        if (PlayerData.IsTrackUnlocked(selectedTrackNum)) {
            raceButton.SetActive(true);
            unlockButton.SetActive(false);
        }
        else {
            unlockButton.SetActive(true);
            raceButton.SetActive(false);
        }

    }

    void TrackLeftAction() {
        int newNum = selectedTrackNum - 1;
        // Going left from 0 wraps to the last track; going right from the last track wraps to 0.
        if (newNum < 0) newNum = trackCount - 1;

        SelectTrack(newNum);
    }

    void TrackRightAction() {
        int newNum = selectedTrackNum + 1;
        if (newNum > trackCount - 1) newNum = 0;

        SelectTrack(newNum);
    }

    public void EscapeButtonAction() {
        if(!isLoading) BackAction();
    }
}
