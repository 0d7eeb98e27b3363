/*
 * Shows progress by scaling the bar's width and its texture's horizontal scale together, from
 * starting values that Init must cache first.
 */
using UnityEngine;

public class LoadingBar : MonoBehaviour
{
	public Transform tf;
	Material barMaterial;
	Vector2 currentTextureScale;
	Vector3 initialScale;
	
	public void Init()
	{
		barMaterial = tf.renderer.material;
		currentTextureScale = barMaterial.mainTextureScale;
		initialScale = tf.localScale;
	}
	
	public void SetProgress(float progress)
	{
		progress = Mathf.Clamp01(progress);
		
		tf.localScale = new Vector3(initialScale.x * progress, initialScale.y, initialScale.z);
		// Matching the texture scale crops the texture instead of stretching it.
		currentTextureScale.x = progress;
		barMaterial.mainTextureScale = currentTextureScale;
	}
}
