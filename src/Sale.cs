/*
 * Rocks the parent object forever between a local Z rotation of -15 and zero, taking 1.5 seconds
 * each way with linear easing. Each finished iTween calls the other method by its string name on
 * this object, so renaming either method stops the loop.
 */
using UnityEngine;

public class Sale : MonoBehaviour {
	
	private Vector3 downRotVec = new Vector3(0, 0, -15);
	private float moveTime = 1.5f;
	void Start () {
		MoveDown();
	}
	
	void MoveDown()
	{
		iTween.RotateTo(gameObject.transform.parent.gameObject, iTween.Hash("rotation", downRotVec, 
			"time", moveTime,
			"isLocal", true,
			"easeType", iTween.EaseType.linear,
			"oncompletetarget", gameObject,
			"oncomplete", "MoveUp"));
	}
	
	void MoveUp()
	{
		iTween.RotateTo(gameObject.transform.parent.gameObject, iTween.Hash("rotation", Vector3.zero, 
			"time", moveTime,
			"isLocal", true,
			"easeType", iTween.EaseType.linear,
			"oncompletetarget", gameObject,
			"oncomplete", "MoveDown"));
	}
}
