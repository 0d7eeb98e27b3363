/*
 * At Start, flags the GPU as faulty when its device name contains both "Adreno" and "205". If so,
 * it swaps the first material on chickenFeathers for faultyGpuMaterial.
 */
using System;
using System.Linq;
using UnityEngine;

public class TestGPU : MonoBehaviour
{
    public bool faultyGPU;
    public Material faultyGpuMaterial;
    public Transform chickenFeathers;

    private void Start()
    {
        CheckGPU();
    }

    private void CheckGPU()
    {
        faultyGPU = CheckGPUTypeForClipError(SystemInfo.graphicsDeviceName);
        if (faultyGPU && chickenFeathers != null && faultyGpuMaterial != null)
        {
            // materials returns a copy of the array, so the edited array must be assigned back.
            Material[] mats = chickenFeathers.renderer.materials;
            mats[0] = faultyGpuMaterial;
            chickenFeathers.renderer.materials = mats;
        }
    }

    private bool CheckGPUTypeForClipError(string gpuType)
    {
        //temp fix for graphical problem on some Adreno gpu's 

        bool faulty = false;

        // Both are case-sensitive substring tests anywhere in the name.
        if(gpuType.Contains("Adreno") && gpuType.Contains("205"))
            faulty = true;

        return faulty;
    }
}
