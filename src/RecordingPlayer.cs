/*
 * Replays a recorded drive by moving this transform along a list of timed snapshots, loaded from a
 * builtin recording or from per-track files under the persistent data folder. The Play methods
 * fill the snapshot list and call Play, which enables the component. From then on, LateUpdate
 * interpolates position, rotation and wheel spin against Timer.time until the list runs out and
 * Stop disables it. A static per-car-type list of used files keeps random picks from repeating
 * across all players until Reset clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
public class RecordingPlayer : MonoBehaviour {
    List<Recorder.Snapshot> snapshots;
    Transform tf;

    int currentSnapshotNum;
    Recorder.Snapshot currentSnapshot;
    Recorder.Snapshot nextSnapshot;
    float timeAdjustment;

    public Transform[] wheels;
    Vector3 wheelRotation;
    Vector3 angle;
    public void Awake() {
        tf = transform;
        enabled = false;
        wheelRotation = Vector3.zero;
    }

    /// <summary>
    /// Changes the caller's list, because the current pose is inserted at index 0. The list needs
    /// at least five entries before the call, since index 5 is read right after the insert.
    /// </summary>
    public void Play(List<Recorder.Snapshot> snapshots, float timeAdjustment = -1f) {
        this.snapshots = snapshots;
        angle = tf.localEulerAngles;

        var pos = tf.position;
        // Keeps this car's horizontal position and takes only the height of the first recorded
        // snapshot.
        pos.y = snapshots[0].position.y;
        tf.position = pos;

        snapshots.Insert(0, new Recorder.Snapshot(pos, tf.localEulerAngles, timeAdjustment));
        currentSnapshot = snapshots[0];
        // Playback begins at index 4 but interpolates from the inserted start pose, so the car
        // glides from where it stands toward snapshot 5.
        currentSnapshotNum = 4;
        nextSnapshot = snapshots[currentSnapshotNum + 1];

		this.timeAdjustment = timeAdjustment;
        enabled = true;
    }

    void LateUpdate() {
        // Two entries are kept in reserve, so the list ends once the index reaches Count - 2.
        if (currentSnapshotNum >= snapshots.Count - 2) {
            Stop();
        } else {
            var time = Timer.time + timeAdjustment;

            // Skips every snapshot whose successor's time has already passed, so a long frame can
            // advance several entries.
            while (currentSnapshotNum < snapshots.Count - 2 && snapshots[currentSnapshotNum + 1].time < time) {
                currentSnapshotNum++;
                currentSnapshot = snapshots[currentSnapshotNum];
                nextSnapshot = snapshots[currentSnapshotNum + 1];
            }

            // This is the fraction of the current segment that has elapsed. For example, with
            // current time 2, next time 4 and clock 3, it gives 1 - 1/2 = 0.5. Vector3.Lerp clamps
            // it to the 0 to 1 range.
            var b = 1 - (nextSnapshot.time - time) / (nextSnapshot.time - currentSnapshot.time);

            if (currentSnapshotNum == 4) {
                // Squaring eases in on the first segment, so at halfway the car has moved a
                // quarter of the distance.
                b *= b;
            }

            var newPos = Vector3.Lerp(currentSnapshot.position, nextSnapshot.position, b);

            var oldPos = tf.position;
            tf.position = newPos;

            var sqrMag = (newPos - oldPos).sqrMagnitude;
            
            // Each frame moves the stored angle 40% of b toward the next rotation, which smooths
            // the heading rather than tracking it exactly.
            angle = RotLerp(angle, nextSnapshot.rotation, 0.4f * b);
            tf.eulerAngles = angle;

            // The wheel turn comes from the squared distance moved this frame.
            RotateWheels(sqrMag * 2000f / Mathf.PI);
        }
    }

    public Vector3 RotLerp(Vector3 oldRot, Vector3 newRot, float t) {
        var x = Mathf.LerpAngle(oldRot.x, newRot.x, t);
        var y = Mathf.LerpAngle(oldRot.y, newRot.y, t);
        var z = Mathf.LerpAngle(oldRot.z, newRot.z, t);

        return new Vector3(x, y, z);
    }

    void RotateWheels(float angle) {
        wheelRotation.x += angle;
        foreach (var item in wheels) {
            item.localEulerAngles = wheelRotation;
        }
    }

    /// <summary>
    /// Hands Stop and a delay of 1.5 seconds to Reinvoke.
    /// </summary>
    public void StopAfterDelay() {
        this.Reinvoke(Stop, 1.5f);
    }
    public void Stop() {
        enabled = false;
    }

    public void PlayFromBuiltin(float timeAdjustment = 0f) {
        snapshots = new List<Recorder.Snapshot>();

        string text = RecordingManager.instance.GetRandomForCurrentTrack(GetComponent<Car>().type);

        if (!string.IsNullOrEmpty(text)) {
            var lines = text.Split('\n');
            foreach (var line in lines) {
                if (!string.IsNullOrEmpty(line)) {
                    snapshots.Add(new Recorder.Snapshot(line));
                }
            }

            this.Play(snapshots, timeAdjustment);
        }
    }

    public void PlayFromFile(string filename, float timeAdjustment = 0f) {
        snapshots = new List<Recorder.Snapshot>();

        var dir = Application.persistentDataPath + "/Races/" + Global.raceData.trackInfo.GetRecordingsFolderName() + "/";
        
        var path = dir + filename;
        playedFilename = filename;
        
        if (File.Exists(path)) {
            var lines = File.ReadAllLines(path);
            foreach (var line in lines) {
                if (!string.IsNullOrEmpty(line)) {
                    snapshots.Add(new Recorder.Snapshot(line));
                }
            }

            // Files with fewer than ten snapshot lines are ignored.
            if (snapshots.Count >= 10) {
                this.Play(snapshots, timeAdjustment);
            }
        }
    }

    static Dictionary<string, List<string>> usedRecordings = new Dictionary<string, List<string>>();

    public void PlayRandomForCurrentCar(float timeAdjustment = 0f) {
        var type = GetComponent<Car>().type.ToString();

        var dir = Application.persistentDataPath + "/Races/" + Global.raceData.trackInfo.GetRecordingsFolderName() + "/";
        IOHelper.CreateDirIfDoesntExist(dir);

        var allVehicleRecordings = IOHelper.GetFilesInDir(dir, type);
        // type + ".txt" holds the last recording number, not snapshots.
        allVehicleRecordings.Remove(type + ".txt");

        if (allVehicleRecordings.Count > 0) {
            if (usedRecordings.ContainsKey(type)) {
                foreach (var recording in usedRecordings[type]) {
                    allVehicleRecordings.Remove(recording);
                }
            } else {
                usedRecordings[type] = new List<string>();
            }

            // Once every file for this type has been used, nothing plays until Reset runs.
            if (allVehicleRecordings.Count > 0) {
                var chosenRecording = allVehicleRecordings[UnityEngine.Random.Range(0, allVehicleRecordings.Count)];
                usedRecordings[type].Add(chosenRecording);

                PlayFromFile(chosenRecording, timeAdjustment);
            }
        }
    }

    public void PlayLastForCurrentCar(float timeAdjustment = 0f) {
        var type = GetComponent<Car>().type.ToString();

        var dir = Application.persistentDataPath + "/Races/" + Global.raceData.trackInfo.GetRecordingsFolderName() + "/";
        IOHelper.CreateDirIfDoesntExist(dir);

        var allVehicleRecordings = IOHelper.GetFilesInDir(dir, type);

        if (allVehicleRecordings.Count > 0) {
            var metaPath = dir + type + ".txt";
            var lastRecording = File.Exists(metaPath) ? int.Parse(File.ReadAllText(metaPath)) : 1;
            var chosenRecording = (string)null;

            while (lastRecording >= 0 && !File.Exists(dir + (chosenRecording = type + (lastRecording--).ToString() + ".txt")));

            if (lastRecording != -1) {
                PlayFromFile(chosenRecording, timeAdjustment);
            }
        }
    }

    public static void Reset() {
        usedRecordings.Clear();
    }

    void DeleteCurrentlyPlayed() {
        // Removes the file most recently passed to PlayFromFile, whether or not that file loaded.
        File.Delete(Application.persistentDataPath + "/Races/" + Global.raceData.trackInfo.GetRecordingsFolderName() + "/" + playedFilename);
        playedFilename = null;
    }

    string playedFilename;
}
