/*
 * Plays a race or the menu and steps the engine frame by frame, then checks the moving parts:
 * arrow texture scroll, shadow, drag, sparks, menu animations, screen rescaling and debug clicks.
 * Several checks move the player car by hand and wait briefly so the scripts can react to the new
 * position.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The scenes' effects and the debug panels.</summary>
    public class EffectsTests
    {
        [Fact]
        public void ShadowSparksDragAndCountryArrows()
        {
            if (Sandbox.Run(this)) return;
            Play.Race(TrackInfo.Track.Country, reversed: true);
            var arrows = Object.FindObjectOfType<CountryTrackArrows>().arrows;
            // On the reversed track the arrows' texture is mirrored by a -1 x scale.
            Assert.Equal(-1f, arrows.mainTextureScale.x);
            var offsets = new HashSet<double>();
            for (int frame = 0; frame < 60; frame++) { Engine.Step(); offsets.Add(System.Math.Round(arrows.mainTextureOffset.x, 3)); }
            // Superset means every offset seen in 60 frames is one of these thirds, rounded to
            // three decimals.
            Assert.Superset(new HashSet<double> { 1, 0.667, 0.333 }, offsets);

            Transform car = Play.Player.transform;
            var shadow = Play.Player.GetComponent<ShadowController>().shadow.transform;
            // The shadow sits half a unit below the car at the start.
            Assert.Equal(car.position.y - 0.5f, shadow.position.y, 3);
            Play.Do("wait 2.5", "press Throttle", "wait 2");
            Assert.Equal(car.position.x, shadow.position.x, 3);
            Assert.True(Play.Player.GetComponent<AerodynamicResistance>().dragForce > 0);
            var sparks = Play.Player.GetComponent<SparkController>();
            var loop = Host.Tracks.For(Global.raceData.trackInfo);
            // Samples the track loop at whole-number steps and keeps the step closest to the car.
            float u = Enumerable.Range(0, (int)loop.Length).OrderBy(x => (loop.Point(x) - car.position).sqrMagnitude).First();
            // Sideways distance still needed to stand 8.7 right of the centre point; with the car
            // 1.2 to the right, scrape is 7.5.
            float scrape = 8.7f - Vector3.Dot(car.position - loop.Point(u), car.right);
            car.position += car.right * scrape;
            Play.Do("wait 0.1");
            Assert.True(sparks.rightSparkles.isPlaying);
            Assert.False(sparks.leftSparkles.isPlaying);
            car.position -= car.right * scrape;
            Play.Do("wait 0.1");
            Assert.False(sparks.rightSparkles.isPlaying);

            // Lifting the car 3 units hides the shadow, and putting it back shows it again.
            car.position += Vector3.up * 3;
            Play.Do("wait 0.5");
            Assert.False(shadow.gameObject.activeSelf);
            car.position -= Vector3.up * 3;
            Play.Do("wait 0.5");
            Assert.True(shadow.gameObject.activeSelf);

            // On the GPU that clips them, the feathers take the replacement material.
            SystemInfo.graphicsDeviceName = "Adreno (TM) 205";
            var gpu = new GameObject("Chicken").AddComponent<TestGPU>();
            gpu.chickenFeathers = gpu.transform;
            gpu.faultyGpuMaterial = new Material(Shader.Find("Diffuse"));
            gpu.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
            Play.Do("wait 0.1");
            // Assert.Same can only pass if the material was set through material or materials,
            // since otherwise the stub's materials getter hands back copies.
            Assert.Same(gpu.faultyGpuMaterial, gpu.GetComponent<Renderer>().materials[0]);
        }

        [Fact]
        public void MenuSwaysSpinsAndSwings()
        {
            if (Sandbox.Run(this)) return;
            Play.ToMenu();
            var badge = GameObject.Find("Unlock").transform;
            var angles = new List<float>();
            // DeltaAngle(0, z) turns 345 into -15, so a tilt one way reads negative.
            for (int frame = 0; frame < 200; frame++) { Engine.Step(); angles.Add(Mathf.DeltaAngle(0, badge.localEulerAngles.z)); }
            Assert.InRange(angles.Min(), -15.1f, -14f);
            Assert.True(angles.Last() > -10);
            var spinner = Object.FindObjectOfType<LoadingSpinner>().spinners[0];
            Assert.NotEqual(0f, spinner.localEulerAngles.z);

            PlayerData.trainingRaces = 0;
            Play.Do("tap Play");
            var turntable = Object.FindObjectOfType<CarSelectRotator>().transform;
            float before = turntable.localEulerAngles.y;
            Play.Do("wait 1");
            Assert.NotEqual(before, turntable.localEulerAngles.y);

            LoadingOverlay.FadeIn(() => { });
            var dots = LoadingOverlay.instance.dots;
            var lit = new HashSet<int>();
            for (int frame = 0; frame < 150; frame++) { Engine.Step(); lit.Add(dots.Count(d => d.activeSelf)); }
            // Across 150 frames every count of lit dots from 0 to 3 must occur, and no other
            // count.
            Assert.Equal(new HashSet<int> { 0, 1, 2, 3 }, lit);
        }

        [Fact]
        public void FourByThreeScreenRescalesAndFloatsTheControls()
        {
            if (Sandbox.Run(this)) return;
            Screen.width = 960;
            Play.Race(TrackInfo.Track.Monza, tilt: false);
            // The speed display shrinks to 0.75 and the help steps to 0.9 on the narrower screen.
            Assert.Equal(0.75f, GameObject.Find("SpeedDisplay").transform.localScale.x, 3);
            Assert.Equal(0.9f, GameObject.Find("HelpSteps").transform.localScale.x, 3);
            // The throttle shifts inward by five times the drop in aspect: 7 - 5 * (1.778 - 1.333)
            // = 4.778.
            Assert.Equal(7 - 5 * (16f / 9 - 4f / 3), GameObject.Find("Throttle").transform.localPosition.x, 3);
        }

        [Fact]
        public void DebugPanelsCycleTheCameraAndResetTheOtherCars()
        {
            if (Sandbox.Run(this)) return;
            Play.Race(TrackInfo.Track.Monza, debug: true);
            var follow = Camera.main.GetComponent<CarCameras>();
            var cars = GameController.instance.cars;
            // The results fit cycling: one click at 615 moves the camera to cars[3], and two at
            // 665 move it on through cars[0] to cars[1].
            Play.Do("click 615 25");
            Assert.Same(cars[3].transform, follow.target);
            Play.Do("click 665 25", "click 665 25");
            Assert.Same(cars[1].transform, follow.target);
            float height = cars[2].transform.position.y;
            // This click rolls cars[2] to 90 degrees and lifts it by 0.5 while the player car
            // stays upright.
            Play.Do("click 640 200");
            Assert.Equal(90f, cars[2].transform.localEulerAngles.z, 1);
            Assert.Equal(height + 0.5f, cars[2].transform.position.y, 3);
            Assert.Equal(0f, cars[0].transform.localEulerAngles.z, 1);
        }
    }
}
