/*
 * Blinks a car's renderers and shadow, and puts its mesh collider's object on layer 30 only once
 * no other layer-30 object overlaps it. Awake adds a trigger box and caches the renderers, the
 * mesh-collider object and the shadow. The trigger callbacks keep trigCnt and isCol in step with
 * overlaps. PulseStart starts the half-second blink and queues ChangeCarLayerBack;
 * PerformLayerChange waits for a clear spot, changes the layer, stops the blink and removes the
 * trigger and this component.
 */
using UnityEngine;


public class AfterRestartCheck : MonoBehaviour {

	public bool stop;

	Renderer[] meshes;
	Projector projector;

	bool isCol;

	GameObject carToChange;

	BoxCollider col;

	public int trigCnt;

	GameObject shadow;

	public bool isRestarting;

	void Awake()
{
		col = gameObject.AddComponent<BoxCollider>();
		col.isTrigger = true;
		col.size = new Vector3(3,1,6);
		col.center = new Vector3(0,0.2f,0);
		meshes = gameObject.GetComponentsInChildren<Renderer>();
		projector = GameObject.FindObjectOfType<Projector>();
		carToChange = gameObject.GetComponentInChildren<MeshCollider>().gameObject;

		// Awake needs a ShadowController on this object and a MeshCollider among its children; if
		// either is absent, the lookup throws.
		shadow = GetComponent<ShadowController>().shadow;
}


	void OnTriggerEnter(Collider other)
{
	// Each entering layer-30 object other than this one adds one, so two overlapping cars give
	// trigCnt 2, and the layer change waits until both have left.
	if (other.gameObject.layer == 30 && other.gameObject != this.gameObject)
	{
		isCol = true;
		trigCnt++;
	}
}
	
	void OnTriggerExit(Collider other)
{
		if (other.gameObject.layer == 30 && other.gameObject != this.gameObject)
		{
			trigCnt--;
			if (trigCnt <= 0)
			{
						trigCnt = 0;
						isCol = false;
			}
		}
}
	
	void Update()
	{
		if (trigCnt <= 0)
		{
				trigCnt = 0;
				isCol = false;
		}
	}

	void ChangeCarLayerBack() {
				PerformLayerChange ();
	}


	public void ChangeCarLayerBack(GameObject carToChange)
	{
				carToChange = gameObject.GetComponentInChildren<MeshCollider>().gameObject;
				if(carToChange != null)
				{
						this.carToChange = carToChange;
				}

				PerformLayerChange ();
	}

	
	public void PulseStart()
	{
		isRestarting = true;
		stop = false;
		meshes = gameObject.GetComponentsInChildren<Renderer>();
		projector = GameObject.FindObjectOfType<Projector>();
		if (meshes != null && meshes.Length != 0)
		{
				PulseOff ();
		}

		if (shadow != null)
		{
		shadow.SetActive(false);
		}

		Invoke ("ChangeCarLayerBack", 4);
			
	}
	
	public void PulseStop()
	{
		CancelInvoke ("PulseOff");
		CancelInvoke ("PulseOn");
		CancelInvoke ("ChangeCarLayerBack");
		for (int i=0; i<meshes.Length; i++) {
			meshes[i].enabled = true;
		}
		Destroy (col);
		carToChange.gameObject.GetComponentInChildren<MeshCollider> ().gameObject.layer = 30;
		stop = true;
		isRestarting = false;
				
		if (shadow != null)
		{
		shadow.SetActive(true);
	}
}
	
	void PerformLayerChange()
	{
		// While anything overlaps, retry one second later as blinking continues. Example: a car
		// clearing 5.5 s after PulseStart is checked at 4 and 5 s and changed at 6 s.
		if (isCol)
		{
			Invoke("ChangeCarLayerBack", 1);
			return;
		}

		Destroy (col);
		carToChange.gameObject.GetComponentInChildren<MeshCollider> ().gameObject.layer = 30;
				
				stop = true;
				PulseStop ();

		// Runs after PulseStop has cancelled the pending Invokes, so no further blinking or
		// retries follow.
		Destroy (this);


	}


	
	void PulseOn()
	{
		if (meshes == null || meshes.Length == 0)
		{
		meshes = gameObject.GetComponentsInChildren<Renderer>();
		projector = GameObject.FindObjectOfType<Projector>();
		}
		for (int i=0; i<meshes.Length; i++) {
			meshes[i].enabled = true;
		}
		
		if (shadow != null)
		{
		shadow.SetActive(true);
		}
		
		if (stop == false)
		{
			Invoke ("PulseOff", 0.5f);
		}
		else
		{
			Invoke ("PulseOn", 0.5f);
		}
	}
	
	void PulseOff()
	{
		if (meshes == null || meshes.Length == 0)
		{
		meshes = gameObject.GetComponentsInChildren<Renderer>();
		projector = GameObject.FindObjectOfType<Projector>();
		}

		for (int i=0; i<meshes.Length; i++) {
			meshes[i].enabled = false;
		}
		
		if (shadow != null)
		{
		shadow.SetActive(false);
		}
		
		if (stop == false)
		{
			Invoke ("PulseOn", 0.5f);
		}
		else
		{
			Invoke ("PulseOn", 0.5f);
		}
	}
}
