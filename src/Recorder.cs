/*
 * Records a car's path as snapshots of position, rotation and race time. A snapshot is added only
 * when the car has turned at least angleDiffForSnapshot degrees, or moved more than
 * heightDiffForSnapshot vertically, since the last one. SaveSnapshotsToFile writes the snapshots
 * once as text lines to a per-track folder, numbering files per car type through a counter file.
 * The string constructor of Snapshot parses those lines back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public class Recorder : MonoBehaviour {
    private Transform tf;
    private Quaternion lastSnapshotRotation;
    private float lastSnapshotHeight;

    private readonly List<Snapshot> snapshots = new List<Snapshot>(1000);

    private readonly StringBuilder stringBuilder = new StringBuilder();

    public float angleDiffForSnapshot = 3f;
    public float heightDiffForSnapshot = 0.1f;

    public bool isRecording;
    public bool recordOnAwake;
    public bool wasSaved;

    private void Awake() {
        tf = transform;

        if (recordOnAwake) {
            StartRecording();
        } else {
            // Disabling the component stops LateUpdate, so nothing is recorded until
            // StartRecording.
            enabled = false;
        }
    }

    public void StartRecording() {
        MakeSnapshot();
        lastSnapshotRotation = tf.rotation;
        lastSnapshotHeight = tf.position.y;
        enabled = true;
    }

    public void StopRecording() {
        enabled = false;
    }

    private void LateUpdate() {
        var rotation = tf.rotation;
        float angle = Quaternion.Angle(lastSnapshotRotation, rotation);

        // Rotation is checked first, and height only when the angle is below the threshold. Each
        // kind of snapshot resets only its own baseline. With the defaults, a 3.5° turn takes a
        // snapshot, and a 2° turn with a 0.15 rise takes one by height.
        if (angle >= angleDiffForSnapshot) {
            lastSnapshotRotation = rotation;

            MakeSnapshot();
        } else {
            float heightDiff = tf.position.y - lastSnapshotHeight;
            if (Mathf.Abs(heightDiff) > heightDiffForSnapshot) {
                lastSnapshotHeight = tf.position.y;

                MakeSnapshot();
            }
        }
    }

    private void MakeSnapshot() {
        var newSnapshot = new Snapshot(tf.position, tf.eulerAngles, Timer.time);
        snapshots.Add(newSnapshot);
    }

    public List<Snapshot> GetSnapshots() {
        return snapshots;
    }

    public string SaveSnapshotsToFile() {
        // wasSaved lets a recording be written only once; later calls return string.Empty.
        if (snapshots != null && snapshots.Count > 0 && !wasSaved) {
            wasSaved = true;

            // Two final snapshots at the current pose and time close the list.
            MakeSnapshot();
            MakeSnapshot();

            stringBuilder.Clear();

            foreach (Snapshot snapshot in snapshots) {
                snapshot.AppendTo(stringBuilder);
            }

            // remove last newline
            stringBuilder.RemoveLast();

            string filePath = Application.persistentDataPath + "/Races/" + Global.raceData.trackInfo.GetRecordingsFolderName() + "/";
            IOHelper.CreateDirIfDoesntExist(filePath);

            string carType = GetComponent<Car>().type.ToString();
            int fileNumber;

            // The counter file holds the last number used. If it reads 4, it becomes 5 and the
            // path is saved as the car type followed by 5. With no counter file, the first save
            // gets number 1.
            string countFilePath = filePath + carType + ".txt";
            if (!File.Exists(countFilePath)) {
                fileNumber = 0;
            } else {
                fileNumber = int.Parse(File.ReadAllText(countFilePath));
            }

            File.WriteAllText(countFilePath, (fileNumber + 1).ToString());

            string fileName = carType + (fileNumber + 1) + ".txt";

            File.WriteAllText(filePath + fileName, stringBuilder.ToString());

            return fileName;
        }

        return string.Empty;
    }

    public static void ClearRacesForCurrentTrack() {
        // Deletes every file in the track's folder, counter files included, so numbering restarts
        // at 1.
        var dir = new DirectoryInfo(Application.persistentDataPath + "/Races/" + Global.raceData.trackInfo.GetRecordingsFolderName() + "/");
        foreach (var file in dir.GetFiles()) {
            file.Delete();
        }
    }

    [Serializable]
    public struct Snapshot {
        public Vector3 position;
        public Vector3 rotation;
        public float time;

        public Snapshot(Vector3 position, Vector3 rotation, float time) {
            this.position = position;
            this.rotation = rotation;
            this.time = time;
        }

        /// <summary>
        /// Parses one line written by AppendTo, for example "1.00,2.50,-3.00 0.0,90.0,0.0 12.345".
        /// Spaces separate position, rotation and time, and commas separate the components.
        /// </summary>
        public Snapshot(string snapshotString) {
            var invariantCult = CultureInfo.InvariantCulture;

            string[] data = snapshotString.Split(' ');

            var posString = data[0].Split(',');
            position = new Vector3(float.Parse(posString[0], invariantCult), float.Parse(posString[1], invariantCult), float.Parse(posString[2], invariantCult));

            string[] rotString = data[1].Split(',');
            rotation = new Vector3(float.Parse(rotString[0], invariantCult), float.Parse(rotString[1], invariantCult), float.Parse(rotString[2], invariantCult));

            time = float.Parse(data[2], invariantCult);
        }

        public StringBuilder AppendTo(StringBuilder builder) {
            // Invariant culture keeps '.' as the decimal mark, so commas only ever separate
            // components. Position keeps two decimals, rotation one and time three.
            var invariantCult = CultureInfo.InvariantCulture;
            builder.AppendFormat(invariantCult, "{0:0.00},{1:0.00},{2:0.00} ", position.x, position.y, position.z);
            builder.AppendFormat(invariantCult, "{0:0.0},{1:0.0},{2:0.0} ", rotation.x, rotation.y, rotation.z);
            builder.AppendFormat(invariantCult, "{0:0.000}", time);
            builder.Append('\n');

            return builder;
        }
    }
}
