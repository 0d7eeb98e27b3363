/*
 * Gives a car a shadow. Start spawns the shadow prefab and sizes it from the car's name, and
 * OnDestroy removes it with the car. Update keeps it under the car and hides it whenever the
 * ground below is more than one unit away. The ground check runs on a half-second timer, not every
 * frame, so showing and hiding can lag by up to that long.
 */
using System;
using System.Linq;
using UnityEngine;

public class ShadowController : MonoBehaviour
{
    public GameObject shadow;
    private float timePassed;
    private float checkIntervalTime = 0.5f;
    /// <summary>
    /// Vertical gap between the car and its shadow. SetScale lowers it to 0.5 for one model before
    /// Update first reads it.
    /// </summary>
    private float offsetVal = 0.53f;

    void Start()
    {
        // The shadow is spawned without a parent, so it doesn't follow the car's pitch and roll.
        // Update copies the position and yaw by hand, and it goes with the car.
        shadow = Instantiate(Resources.Load("Common/Prefabs/Shadow")) as GameObject;
        SetScale();
    }

    void OnDestroy()
    {
        Destroy(shadow);
    }

    private void SetScale()
    {
        // Each check below is independent, so when a name holds several of these substrings the
        // last match wins. A name holding none leaves the scale at zero. Contains also matches
        // names with suffixes, such as the (Clone) that Unity adds to instantiated copies.
        Vector3 vec = Vector3.zero;

        if(gameObject.transform.name.Contains("CarAstonMartinV12VantageGT3"))
            vec = new Vector3(5.52245f, 5.52245f, 5.52245f);

        if(gameObject.transform.name.Contains("CarAudiR10_1"))
            vec = new Vector3(6.28723f, 6.28723f, 6.28723f);

        if(gameObject.transform.name.Contains("CarAudiR10_2"))
            vec = new Vector3(6.28723f, 6.28723f, 6.28723f);

        if (gameObject.transform.name.Contains("CarBlaze"))
            vec = new Vector3(5.515127f, 5.515127f, 5.515127f);

        if (gameObject.transform.name.Contains("CarBMW328iE36"))
            vec = new Vector3(4.979017f, 4.979017f, 4.979017f);

        if(gameObject.transform.name.Contains("CarBullet"))
            vec = new Vector3(5.620168f, 5.620168f, 5.620168f);

        if(gameObject.transform.name.Contains("CarChevroletChevelleSS"))
            vec = new Vector3(5.282958f, 5.282958f, 5.282958f);

        if (gameObject.transform.name.Contains("CarDodgeViper"))
            vec = new Vector3(5.226757f, 5.226757f, 5.226757f);

        if(gameObject.transform.name.Contains("CarFordFiesta"))
            vec = new Vector3(5.620168f, 5.620168f, 5.620168f);

        if(gameObject.transform.name.Contains("CarFordMustangGT"))
            vec = new Vector3(5.620168f, 5.620168f, 5.620168f);

        if(gameObject.transform.name.Contains("CarNissanSkylineR34"))
            vec = new Vector3(5.620168f, 5.620168f, 5.620168f);

        if (gameObject.transform.name.Contains("CarPlymouthCuda"))
            vec = new Vector3(5.484486f, 5.484486f, 5.484486f);

        if(gameObject.transform.name.Contains("CarPorsche911GT3"))
        {
            vec = new Vector3(5.193834f, 5.193834f, 5.193834f);
            offsetVal = 0.5f;
        }
		
		if(gameObject.transform.name.Contains("CarR18"))
            vec = new Vector3(6.902795f, 6.902795f, 6.902795f);

        if (gameObject.transform.name.Contains("CarSunstorm"))
            vec = new Vector3(5.620168f, 5.620168f, 5.620168f);

        if (gameObject.transform.name.Contains("CarTsunami"))
            vec = new Vector3(5.620168f, 5.620168f, 5.620168f);

        if (gameObject.transform.name.Contains("CarVice"))
            vec = new Vector3(5.620168f, 5.620168f, 5.620168f);

        shadow.transform.localScale = vec;
    }

    void Update()
    {
        // Example: with the car at y = 2.0 the shadow sits at 1.47, or at 1.5 with the smaller
        // offset. The shadow keeps its own X and Z angles and copies only the car's yaw.
        shadow.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - offsetVal, gameObject.transform.position.z);
        shadow.transform.rotation = Quaternion.Euler(new Vector3(shadow.transform.rotation.eulerAngles.x, gameObject.transform.rotation.eulerAngles.y, shadow.transform.rotation.eulerAngles.z));

        timePassed += Time.deltaTime;
        if(timePassed > checkIntervalTime)
        {
            // Resetting to zero drops any time beyond the interval, so checks are at least half a
            // second apart.
            timePassed = 0;
            RaycastHit hit;
            // No layer mask or length limit is given. If nothing is hit, the shadow's visibility
            // stays as it was.
            if(Physics.Raycast(transform.position, -Vector3.up, out hit))
            {
                if(hit.distance > 1)
                {
                    shadow.SetActive(false);
                }
                else
                {
                    // A hidden shadow is shown again unless the car has an AfterRestartCheck that
                    // reports a restart in progress.
                    if (!shadow.activeSelf)
                    {
                        if(gameObject.GetComponent<AfterRestartCheck>() != null)
                        {
                            if(!gameObject.GetComponent<AfterRestartCheck>().isRestarting)
                                shadow.SetActive(true);
                        }
                        else
                        {
                            shadow.SetActive(true);
                        }
                    }
                }
            }
        }
    }
}
