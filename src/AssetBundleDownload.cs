/*
 * Loads one named asset bundle and exposes its music and splash textures through static arrays
 * that every instance shares. DownLoadAssetBundle picks a source: a copy cached under the
 * persistent data path is read through a file URL, otherwise the bundle is fetched from sIPAddress
 * plus the package name and then written to that cache. Both coroutines start timeoutCheck and
 * apply the same checks. On failure they set sMessage, wait 1.5 seconds and set bFailed; on
 * success they call SetUpAssetBundleObject and then unload the bundle. Callers poll GetMessage and
 * GetFailedStatus for progress.
 */
using UnityEngine;
using System.Collections;

using System;
using System.IO;
using System.Collections.Generic;





public class AssetBundleDownload : MonoBehaviour {
	private string sMessage = "Loading Assets...";
	private string sLocalAssetBundleLocation;
	private string sIPAddress = "http://downloads.example/";
	private string sPackageName;
	private WWW theDownload;
	
	//Return variables
	private bool bFailed = false;
	
	//Songs and Splash screens
	static private AudioClip[] theMusicOfZorro = null;
	static private Texture2D[] theSplashScreens;
	

	/// <summary>
	/// Progress text for a loading screen: it starts as "Loading Assets..." and then becomes
	/// "Done.", "Could not download music" or "Timed out download".
	/// </summary>
	public string GetMessage{
		get{ return sMessage;}
	}
	
	public bool GetFailedStatus{
		get{return bFailed;}
	}
	

	/// <summary>
	/// Write-only base URL. It only has an effect if it is set before DownLoadAssetBundle, because
	/// the package name is appended to it when the web coroutine starts.
	/// </summary>
	public string SetAssetPackageIPLocation{
		set { sIPAddress = value; }
	}
	
	public AudioClip[] GetMusicOfZorro{
		get { return theMusicOfZorro;}
	}
	
	public Texture2D[] GetSplashScreens{
		get { return theSplashScreens;}
	}
	
	
	
	public void DownLoadAssetBundle(string sThePackageName){
		// theDownload is assigned when a load starts and is never cleared, so each component loads
		// at most one package and later calls return here.
		if (theDownload != null) return;
		
		// This is the same path the web branch writes to, so after one successful download later
		// sessions take the local branch.
		string sCachedAssetBundle = Application.persistentDataPath + "/" + sThePackageName;
		
		if (File.Exists(sCachedAssetBundle)) {
			Debug.Log("From File");
			// The coroutine is started by its string name because timeoutCheck can only stop it by
			// that name through StopCoroutine(string).
			StartCoroutine("IEGetLocalBundle", sThePackageName);
		}
		else {
			//Load assets from web!
			Debug.Log("From IP");
			StartCoroutine("IEDownLoadAssetBundle", sThePackageName);
		}

	}

	
	//This IEnumerator Downloads the file from an IP and saves it to file for later use.
	IEnumerator IEDownLoadAssetBundle(string sURL){
		
		
		// The argument is the bare package name. It is kept for the cache path and for the name
		// match in SetUpAssetBundleObject before being turned into the full URL.
		sPackageName = sURL;
		sURL =  sIPAddress + sURL;
		theDownload = new WWW (sURL);
		// The timeout runs in parallel with the yield below; if 120 seconds pass first, it stops
		// this coroutine by name.
		StartCoroutine(timeoutCheck());
		yield return theDownload;
		
		// All three checks must pass. For example, a response of 1,500,000 bytes with no error is
		// still rejected because it is under 2,000,000 bytes. Reading assetBundle here is what
		// loads the bundle from the bytes.
		if(theDownload.error != null || theDownload.size < 2000000 || null == theDownload.assetBundle ){
			Debug.Log (theDownload.error);
			sMessage = "Could not download music";
			// The failure text stays visible for 1.5 seconds before bFailed is raised, so a poller
			// reacting to the flag has already shown the message.
			yield return new WaitForSeconds (1.5f);
			bFailed = true;
		}
		else{
			//Raw file for use in gameplay
			Debug.Log (theDownload.size);
			Debug.Log (sPackageName + " Downloaded.");
			
			//Save file for next use
			string sCachedAssetBundle = Application.persistentDataPath + "/" + sPackageName;
			sLocalAssetBundleLocation = sCachedAssetBundle;
			// FileMode.Create replaces any existing file of the same name, so a fresh download
			// overwrites a stale cache entry.
			FileStream theFileStream = new FileStream(sCachedAssetBundle, FileMode.Create);
			theFileStream.Write(theDownload.bytes, 0, theDownload.bytes.Length);
			theFileStream.Close();
			
			sMessage = "Done." ;
			yield return new WaitForSeconds (1.5f);
			SetUpAssetBundleObject();
			// Unload(false) releases the bundle but keeps the assets already loaded or
			// instantiated, so the static arrays remain usable afterward.
			theDownload.assetBundle.Unload(false);
		}
	}

	//This IEnumerator gets the file from a local pre-downloaded location to bypass an ip connection
	IEnumerator IEGetLocalBundle(string sURL){
		sPackageName = sURL;
		sURL = "file://" + Application.persistentDataPath + "/" + sURL;
		Debug.Log (sURL);
		theDownload = new WWW (sURL);
		StartCoroutine(timeoutCheck());
		yield return theDownload;
		if(null == theDownload.assetBundle){
			Debug.Log ("SFDSFSFS");
		}
		if(theDownload.error != null || theDownload.size < 2000000 || null == theDownload.assetBundle){
			
			Debug.Log (theDownload.error);
			sMessage = "Could not download music";
			yield return new WaitForSeconds (1.5f);
			bFailed = true;
		}
		else{
			Debug.Log (sPackageName + " Found on File.");
			sMessage = "Done." ;
			yield return new WaitForSeconds (1.5f);
			SetUpAssetBundleObject();
			theDownload.assetBundle.Unload(false);
		}
	}
	
	/// <summary>
	/// Acts only for the exact name "MusicBundle.assetbundle"; any other package leaves the static
	/// arrays untouched. Load returns null for a missing name, and the as-cast keeps the null, so a
	/// missing clip leaves an empty slot rather than throwing.
	/// </summary>
	void SetUpAssetBundleObject(){
		
		if(sPackageName == "MusicBundle.assetbundle"){
			UnityEngine.Object[] theObjects = theDownload.assetBundle.LoadAll();
			
			// The slot order is fixed: index 0 is the level-select music, index 1 the logo sound,
			// and indexes 2 to 9 the numbered loops. Readers of GetMusicOfZorro index into this
			// order.
			theMusicOfZorro = new AudioClip[10];
			
			theMusicOfZorro[0] = theDownload.assetBundle.Load("Level_Select_Music", 
                              typeof(AudioClip)) as AudioClip;
			theMusicOfZorro[1] = theDownload.assetBundle.Load("PixoLogo", 
                              typeof(AudioClip)) as AudioClip;
			theMusicOfZorro[2] = theDownload.assetBundle.Load("zorro_music_01_loop", 
                              typeof(AudioClip)) as AudioClip;
			theMusicOfZorro[3] = theDownload.assetBundle.Load("zorro_music_04_loop", 
                              typeof(AudioClip)) as AudioClip;
			theMusicOfZorro[4] = theDownload.assetBundle.Load("zorro_music_05_loop", 
                              typeof(AudioClip)) as AudioClip;
			theMusicOfZorro[5] = theDownload.assetBundle.Load("zorro_music_08_loop", 
                              typeof(AudioClip)) as AudioClip;
			theMusicOfZorro[6] = theDownload.assetBundle.Load("zorro_music_11_loop", 
                              typeof(AudioClip)) as AudioClip;
			theMusicOfZorro[7] = theDownload.assetBundle.Load("zorro_music_12_loop", 
                              typeof(AudioClip)) as AudioClip;
			theMusicOfZorro[8] = theDownload.assetBundle.Load("zorro_music_13_loop", 
                              typeof(AudioClip)) as AudioClip;
			theMusicOfZorro[9] = theDownload.assetBundle.Load("zorro_music_16_loop", 
                              typeof(AudioClip)) as AudioClip;
			
			ArrayList theTempSongArray = new ArrayList();
			ArrayList theTempSplashArray = new ArrayList();
			
			foreach (UnityEngine.Object theObject in theObjects) {
				// The match is on the exact runtime type name, so only objects whose type is
				// exactly AudioClip or Texture2D are copied.
				if (theObject.GetType().Name == "AudioClip"){
					AudioClip tempClip = (AudioClip)UnityEngine.Object.Instantiate(theObject);
					theTempSongArray.Add(tempClip);
				}
				if (theObject.GetType().Name == "Texture2D"){
					Texture2D tempTexture = (Texture2D)UnityEngine.Object.Instantiate(theObject);
					theTempSplashArray.Add(tempTexture);
				}
			}
			// The ArrayList is converted to a typed array; if the bundle has no textures, the
			// result is an empty array, not null.
			theSplashScreens = theTempSplashArray.ToArray(typeof(Texture2D)) as Texture2D[];
			
		}
	}
	
	/// <summary>
	/// After 120 seconds, a load still in progress stops whichever of the two named coroutines is
	/// running and reports failure 1.5 seconds later. A load that has already finished leaves
	/// everything unchanged.
	/// </summary>
	IEnumerator timeoutCheck() {
		//Maximum amount of time to wait for the download to finish (in seconds)
		yield return new WaitForSeconds (120);

	  //Check if the download has finished.
		if(!theDownload.isDone){
			StopCoroutine("IEDownLoadAssetBundle");
			StopCoroutine("IEGetLocalBundle");
			sMessage = "Timed out download";
			yield return new WaitForSeconds (1.5f);
			bFailed = true;
		}
	}

}
