/*
 * Plays background music for each scene, using clips supplied by the download manager. Once the
 * clips exist and no level is loading, Update picks a clip by scene name and fades it in, only
 * once. DoSoundFade keeps a single FadeSound coroutine running at a time, easing the volume toward
 * 0.2 or 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour 
{
	public struct MusicFadeData
	{
		public bool bIn;
		public AudioSource pAudioSource;
	}
	
	/// <summary>
	/// VOLUME_BUFF is how close the volume must get before the fade stops easing and snaps to the
	/// target.
	/// </summary>
	const float TARGET_VOLUME = 0.2f;
	const float VOLUME_MIN = 0.0f;
	const float VOLUME_BUFF = 0.01f;
	
	public AudioSource AudioMusic;
	
	private static Dictionary<string, int> bg;
	
	/// <summary>
	/// bTest2 latches, so track selection and the fade-in happen only on the first frame the clips
	/// are ready.
	/// </summary>
	bool bTest = true;
	bool bTest2 = true;
	
	GameObject pPauseMenu = null;
	
	bool bPrevPauseEnable = false;
	
	AudioClip[] theMusics;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!Application.isLoadingLevel && 
				null != MainGame.GetDownloadManager && 
				MainGame.GetDownloadManager.GetMusicOfZorro != null 
				&& bTest2)
		{
			bTest2 = false;
			
			theMusics = MainGame.GetDownloadManager.GetMusicOfZorro;

				
			SelectMusicTrack();
			DoSoundFade(true, AudioMusic);
		}
	}
	
	///
	/// Currently works only when pausing with native pause menu
	///
	
	void HandleMusicFadingForPauseMenu()
	{
		// The panel is taken as child 5 of child 0 of the GUICamera object, and its current state
		// is recorded so the first check does not trigger a fade.
		if(null == pPauseMenu)
		{
			GameObject pGuiCamera = GameObject.FindGameObjectWithTag("GUICamera");
			
			if(pGuiCamera)
			{
				///
				//Need to manaully getting this object but its in the editor so once its placed 
				//properly it should be static and referenced correctly
				///
				
				Transform pPausePanel = pGuiCamera.transform.GetChild(0).GetChild(5);
				
				if(pPausePanel)
				{
					pPauseMenu = pPausePanel.gameObject;
					bPrevPauseEnable = pPauseMenu.active;
				}
				else
				{
					Debug.LogWarning("Pause Panel NOT Found");
				}	
			}
		}
		
		// Fades out when the panel turns on and back in when it turns off.
		if(pPauseMenu && bPrevPauseEnable != pPauseMenu.active)
		{
			if(!bPrevPauseEnable)
			{
				DoSoundFade(false, AudioMusic);
			}
			else
			{
				DoSoundFade(true, AudioMusic);
			}
								
			bPrevPauseEnable = pPauseMenu.active;
		}
		
	}
	
	
	void DoSoundFade(bool bIn, AudioSource pAudioSource)
	{
		if(!pAudioSource.isPlaying)
		{
			pAudioSource.Play();
		}
		
		MusicFadeData pData;
		pData.bIn = bIn;
		pData.pAudioSource = pAudioSource;
		
	   	// Stopping by name first lets a new fade replace one in progress instead of both changing
	   	// the volume.
	   	StopCoroutine("FadeSound");
		StartCoroutine("FadeSound", pData);
	}
	
	IEnumerator FadeSound(MusicFadeData pData)
	{
		if(pData.bIn)
		{
			while(TARGET_VOLUME - VOLUME_BUFF > pData.pAudioSource.volume)
			{
				// Lerp by deltaTime closes a fraction of the remaining gap each frame; at 60 fps
				// from 0 the first step reaches about 0.0033, and the loop ends once the volume
				// passes 0.19.
				pData.pAudioSource.volume = Mathf.Lerp(pData.pAudioSource.volume, TARGET_VOLUME, Time.deltaTime);
				yield return null;
			}
			pData.pAudioSource.volume = TARGET_VOLUME;
		}
		else
		{
			while(VOLUME_MIN + VOLUME_BUFF < pData.pAudioSource.volume)
			{
				pData.pAudioSource.volume = Mathf.Lerp(pData.pAudioSource.volume, VOLUME_MIN, Time.deltaTime);
				yield return null;
			}
			pData.pAudioSource.volume = VOLUME_MIN;
		}
	}
	
	#region EarlyTesting
	/// <summary>
	/// Maps scene names to indices in the clip array, which must therefore hold at least ten clips;
	/// unknown scenes get clip 0. The volume is zeroed afterwards so the following fade-in starts
	/// silent.
	/// </summary>
	void SelectMusicTrack()
	{
		switch(Application.loadedLevelName)
		{
		case "Level 1-1":
			AudioMusic.clip = theMusics[8];
			break;
		case "Level 1-2":
			AudioMusic.clip = theMusics[8];
			break;
		case "Level 1-3":
			AudioMusic.clip = theMusics[8];
			break;
		case "Level 2-1":
			AudioMusic.clip = theMusics[9];
			break;
		case "Level 2-2":
			AudioMusic.clip = theMusics[9];
			break;
		case "Level 3-1":
			AudioMusic.clip = theMusics[7];
			break;
		case "Level 3-2":
			AudioMusic.clip = theMusics[6];
			break;
		case "Level 4-1":
			AudioMusic.clip = theMusics[4];
			break;
		case "Level 4-2":
			AudioMusic.clip = theMusics[4];
			break;
		case "Level 5-1":
			AudioMusic.clip = theMusics[3];
			break;
		case "Level 5-2":
			AudioMusic.clip = theMusics[6];
			break;
		case "Level 5-3":
			AudioMusic.clip = theMusics[6];
			break;
		case "Level 5-4":
			AudioMusic.clip = theMusics[2];
			break;
		case "mainmenu":
			AudioMusic.clip = theMusics[2];
			break;
		case "LevelSelect":
			AudioMusic.clip = theMusics[0];
			break;
		default:
			AudioMusic.clip = theMusics[0];
			break;
		}
		AudioMusic.volume = VOLUME_MIN;
		AudioMusic.loop = true;
	}
	#endregion
}
