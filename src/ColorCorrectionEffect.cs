using UnityEngine;

[AddComponentMenu("Image Effects/Color Adjustments/Color Correction (Ramp)")]
[ExecuteInEditMode]
public class ColorCorrectionEffect : ImageEffectBase
{
	public Texture textureRamp;
	
	// Called by the camera to apply the image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{	
		// The ramp is set on every render, so a changed textureRamp takes effect on the next
		// frame.
		material.SetTexture ("_RampTex", textureRamp);	
		Graphics.Blit (source, destination, material);
	}
}
