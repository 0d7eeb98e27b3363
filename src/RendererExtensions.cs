/*
 * renderer.material is the renderer's own material instance, so the alpha change does not reach
 * the shared material.
 */
using UnityEngine;

public static class RendererExtensions
{
    public static void SetMaterialAlpha(this Renderer renderer, float newAlpha)
    {
        Color newColor = renderer.material.color;
        newColor.a = newAlpha;
        renderer.material.color = newColor;
    }
}
