/*
 * Tiles the main texture by the rounded-up local scale; for example, a scale of 2.3 by 1 gives 3
 * by 1.
 */
using UnityEngine;

public class TextureTest : MonoBehaviour 
{
	void Start () 
	{
		renderer.material.SetTextureScale("_MainTex", new Vector2(Mathf.CeilToInt(transform.localScale.x), Mathf.CeilToInt(transform.localScale.y)));
	}
	
}
