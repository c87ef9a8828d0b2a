/*
 * Scrolls the shared material's texture offset at speed units per second, so every object using
 * that material scrolls together.
 */
using UnityEngine;

public class UVScroller : MonoBehaviour {
	public Vector2 speed = Vector2.one;
	
	private MeshRenderer renderer;
	private Vector2 offset;

	void Start () {
		renderer = GetComponent<MeshRenderer>();
		renderer.sharedMaterial.SetTextureOffset("_MainTex", Vector2.zero);
	}
	void Update () {
		offset.x += Time.deltaTime * speed.x;
		offset.y += Time.deltaTime * speed.y;

		offset.x = offset.x % 1.0f;
		offset.y = offset.y % 1.0f;

		renderer.sharedMaterial.SetTextureOffset("_MainTex", offset);
	}
}
