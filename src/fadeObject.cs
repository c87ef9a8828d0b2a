/*
 * Fades this object's renderer in and out by tweening alpha between 1 and 0 over one second with
 * iTween. Fading out swaps in a transparent copy of the original material, then deactivates the
 * object and its children. Fading in reactivates them first and restores the original material at
 * the end. Start must run before either fade so both materials exist.
 */
using UnityEngine;
using System.Collections;

public class fadeObject : MonoBehaviour {
	
	private Material startMaterial;
	private Material newMaterial;
	
	// Use this for initialization

	private void Start() {
		startMaterial = gameObject.renderer.material;
		// The copy keeps the original texture, scale and offset, so only the shader changes.
		newMaterial = new Material(Shader.Find("Transparent/Vertex Colored"));
		newMaterial.mainTexture = startMaterial.mainTexture;
		newMaterial.mainTextureScale = startMaterial.mainTextureScale;
		newMaterial.mainTextureOffset = startMaterial.mainTextureOffset;
	}
	
	public void fadeOut() {
		Hashtable args = new Hashtable();
		args.Add("from", 1);
		args.Add("to", 0);
		args.Add("time", 1);
		// iTween calls these methods by name on this object, so renaming them breaks the fade.
		args.Add("onupdate", "setAlpha");
		args.Add("onstart", "beginFadeOut");
		args.Add("oncomplete", "fadedOut");

		iTween.ValueTo(gameObject, args);
	}
	
	public void fadeIn() {
		beginFadeIn();
		Hashtable args = new Hashtable();
		args.Add("from", 0);
		args.Add("to", 1);
		args.Add("time", 1);
		args.Add("onupdate", "setAlpha");
		args.Add("oncomplete", "fadedIn");
				
		iTween.ValueTo(gameObject, args);	
	}
	
	private void setAlpha(float alpha) {
		// Color is a struct, so it is copied, changed and assigned back.
		Color newColor = gameObject.renderer.material.color;
		newColor.a = alpha;
		gameObject.renderer.material.color = newColor;	
	}
	
	private void beginFadeOut() {
		gameObject.renderer.material = newMaterial;
	}
	private void beginFadeIn() {
		Debug.Log("yo dawg");
		gameObject.SetActiveRecursively(true);
	}
	private void fadedOut() {	
		gameObject.SetActiveRecursively(false);
	}
	private void fadedIn() {
		gameObject.renderer.material = startMaterial;
	}
}
