/*
 * Shows a random loading image, waits 1.5 s, unloads unused assets, then asynchronously loads the
 * data manager's current scene and destroys the given camera once loading finishes.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour 
{
	public Texture[] theRandomScreens;
	public GameObject theCamera;
	
	void Awake ()
	{
	}
	
	void Start ()
	{
		// The integer Random.Range excludes its upper bound, so the index stays inside the array.
		int iRandomValue = Random.Range(0, theRandomScreens.Length);
		
		Transform t = transform.FindChild("LoadScreen");
		
		if (t)
		{
			t.renderer.material.mainTexture = theRandomScreens[iRandomValue];
		}
		
		if (MainGame.GetDataManager != null)
		{
			StartCoroutine(AsyncLevelLoad());
		}
	}
	
	void Update ()
	{
	
	}

	IEnumerator AsyncLevelLoad()
	{
		
		yield return new WaitForSeconds(1.5f);
		
		yield return Resources.UnloadUnusedAssets();
		
		string sLevel = MainGame.GetDataManager.GetCurrentSceneName;

		
		yield return Application.LoadLevelAsync(sLevel);
		
		
		Destroy(theCamera);
	}
}
