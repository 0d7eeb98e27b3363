/*
 * Builds the prefabs the game scripts load by path: a shadow, a CarResourceManager, three desert
 * point sets and a RecordingManager. Register adds them all from one builder lambda. CarResources
 * builds one drivable car per CarModel through Car, which takes its velocity cap from TopSpeed and
 * its parts from the Build helpers. On each car the root holds the scripts and the rigidbody,
 * while the Body child alone holds the collider and a CarCollider that leads back to the root's
 * Car.
 */
using System.Collections.Generic;
using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>The prefab assets the scripts load with Resources.Load. Art is blank: empty meshes,
    /// plain materials, empty textures.</summary>
    static class Prefabs
    {
        /// <summary>
        /// All the Resources.Add calls sit inside the lambda handed to Engine.Asset, so they run
        /// whenever that lambda runs; the lambda's result is the shadow object, not the later
        /// entries.
        /// </summary>
        public static void Register()
        {
            Engine.Asset(() =>
            {
                var shadow = new GameObject("Shadow");
                Render(shadow, Mat("Shadow", new Color(0, 0, 0, 0.5f)));
                Resources.Add("Common/Prefabs/Shadow", shadow);
                Resources.Add("Cars/Prefabs/CarResourceManager", CarResources());
                // The loop is inclusive, giving the keys AI/DesertExtraPoints_1, _2 and _3.
                for (int i = 1; i <= 3; i++) Resources.Add("AI/DesertExtraPoints_" + i, Desert.ExtraPoints(i));
                // Recordings calls Resources.Load while it builds, and the `as TextAsset` there
                // turns an entry of any other type into a null array element.
                Resources.Add("Recordings/RecordingManager", Recordings());
                return shadow;
            });
        }

        static GameObject CarResources()
        {
            var go = new GameObject("CarResourceManager");
            var crm = go.AddComponent<CarResourceManager>();
            crm.baseBodyMat = Mat("CarBody", Color.white);
            crm.baseWheelMat = Mat("CarWheel", Color.white);
            crm.fordMustangMat = Mat("FordMustangBody", Color.white);
            crm.monzaCubemap = new Cubemap { name = "MonzaCubemap" };
            crm.canyonCubemap = new Cubemap { name = "CanyonCubemap" };
            crm.basicSkidmarks = new GameObject("Skidmarks");
            crm.basicSkidmarks.AddComponent<Skidmarks>();
            var packs = new Dictionary<CarModel, CarResourcePack>();
            // Enum.GetValues walks every CarModel value, so each model gets a freshly built car
            // and skins; a model with no field line below is still built but is reachable only
            // through this local dictionary.
            foreach (CarModel model in System.Enum.GetValues(typeof(CarModel)))
                packs[model] = new CarResourcePack { drivablePrefab = Car(model), skins = Skins(model.ToString()) };
            crm.blaze = packs[CarModel.Blaze];
            crm.bullet = packs[CarModel.Bullet];
            crm.r18 = packs[CarModel.R18];
            crm.sunstorm = packs[CarModel.Sunstorm];
            crm.tsunami = packs[CarModel.Tsunami];
            crm.vice = packs[CarModel.Vice];
            crm.fordFiesta = packs[CarModel.FordFiesta];
            crm.porsche911Gt3 = packs[CarModel.Porsche911GT3];
            crm.bmw328iE36 = packs[CarModel.BMW328iE36];
            crm.astonMartinV12VantageGt3 = packs[CarModel.AstonMartinV12VantageGT3];
            crm.dodgeViper = packs[CarModel.DodgeViper];
            crm.nissanSkyline = packs[CarModel.NissanSkyline];
            crm.fordMustangGT = packs[CarModel.FordMustangGT];
            crm.chevroletChevelleSS = packs[CarModel.ChevroletChevelleSS];
            crm.plymouthCuda = packs[CarModel.PlymouthCuda];
            crm.audiR10_1 = packs[CarModel.AudiR10_1];
            crm.audiR10_2 = packs[CarModel.AudiR10_2];
            return go;
        }

        /// <summary>Top speed in m/s of velo: twice it, in km/h, is what the speed display shows
        /// at most (for example 34 shows 244).</summary>
        static float TopSpeed(CarModel model)
        {
            // Three tiers: R18, Tsunami and both Audi R10 entries cap at 38, the Porsche, Viper
            // and Aston Martin at 34, every other model at 30. By the summary's rule 30 m/s shows
            // at most 216 (30 × 3.6 × 2) and 38 about 273.
            switch (model)
            {
                case CarModel.R18: case CarModel.Tsunami: case CarModel.AudiR10_1: case CarModel.AudiR10_2: return 38f;
                case CarModel.Porsche911GT3: case CarModel.DodgeViper: case CarModel.AstonMartinV12VantageGT3: return 34f;
                default: return 30f;
            }
        }

        /// <summary>A drivable car: its root carries the scripts and the rigidbody; its Body, on
        /// the car layer, carries the collider that checkpoints and opponents see.</summary>
        static GameObject Car(CarModel model)
        {
            // ShadowController knows the Skyline by its full name.
            var go = new GameObject("Car" + model + (model == CarModel.NissanSkyline ? "R34" : ""));
            go.AddComponent<Car>().type = model;
            // Added disabled, so Unity calls none of its Update methods until other code enables
            // it.
            go.AddComponent<CarController>().enabled = false;
            go.AddComponent<Drivetrain>().veloLimit = TopSpeed(model);
            go.AddComponent<CarDynamics>();
            go.AddComponent<Rigidbody>().mass = 1200;
            go.AddComponent<SoundController>().engineSound = go.AddComponent<AudioSource>();
            go.AddComponent<ShadowController>();
            go.AddComponent<AerodynamicResistance>();
            var sparks = go.AddComponent<SparkController>();
            sparks.leftSparkles = Obj("LeftSparks", go.transform, -1, 0.3f).AddComponent<ParticleSystem>();
            sparks.rightSparkles = Obj("RightSparks", go.transform, 1, 0.3f).AddComponent<ParticleSystem>();
            go.AddComponent<SteeringHelper>();

            // Body is raised 0.5, scaled 2 wide, 1.2 high and 4.4 long, and put on CarLayer, which
            // Game.Setup names "Car".
            var body = Obj("Body", go.transform, 0, 0.5f);
            body.layer = CarLayer;
            body.transform.localScale = new Vector3(2f, 1.2f, 4.4f);
            body.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = model + "Body" };
            Render(body, Mat("Body", Color.white));
            body.AddComponent<MeshCollider>();
            body.AddComponent<CarCollider>().car = go.GetComponent<Car>();
            foreach (var wheel in new[] { "WheelFL", "WheelFR", "WheelRL", "WheelRR" })
            {
                // Wheel names encode the corner: a trailing L puts the wheel at x -0.9, otherwise
                // 0.9, and wheel[5], the letter after "Wheel", puts it at z 1.4 if it is F,
                // otherwise -1.4; WheelRL lands at (-0.9, 0.1, -1.4).
                var w = Obj(wheel, go.transform, wheel.EndsWith("L") ? -0.9f : 0.9f, 0.1f, wheel[5] == 'F' ? 1.4f : -1.4f);
                Render(w, Mat("Wheel", Color.black));
            }
            return go;
        }

        static GameObject Recordings()
        {
            var go = new GameObject("RecordingManager");
            var manager = go.AddComponent<RecordingManager>();
            manager.monzaNormalRecordings = Obj("MonzaNormal", go.transform, 0, 0).AddComponent<TrackRecordings>();
            manager.monzaNormalRecordings.bullet = new[] { Resources.Load("Recordings/MonzaNormal/Bullet1") as TextAsset };
            return go;
        }
    }
}
