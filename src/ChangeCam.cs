using UnityEngine;

public class ChangeCam : MonoBehaviour {

	/// <summary>
	/// Static, so it is shared by all ChangeCam instances and keeps its value across scene loads.
	/// </summary>
	public static int cnt = 0;

	public CarCameras carCameras;

	public Transform[] carTransforms;

	public GameController gameController;

	public string trigCntCar0 = "0";
	public string trigCntCar1 = "0";
	public string trigCntCar2 = "0";
	public string trigCntCar3 = "0";
	
	// Use this for initialization
	void Start () {

				carTransforms = new Transform[gameController.cars.Length];
	
	for (int i=0; i<gameController.cars.Length; i++) {
				carTransforms[i] = gameController.cars[i].GetTransform();
		}
	
	}
	
	void OnGUI()
{
		if (GUI.Button (new Rect (Screen.width/2 - 25, 0, 50, 50), "<"))
		{
			cnt--;
			
			// Wraps around: "<" from car 0, or from a car a previous scene had beyond this one's,
			// goes to the last car, and ">" from the last car goes to car 0.
			if (cnt < 0 || cnt > (gameController.cars.Length-1))
			{
				cnt = gameController.cars.Length-1;
			}
			
			carCameras.target = carTransforms[cnt];
			
		}
		
		if (GUI.Button (new Rect (Screen.width/2 + 25, 0, 50, 50), ">"))
		{
			cnt++;
			
			if(cnt > (gameController.cars.Length-1))
			{
				cnt = 0;
			}
			
			carCameras.target = carTransforms[cnt];
			
		}

		if (GUI.Button (new Rect (Screen.width/2 -100, 50, 200, 200), "Reset cars"))
		{
			// Starts at 1, so car 0 is never reset. The others get a local rotation of 90° about Z
			// and are lifted 0.5 units.
			for (int i=1; i<carTransforms.Length; i++)
			{
				carTransforms[i].localRotation = Quaternion.Euler(new Vector3(0,0,90));
				carTransforms[i].localPosition = new Vector3(carTransforms[i].localPosition.x,carTransforms[i].localPosition.y+0.5f,carTransforms[i].localPosition.z);
			}
		}


		// Shows a field for each of the first four cars there are. Each call refills the field
		// from trigCnt, so typed edits are overwritten.
		if (carTransforms[0].gameObject.GetComponent<AfterRestartCheck>() != null)
		{
		trigCntCar0 = carTransforms[0].gameObject.GetComponent<AfterRestartCheck>().trigCnt.ToString();
		trigCntCar0 = GUI.TextField(new Rect(10, 10, 100, 20), trigCntCar0, 25);
		}


		if (carTransforms.Length > 1 && carTransforms[1].gameObject.GetComponent<AfterRestartCheck>() != null)
		{
		trigCntCar1 = carTransforms[1].gameObject.GetComponent<AfterRestartCheck>().trigCnt.ToString();
		trigCntCar1 = GUI.TextField(new Rect(10, 30, 100, 20), trigCntCar1, 25);
		}

		if (carTransforms.Length > 2 && carTransforms[2].gameObject.GetComponent<AfterRestartCheck>() != null)
		{
		trigCntCar2 = carTransforms[2].gameObject.GetComponent<AfterRestartCheck>().trigCnt.ToString();
		trigCntCar2 = GUI.TextField(new Rect(10, 50, 100, 20), trigCntCar2, 25);
		}

		if (carTransforms.Length > 3 && carTransforms[3].gameObject.GetComponent<AfterRestartCheck>() != null)
		{
		trigCntCar3 = carTransforms[3].gameObject.GetComponent<AfterRestartCheck>().trigCnt.ToString();
		trigCntCar3 = GUI.TextField(new Rect(10, 70, 100, 20), trigCntCar3, 25);
		}
}
}
