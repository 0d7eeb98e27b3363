/*
 * Component with an empty Start and Update, so it adds no behaviour.
 */
using UnityEngine;

public class Credits : MonoBehaviour
{
	void Start()
	{
	}
	
	void Update(){}
}
