/*
 * Puts downloaded splash textures on a set of sprites, fades them in, holds them, fades them out,
 * then notifies a target and destroys itself. Start and Update both try to copy the textures from
 * the download manager. Once that works, an iTween tween from 0 to 1 drives UpdateImageAlpha, and
 * when it completes a second tween runs back to 0. With the default values the object is gone
 * about 4.7 s after the fade-in is requested (0.5 + 0.2 + 3 + 1).
 */
using UnityEngine;
using System.Collections;

public class SplashSprite : MonoBehaviour
{
	public SpriteBase[] sprites;
	public SuperSprite  superSprite;
	
	public AudioSource soundToPlay;
	
	public GameObject eventTarget;
	public string onCompleteFunction;

	/// <summary>
	/// Set once textures are assigned; until then Update keeps requesting the bundle and retrying.
	/// </summary>
	private bool bDone;
	
	
	public float delay = 0.5f;
	public float fadeInTime = 0.2f;
	public float showFor = 3f;
	public float fadeOutTime = 1f;

	public string animToPlay = string.Empty;
	
	void Start()
	{
		FeedTexturesToAnims();

		UpdateImageAlpha(0f);
		StartFadeIn();
	}
	
	void StartFadeIn()
	{
		Hashtable ht = new Hashtable();
		ht.Add("from", 0);
		ht.Add("to", 1);
		ht.Add("time", fadeInTime);
		ht.Add("delay", delay);
		// iTween calls these methods by name on this object, so renaming them would break the fade
		// chain.
		ht.Add("onstart", "FadeInStarted");
		ht.Add("onupdate", "UpdateImageAlpha");
		ht.Add("oncomplete", "FadedIn");
		
		iTween.ValueTo(gameObject, ht);
	}
	
	void FadeInStarted()
	{
		if(animToPlay != string.Empty)
		{
			if(superSprite != null)
			{
				
				superSprite.PlayAnim(animToPlay);
			}
			else
			{
				SpriteBase s = (SpriteBase)GetComponent(typeof(SpriteBase));
				s.PlayAnim(animToPlay);
			}
		}
		
		
		if(soundToPlay != null)
		{
			soundToPlay.Play();
		}
	}
	
	void FadedIn()
	{
		Hashtable ht = new Hashtable();
		ht.Add("from", 1);
		ht.Add("to", 0);
        ht.Add("delay", showFor);
		ht.Add("time", fadeOutTime);
		ht.Add("onupdate", "UpdateImageAlpha");
		ht.Add("oncomplete", "FadedOut");
		
		iTween.ValueTo(gameObject, ht);
	}
	
	void FadedOut()
	{
		if(eventTarget != null)
		{
			// DontRequireReceiver lets a missing handler pass without an error.
			eventTarget.SendMessage(onCompleteFunction, SendMessageOptions.DontRequireReceiver);
		}
		Destroy(gameObject);
	}
	
	void FeedTexturesToAnims()
	{
	    if(MainGame.GetDownloadManager.GetSplashScreens != null)
		{
			Texture2D[] texArray = MainGame.GetDownloadManager.GetSplashScreens;
			
			int iCount = 0;
			// Textures are matched to sprites by index, so the array needs at least as many
			// entries as there are sprites.
			foreach(SpriteBase s in sprites)
			{
				Debug.Log ( texArray[iCount].name );
			   s.renderer.material.mainTexture = texArray[iCount];
			   iCount++;
			}
			bDone = true;
		}
		else
		{
			Debug.Log("NULL array");
		}
	}
	


	
	void UpdateImageAlpha(float alpha)
	{
		foreach(SpriteBase s in sprites)
		{
			Color tempColor = s.renderer.material.color;
			tempColor.a = alpha;
			s.renderer.material.color = tempColor;
		}
	}


	void Update () 
	{
		if(null != MainGame.GetDownloadManager && !bDone)
		{
		    MainGame.GetDownloadManager.DownLoadAssetBundle("MusicBundle.assetbundle");
			FeedTexturesToAnims();
			if(bDone)
			{
			    // Starts again from fully transparent now that the textures are in place, ending the fade
			    // that Start began.
			    iTween.Stop(gameObject);
			    UpdateImageAlpha(0f);
			    StartFadeIn();
			}
		}

	}

}
