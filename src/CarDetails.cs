/*
 * Inspector-set data for one selectable car: model object, material, skin textures, name, price
 * and stat values.
 */
using UnityEngine;

public class CarDetails : MonoBehaviour
{
	public GameObject model;
	public Material mat;
	public Texture2D[] skins;
	public string carName;
    public int price;
	public float speedStat;
	public float accelStat;
	public float handlingStat;
}
