/*
 * Scrolls each texture the material has at its own rate and direction, only while the renderer is
 * visible.
 */
using UnityEngine;

public class UVScroller_water : MonoBehaviour
{
	public float scrollSpeed = 0.1f;

	void Update()
	{
		if (GetComponent<Renderer>().isVisible)
		{
			// Derived from total elapsed time rather than frame delta: at speed 0.1 after 10 s,
			// offset is 1.
			var offset = Time.time * scrollSpeed;
			var material = GetComponent<Renderer>().material;
			if (material.HasProperty("_MainTex")) material.SetTextureOffset("_MainTex", new Vector2(offset * 0.5f, offset));
			if (material.HasProperty("_HeightTex")) material.SetTextureOffset("_HeightTex", new Vector2(offset / 2, offset));
			// Foam moves vertically opposite to the other layers.
			if (material.HasProperty("_FoamTex")) material.SetTextureOffset("_FoamTex", new Vector2(offset * 0.1f, -offset));
			if (material.HasProperty("_BumpMap")) material.SetTextureOffset("_BumpMap", new Vector2(offset / 4, offset));
		}
	}
}
