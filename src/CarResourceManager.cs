/*
 * Builds race cars from per-model resource packs: it picks a model's prefab and skins,
 * instantiates the car, and gives its renderers a body material and, for older setups, a wheel
 * material. Canyon tracks get a canyon reflection cubemap on the body, except for the Ford
 * Mustang, which uses its own shared material. Cars can receive skidmarks on decent hardware, and
 * non-player cars get AI components wired into their CarController.
 */
using UnityEngine;

[System.Serializable]
public class CarResourcePack
{
	public Object drivablePrefab;
	public Object ghostPrefab;
	public Texture2D[] skins;
}

public class CarResourceManager : MonoBehaviour
{
	public CarResourcePack blaze;
	public CarResourcePack bullet;
	public CarResourcePack r18;
	public CarResourcePack sunstorm;
	public CarResourcePack tsunami;
	public CarResourcePack vice;

	public CarResourcePack fordFiesta;
	public CarResourcePack porsche911Gt3;
	public CarResourcePack bmw328iE36;
	public CarResourcePack astonMartinV12VantageGt3;
	public CarResourcePack dodgeViper;
	public CarResourcePack nissanSkyline;
	public CarResourcePack fordMustangGT;
	public CarResourcePack chevroletChevelleSS;
	public CarResourcePack plymouthCuda;
	public CarResourcePack audiR10_1;
	public CarResourcePack audiR10_2;


	public Shader defaultCarShader;

	public Cubemap monzaCubemap;
	public Cubemap canyonCubemap;
	public GameObject basicSkidmarks;

	public Material baseBodyMat;
	public Material baseWheelMat;
	public Material fordMustangMat;

	/// <summary>
	/// Loads the manager prefab by resource path under the parent at the origin, then runs Init so
	/// a shader is always set.
	/// </summary>
	public static CarResourceManager Create(Transform parent)
	{
		CarResourceManager crm = CreationHelper.SpawnLocal<CarResourceManager>("Cars/Prefabs/CarResourceManager",
		                                                                       parent, Vector3.zero);
		crm.Init();
		return crm;
	}

	public void Init()
	{
		// A shader assigned in the inspector is kept; the fallback is looked up by name only when
		// none is set.
		if(defaultCarShader == null)
			defaultCarShader = Shader.Find("Mobile/Diffuse");
	}

	public Car SpawnCar(int carID, CarInfo carInfo, bool playerCar)
	{
		var resourcesPack = GetResourcePackForModel(carInfo.model);
		Object prefab = resourcesPack.drivablePrefab;

		Car car = ((GameObject)Instantiate(prefab)).GetComponent<Car>();
		car.Init(carID, carInfo.name);

		// The base material is copied so each car's skin texture does not change the shared asset;
		// the Mustang instead uses the shared fordMustangMat as is.
		Material bodyMat = Instantiate(baseBodyMat);
		if (carInfo.model == CarModel.FordMustangGT)
		{
			bodyMat = fordMustangMat;
		} else
		{
			// carInfo.skin must be a valid index into the pack's skins array.
			bodyMat.mainTexture = resourcesPack.skins[carInfo.skin];
		}

		if (Global.raceData.trackInfo.track == TrackInfo.Track.Canyon && carInfo.model != CarModel.FordMustangGT)
			bodyMat.SetTexture("_Cube", canyonCubemap);


		Material wheelMat = Instantiate(baseWheelMat);
		// The wheel material also indexes skins, so even the Mustang pack needs a skin at that
		// index.
		wheelMat.mainTexture = resourcesPack.skins[carInfo.skin];

		// Renderers whose names contain "Body" get the body material; other renderers get the
		// wheel material only for the Old setup type, and any name containing "Shadow" is left
		// alone.
		foreach (MeshRenderer renderer in car.GetComponentsInChildren<MeshRenderer>())
		{
			if (renderer.name.Contains("Body") && !renderer.name.Contains("Shadow"))
			{
				renderer.material = bodyMat;
			}
			else if (carInfo.SetupType(carInfo.model) == CarSetupType.Old && !renderer.name.Contains("Shadow"))
			{
				renderer.material = wheelMat;
			}
		}

		CarDynamics dyn = car.GetComponent<CarDynamics>();
		// Skidmarks are only added when the prefab has none and the device passes the hardware
		// check.
		if (dyn && dyn.skidmarks == null && Device.IsHardwareDecent())
		{
			dyn.skidmarks = CreationHelper.SpawnLocal<Skidmarks>(basicSkidmarks, null, Vector3.zero);
		}

		if (!playerCar)
		{
			// AI cars get AICar and AISpeedLimitsSelector, and the controller is pointed at the
			// new AICar so it drives itself.
			car.gameObject.AddComponent<AICar>();
			car.gameObject.AddComponent<AISpeedLimitsSelector>();
			car.gameObject.GetComponent<CarController>().aiCar = true;
			car.gameObject.GetComponent<CarController>().aiCarScr = car.gameObject.GetComponent<AICar>();
		}
		else
		{
			car.gameObject.GetComponent<CarController>().aiCar = false;
		}

		return car;
	}

	private CarResourcePack GetResourcePackForModel(CarModel model)
	{
		switch (model)
		{
		case CarModel.Blaze:
			return blaze;
		case CarModel.Bullet:
			return bullet;
		case CarModel.R18:
			return r18;
		case CarModel.Sunstorm:
			return sunstorm;
		case CarModel.Tsunami:
			return tsunami;
		case CarModel.Vice:
			return vice;
		case CarModel.FordFiesta:
			return fordFiesta;
		case CarModel.Porsche911GT3:
			return porsche911Gt3;
		case CarModel.BMW328iE36:
			return bmw328iE36;
		case CarModel.AstonMartinV12VantageGT3:
			return astonMartinV12VantageGt3;
		case CarModel.DodgeViper:
			return dodgeViper;
		case CarModel.NissanSkyline:
			return nissanSkyline;
		case CarModel.FordMustangGT:
			return fordMustangGT;
		case CarModel.ChevroletChevelleSS:
			return chevroletChevelleSS;
		case CarModel.PlymouthCuda:
			return plymouthCuda;
		case CarModel.AudiR10_1:
			return audiR10_1;
		case CarModel.AudiR10_2:
			return audiR10_2;
		// Models without a pack of their own fall back to the bullet pack.
		default:
			return bullet;
		}
	}
}
