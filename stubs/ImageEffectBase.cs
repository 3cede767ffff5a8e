// Stand-in for the image-effect base of the engine's standard assets: a MonoBehaviour with the
// material it renders with.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	Material m_Material;

	public Material material
	{
		get
		{
			if (m_Material == null)
				m_Material = new Material();
			return m_Material;
		}
	}
}
