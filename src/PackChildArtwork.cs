/*
 * Packs the textures of the child mesh renderers into one atlas and remaps each mesh's UVs into
 * its atlas rectangle. When batching is on, meshes without the no-combine tag are merged into one
 * combined child drawn with a single atlas material. The other atlased meshes keep their own
 * objects but share that material. Start is a coroutine that waits one frame before doing any of
 * this.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PackChildArtwork : MonoBehaviour {
	public Shader _ArtShader;
	public bool run = true;
	public int _maxAtlasSize = 1024;
	public bool batchGeometry = true;
	public string _noCombineTag = "NightTorch";
	public bool atlasNonCombined = true;
	
    IEnumerator Start() {
		if(!run) {
			yield break;	
		}
		
        yield return null; // Give other scripts a chance to finish attaching.
		
		if(_ArtShader == null) {
        	_ArtShader = Shader.Find("Unlit/Texture");

        }
		
        MeshRenderer[] childRenderers = GetComponentsInChildren<MeshRenderer>();
        Texture2D[]    childTextures  = new Texture2D[childRenderers.Length];
        for (int i = 0; i < childRenderers.Length; ++i) {
            childTextures[i] = (Texture2D) childRenderers[i].material.mainTexture;
        }
        Texture2D _AtlasTexture = new Texture2D(2, 2);
        // uvs[i] is the rectangle for childTextures[i]. The loop below indexes uvs and
        // childRenderers by filter index, so the MeshFilter and MeshRenderer arrays must line up
        // one to one.
        Rect[] uvs = _AtlasTexture.PackTextures(childTextures, 0, _maxAtlasSize, true);
        Material newMaterial = new Material(_ArtShader);
        newMaterial.mainTexture = _AtlasTexture;
		
        MeshFilter[] filters = GetComponentsInChildren<MeshFilter>();
        List<CombineInstance> combine = new List<CombineInstance>();
        Mesh combinedMesh = new Mesh();
        combinedMesh.name = "Mesh " + gameObject.GetInstanceID();
		
		if(!batchGeometry) {
			// With batching off, the empty combined mesh is destroyed right away and never used.
			Destroy(combinedMesh);
		}
		
        for (int i = 0; i < filters.Length; ++i) {
            Vector2[] uva = filters[i].mesh.uv;
            Vector2[] uvb = new Vector2[uva.Length];
            for (int j = 0; j < uvb.Length; ++j) {
                // Each UV is scaled into its rectangle, so with a rect at x 0.5, y 0, width 0.5
                // and height 0.5, the UV (0.5, 0.5) becomes (0.75, 0.25).
                uvb[j] = new Vector2((uva[j].x * uvs[i].width) + uvs[i].x,
                                     (uva[j].y * uvs[i].height) + uvs[i].y);
            }
			
			
			// A mesh whose UVs point into the atlas draws with the atlas material unless it is combined.
			bool bOnAtlas = !filters[i].CompareTag(_noCombineTag) || atlasNonCombined;
			if(bOnAtlas) {
            	filters[i].mesh.uv = uvb;// Edit each mesh's UV coordinates.
			}
			
			// Reading MeshFilter.mesh earlier gave each filter its own mesh copy as sharedMesh, so
			// the combined geometry carries the remapped UVs. Merged sources are hidden.
			if(batchGeometry && _noCombineTag != string.Empty && !filters[i].gameObject.CompareTag(_noCombineTag)) {
				CombineInstance ci = new CombineInstance();
	            ci.mesh = filters[i].sharedMesh; // Bake the skewed transform.
	           	// The world matrix bakes each child's placement into the combined vertices.
	           	ci.transform = filters[i].transform.localToWorldMatrix;
	            combine.Add(ci);
				filters[i].gameObject.active = false;
			}
			else if(bOnAtlas){	
				// Meshes that are not merged but do use the atlas switch to the shared atlas
				// material.
				childRenderers[i].material = newMaterial;
				
			}
			
        }
		
		if(batchGeometry) {
	        combinedMesh.CombineMeshes(combine.ToArray());
	
	        GameObject combinedObject = new GameObject("Combined Mesh",
	            typeof(MeshFilter),
	            typeof(MeshRenderer));
	        combinedObject.transform.parent = transform;
	        combinedObject.GetComponent<MeshFilter>().mesh = combinedMesh;
	        combinedObject.GetComponent<MeshRenderer>().material = newMaterial;
		
		}
    }
}
