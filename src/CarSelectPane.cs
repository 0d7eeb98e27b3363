using MIVEFEN.MoPubLib;
using UnityEngine;

/// <summary>
/// currentCarNum indexes carDetails, dots and PlayerData.lastPlayerCarSkinNums alike.
/// </summary>
public class CarSelectPane : Pane, IEscapeBackable
{
    public CarDetails[] carDetails;

	public TextMesh carNameDisplay;

	public CarStatsDisplay carStatsDisplay;

	public GameObject unlockButton;
	public GameObject selectButton;

	int currentCarNum;
	int currentSkinNum;

	public Renderer[] skinButtonRenderers;
	public Renderer currentSkinButtonRenderer;

	public Material skinButtonSelectedMat;
	public Material skinButtonUnselectedMat;

	public MeshRenderer[] dots;
	public Material dotGray;
	public Material dotGreen;

	public void Init()
	{
		//add here if we need methods being executed when Loader is finished
		
	}

	void OnEnable()
	{
		PlayerData.PremiumUnlockedEvent += RefreshLock;
		EscapeButtonHandler.Register(this);
	}

	void OnDisable()
	{
		PlayerData.PremiumUnlockedEvent -= RefreshLock;
		EscapeButtonHandler.Deregister(this);
	}

	public override void Toggle(bool enable)
    {
        base.Toggle(enable);
		
		if (enable == true)
		{
			// Reopens on the last played car.
			SelectCar(PlayerData.lastPlayedCarNum);
		}
    }
	
	void SelectCar(int carNum)
	{
		//Hiding the previous car
		carDetails[currentCarNum].model.SetActive(false);

        //Getting a particular CarDetail reference for convenience reasons only
        CarDetails cd = carDetails[carNum];

        //Showing car model
        cd.model.SetActive(true);

        //Updating text on panel
        carNameDisplay.text = cd.carName;

        //Setting stats info
        carStatsDisplay.SetStats(cd.speedStat, cd.accelStat, cd.handlingStat);

        // Set before SetSkin and RefreshLock, because both read currentCarNum.
        currentCarNum = carNum;

        //Setting skin and lock state
        SetSkin(PlayerData.lastPlayerCarSkinNums[carNum]);
        RefreshLock();

		//Resetting dots
		foreach(MeshRenderer dot in dots)
		{
			dot.material = dotGray;
		}
		
		//Marking current car as green
		dots[currentCarNum].material = dotGreen;
	}
	
	void RefreshLock()
	{
		if (PlayerData.IsCarUnlocked(currentCarNum))
		{
			unlockButton.SetActive(false);
			selectButton.SetActive(true);
		}
		else
		{
			unlockButton.SetActive(true);
			selectButton.SetActive(false);
		}
	}

	public void SetSkin(int skinNum)
	{
		//getting the current car instance
		CarDetails cd = carDetails[currentCarNum];

		// skinNum must be a valid index into both skins and skinButtonRenderers.
		cd.mat.mainTexture = cd.skins[skinNum];

		//resetting the old renderer material to selected
		if (currentSkinButtonRenderer)
		{
			currentSkinButtonRenderer.material = skinButtonUnselectedMat;
		}

		//updating the current renderer to selected one
		currentSkinButtonRenderer = skinButtonRenderers[skinNum];
		currentSkinButtonRenderer.material = skinButtonSelectedMat;
	}

	public void ChangeSkinAction(int skinNum)
	{
		SetSkin(skinNum);
		// Kept in memory only. It is saved by SelectAction or BackAction.
		PlayerData.lastPlayerCarSkinNums[currentCarNum] = skinNum;
	}
	
	void CarLeftAction()
	{
		// Wraps from the first car to the last.
		if (currentCarNum <= 0)
		{
			SelectCar(carDetails.Length - 1);
			dots[carDetails.Length - 1].material = dotGreen;
			dots[0].material = dotGray;
		}
		else
		{
			SelectCar(currentCarNum - 1);
			dots[currentCarNum].material = dotGreen;
			dots[currentCarNum + 1].material = dotGray;
		}
	}
	
	void CarRightAction()
	{
		// Wraps from the last car to the first.
		if (currentCarNum >= carDetails.Length - 1)
		{
			SelectCar(0);
			dots[0].material = dotGreen;
			dots[carDetails.Length - 1].material = dotGray;
		}
		else
		{
			SelectCar(currentCarNum + 1);
			dots[currentCarNum].material = dotGreen;
			dots[currentCarNum - 1].material = dotGray;
		}
	}
	
	void SelectAction()
	{
		//Generating raceData with given car and skin. Then starting the game           
        Global.raceData = new RaceData (new CarInfo (carDetails [currentCarNum].GetComponent<Car>().type, PlayerData.lastPlayerCarSkinNums [currentCarNum]), 3);
		
		//specifying the last played car and skin for the future
		PlayerData.lastPlayedCarNum = currentCarNum;
		PlayerData.Save();
		
		//invoking the method that actually starts the game
		MenuController.instance.ContinueFromCarSelect();
	}
	
	void UnlockAction()
	{	
		MenuController.instance.ShowStore();
	}
	
	void BackAction()
	{
		MenuController.instance.BackFromCarSelect();
		PlayerData.Save();
	}

	public void EscapeButtonAction()
	{
		BackAction();
	}
}
