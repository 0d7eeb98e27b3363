/*
 * Desert track variant where the lap counter shows checkpoints collected instead of laps. The
 * checkpoint order comes from one of three fixed groups or a random group. Unused scene
 * checkpoints are destroyed, and a DesertArrow floats over car 0 and points at its next
 * checkpoint. Position ranking and the wrong-way warning are turned off.
 */
using System.Collections.Generic;
using UnityEngine;

public class DesertTrackController : TrackController {
	public Object	arrowPrefab;
	private DesertArrow arrow;
	public GameObject	startPositions;

	/// <summary>
	/// Entries are 1-based indices into the scene's checkpoints array, in visiting order.
	/// </summary>
	private int[] checkpointGroup1 = new int[] {
		1, 2, 3, 4, 5, 6, 7, 8, 9, 10
	};

	private int[] checkpointGroup2 = new int[] {
		10, 11, 2, 13, 4, 7, 8, 21, 9
	};

	private int[] checkpointGroup3 = new int[] {
		2, 3, 12, 11, 10, 18, 7, 6, 16, 15, 1
	};


	public override void Init (GameController control, int lapOverride) {
		base.Init(control, lapOverride);
		// Set after base.Init, overriding the base test on the buoy count.
		positionUpdateEnabled = false;
		// base.Init has already called SetupCheckpoints, which showed an animated 1/N; this resets
		// the label to 0/N without animation.
		UpdateCheckpointDisplayForPlayer( -1, false);
		// checkpoints is already reordered here, so the start grid faces the first checkpoint of
		// the chosen group.
		startPositions.transform.LookAt(checkpoints[0].transform);
	}

	public override void SetupCars (Car[] cars) {
		base.SetupCars(cars);
		// Spawned only once and reused when cars are set up again.
		if (!arrow)
			arrow = CreationHelper.Spawn<DesertArrow>(arrowPrefab, Vector3.zero);
		arrow.FollowOver(cars[0].transform);
		arrow.PointTowards(checkpoints[0].transform);
	}

	protected override void SetupCheckpoints () {
		int[] checkpointGroup;
		switch (Global.raceData.trackInfo.additionalParam) {
			case 1:
				checkpointGroup = checkpointGroup1;
				break;
			case 2:
				checkpointGroup = checkpointGroup2;
				break;
			case 3:
				checkpointGroup = checkpointGroup3;
				break;
			default:
				checkpointGroup = GetRandomCheckpointGroup();
				break;
		}

		var usedCheckpoints = new List<TrackCheckpoint>();
		for (int i = 0; i < checkpointGroup.Length; i++) {
			usedCheckpoints.Add(checkpoints[checkpointGroup[i] - 1]);
		}
		// One less than the group size, so a lap ends on passing the last listed checkpoint rather
		// than on returning to the first. With group1's 10 entries this is 9, and
		// currentCheckpointNum climbs from -1 to 9 across the 10 passes. The base SetupCheckpoints
		// leaves this value as is because it is not -1.
		checkpointCount	= usedCheckpoints.Count - 1;
		for (int i = 0; i < checkpoints.Length; i++) {
			if (!usedCheckpoints.Contains(checkpoints[i]))
				Destroy(checkpoints[i].gameObject);
		}
		// Replaces the scene order with the group order, so checkpoint num values assigned by the
		// base follow this order.
		checkpoints = usedCheckpoints.ToArray();

		base.SetupCheckpoints();
		UpdateCheckpointDisplayForPlayer(0, true);
	}

	private int[] GetRandomCheckpointGroup() {
		var groupLength = checkpoints.Length;
		var checkpointGroup = new int[groupLength];
		for (int i = 0; i < groupLength; i++) {
			checkpointGroup[i] = i + 1;
		}
		checkpointGroup.Shuffle();
		// Random.Range with int bounds excludes the maximum, so the group keeps 10, 11 or 12
		// entries. The scene is expected to hold at least 12 checkpoints, because Resize pads a
		// shorter array with zeros.
		System.Array.Resize(ref checkpointGroup, Random.Range(10, 13));
		return checkpointGroup;
	}

	protected override void ToggleCheckpoint(int player, int num, bool enable) {
		base.ToggleCheckpoint(player, num, enable);
		if (player == 0) {
			if (enable) {
				arrow.PointTowards(checkpoints[num].transform);
			}
			else {
				// Passing checkpoint num shows num + 1 collected, for example 1/10 after
				// checkpoint 0.
				UpdateCheckpointDisplayForPlayer(num);
			}
		}
	}

	/// <summary>
	/// Empty so the base lap updates do not overwrite the checkpoint counter that shares
	/// lapDisplay.
	/// </summary>
	public override void UpdateLapDisplayForPlayer (int currentLap) {

	}

	public void UpdateCheckpointDisplayForPlayer (int cpNum, bool animated = true) {
		lapDisplay.text = string.Format("{0}/{1}", cpNum + 1, checkpoints.Length);
		if(animated)
			iTween.ScaleFrom(lapDisplay.gameObject, lapDisplay.transform.localScale * 2f, 0.5f);
	}

	protected override void ShowWrongWay() {
		//do nothing
	}

	public override Transform GetNearestBuoy (Vector3 position) {
		var buoy = base.GetNearestBuoy(position);
		// Turns the nearest buoy to face the player's next checkpoint before returning it.
		buoy.LookAt(checkpoints[playerProgresses[0].currentCheckpointNum + 1].transform.position, Vector3.up);
		return buoy;
	}
}
