/*
 * Finds every object tagged layer_2 at start, attaches a fadeObject to each and keeps them in
 * fadeObjects; doStuff then toggles the whole layer, fading every object out or in and flipping
 * layerShowing to match.
 */
using UnityEngine;
using System.Collections.Generic;

public class modifyShader : MonoBehaviour {
	
	public GameObject[] Layer2;
	public Material fadeMaterial;
	public Material unlitMaterial;	
	public bool layerShowing= true;
	public List<fadeObject> fadeObjects = new List<fadeObject>();
	
	// assign the new shader to the hierarchy
	void Start () {		
		// layer 2 = outer tree textures
		Layer2= GameObject.FindGameObjectsWithTag ("layer_2");
		foreach (GameObject g in Layer2) {		
			fadeObjects.Add((fadeObject)g.AddComponent(typeof(fadeObject)));										
		}				
	}
	// Update is called once per frame
	void Update () {
	}		
	
	public void doStuff() {
		// layerShowing starts true, so the first call fades the layer out and the next one fades
		// it back in.
		if (layerShowing) {
			foreach (fadeObject fo in fadeObjects) {			
				fo.fadeOut();
			}
			layerShowing = false;
		}
		else if (!layerShowing) {
			foreach (fadeObject fo in fadeObjects) {			
				fo.fadeIn();
			}
			layerShowing = true;
		}
	}
}
