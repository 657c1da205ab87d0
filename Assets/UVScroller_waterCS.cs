/*
 * Scrolls the texture offsets of this object's material while its renderer is visible, giving each
 * texture property it finds its own direction and rate.
 */
using UnityEngine;

public class UVScroller_waterCS : MonoBehaviour {

    public float scrollSpeed = 0.1f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (transform.GetComponent<Renderer>().isVisible)
        {
            // Derived from total time. At scrollSpeed 0.1 and 10 s, the offset is 1, which gives
            // _MainTex (0.5, 1) and _FoamTex (0.1, -1).
            float offset = Time.time * scrollSpeed;

            Material mat = transform.GetComponent<Renderer>().material;
            if (mat.HasProperty("_MainTex"))
                mat.SetTextureOffset("_MainTex", new Vector2(offset / 2, offset));
            if (mat.HasProperty("_HeightTex"))
                mat.SetTextureOffset("_HeightTex", new Vector2(offset / 2, offset));
            if (mat.HasProperty("_FoamTex"))
                mat.SetTextureOffset("_FoamTex", new Vector2((offset / 10), -offset / 1));
            if (mat.HasProperty("_BumpMap"))
                mat.SetTextureOffset("_BumpMap", new Vector2(offset / 4, offset));
            

           
        }
	}
}
