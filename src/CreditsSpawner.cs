/*
 * Scrolls a fixed list of credit lines up the screen by copying the CreditLine prefab, one entry
 * at a time, and giving each copy an upward rigidbody velocity. Update watches a scene object
 * named CreditPanel: when the panel turns on, the sequence restarts, and when it turns off, every
 * line is destroyed and the index is reset. Each frame, HandleCreditUpdate fades lines in near the
 * bottom and out near the top, destroys lines that pass fYHeight, and spawns the next entry when
 * the timer runs out. The P and U keys or a touch request a pause or resume through a small state
 * machine.
 */
using UnityEngine;

public class CreditsSpawner : MonoBehaviour 
{
	
	/// <summary>
	/// One credits entry: the text to show, which may contain newlines, and the value copied
	/// straight into TextMesh.characterSize.
	/// </summary>
	private struct CreditInfo
	{
		public string sLine;
		public int nFontSize;
	}
	
	/// <summary>
	/// Pause and UnPause are one-frame requests: HandleCreditUpdate acts on them and then moves to
	/// Paused or Running.
	/// </summary>
	enum eCreditsState
	{
		eCreditsState_Inactive = -1,
		eCreditsState_Running,
		eCreditsState_Pause,
		eCreditsState_Paused,
		eCreditsState_UnPause
	}
	
	/// <summary>
	/// Pool size; if all slots are busy when an entry is due, that entry is skipped with a warning.
	/// </summary>
	const int MAX_NUM_STRINGS  = 10;
	const int DEFAULT_FONTSIZE = 9;
	const int HEADER_FONTSIZE  = 12;
	const float SPAWN_INTERVAL = 1.0f;
	const float HEAD_INTERVAL  = 3.0f;
	/// <summary>
	/// Upward speed, in world units per second, that ApplyMovement gives each moving line.
	/// </summary>
	const float VELOCITY_MOD   = 70.0f;
	
	private static CreditInfo[] sCredits =
	{
		new CreditInfo(){sLine = "** Programming **", nFontSize = HEADER_FONTSIZE},
		new CreditInfo(){sLine = "Alex Reed - Programmer", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Ben Carter - Programmer", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Raj Patel - Lead Programmer", nFontSize = DEFAULT_FONTSIZE},
		
		new CreditInfo(){sLine = "** Design **", nFontSize = HEADER_FONTSIZE},
		new CreditInfo(){sLine = "Dana Brooks - Designer", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Tom Hart - Designer", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Kyle Grant - Technical Designer", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Ryan Park - Lead Designer", nFontSize = DEFAULT_FONTSIZE},
		

		new CreditInfo(){sLine = "** Art **", nFontSize = HEADER_FONTSIZE},
		new CreditInfo(){sLine = "Nora Blake - Animator", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Lena Frost - Animator", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Paul Quinn - Animator", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Owen Shaw - World Builder", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Tara Holt - Cinematics", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Greg Lane - Cinematics", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Neil Moss - Lead Artist", nFontSize = DEFAULT_FONTSIZE},
		
		new CreditInfo(){sLine = "** Audio **", nFontSize = HEADER_FONTSIZE},
		new CreditInfo(){sLine = "Victor Hale - Sound Designer", nFontSize = DEFAULT_FONTSIZE},
		
		new CreditInfo(){sLine = "** Management **", nFontSize = HEADER_FONTSIZE},
		new CreditInfo(){sLine = "Hugo Ward - VP/EP", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Ian Price - President/CCO", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Max Doyle - CEO", nFontSize = DEFAULT_FONTSIZE},
		
		new CreditInfo(){sLine = "** Additional Art **", nFontSize = HEADER_FONTSIZE},
		new CreditInfo(){sLine = "Leo Grey - World Builder", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Omar Finch - Animator", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Pedro Ruiz Lopez - Animator", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Tomas Vega - 2D Artist", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Luis Navarro Ortiz\n   - 2D Lead Character Design/Animator", nFontSize = DEFAULT_FONTSIZE},
		
		new CreditInfo(){sLine = "** Zorro Productions, Inc. **", nFontSize = HEADER_FONTSIZE},
		new CreditInfo(){sLine = "Carl Dunn", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Ruth Bell", nFontSize = DEFAULT_FONTSIZE},
		
		new CreditInfo(){sLine = "** Licensing Agency **", nFontSize = HEADER_FONTSIZE},
		new CreditInfo(){sLine = "Glen Marsh", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Iris Pike", nFontSize = DEFAULT_FONTSIZE},
		
		new CreditInfo(){sLine = "** Thanks To **", nFontSize = HEADER_FONTSIZE},
		new CreditInfo(){sLine = "Noah Finn", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Zack Rowe", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Eric Stone", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Hazel Cross", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Wade Knox", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Ivy Lowe", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "All The Family Members whose \n support made this game possible!", nFontSize = DEFAULT_FONTSIZE},
		
		new CreditInfo(){sLine = "** Special Thanks To **", nFontSize = HEADER_FONTSIZE},
		new CreditInfo(){sLine = "Rex Hardy", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Neal Boone", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "Otto Keane", nFontSize = DEFAULT_FONTSIZE},
		
		new CreditInfo(){sLine = "Thanks For Playing!", nFontSize = HEADER_FONTSIZE},
		new CreditInfo(){sLine = "Upgrades Coming Soon!", nFontSize = DEFAULT_FONTSIZE},
		
		new CreditInfo(){sLine = "Powered By Unity", nFontSize = DEFAULT_FONTSIZE},
		new CreditInfo(){sLine = "http://www.aldaza.example\n\n\n           Copyright 2011\nZorro Productions, Inc.,\nAll Rights Reserved", nFontSize = DEFAULT_FONTSIZE}
		
	};
	
	/// <summary>
	/// Each copy needs a rigidbody for movement and a TextMesh for text; a renderer material is
	/// only used for fading.
	/// </summary>
	public GameObject CreditLine;
	
	GameObject CreditPanel;
	
	/// <summary>
	/// A null slot is free, and SproutLine fills the lowest free one, so slot order need not match
	/// credit order.
	/// </summary>
	GameObject[] pThisLine = new GameObject[MAX_NUM_STRINGS];
	
	bool bCreditPanelActive = false;
	bool bLastLine = false;
	
	int nIndex = 0;
	int nLastLineIndex = -1;
	/// <summary>
	/// Slot of the stopped final line; UnPause skips it so it stays still.
	/// </summary>
	int nRestingLineIndex = -1;
	float fTimeLeft = 0.0f;
	/// <summary>
	/// Lines are destroyed at this height, and fading out begins 100 units below it, at 250.
	/// </summary>
	float fYHeight = 350.0f;
	
	eCreditsState eCurState = eCreditsState.eCreditsState_Inactive;
	
	
	// Use this for initialization
	void Start () 
	{
		KickOffCredits();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(null == CreditPanel)
		{
			// GameObject.Find only returns active objects, so this stays null while the panel is
			// hidden.
			CreditPanel = GameObject.Find("CreditPanel");
		}
		
		// Acting only on a change runs KickOffCredits or CreditsCleanUp once per transition rather
		// than every frame.
		if(CreditPanel && bCreditPanelActive != CreditPanel.active)
		{
			bCreditPanelActive = CreditPanel.active;
			
			if(bCreditPanelActive)
			{
				KickOffCredits();
			}
			else
			{
				CreditsCleanUp();
			}
		}
		
		if(Input.GetKeyUp(KeyCode.P))
		{
			eCurState = eCreditsState.eCreditsState_Pause;
		}
		else if(Input.GetKeyUp(KeyCode.U))
		{
			eCurState = eCreditsState.eCreditsState_UnPause;
		}
		
		// Touch works as hold-to-pause: a touch while Running requests a pause, and lifting all
		// touches while Paused requests a resume.
		if(0 < Input.touchCount && eCreditsState.eCreditsState_Running == eCurState)
		{
			eCurState = eCreditsState.eCreditsState_Pause;
		}
		else if(0 >= Input.touchCount && eCreditsState.eCreditsState_Paused == eCurState)
		{
			eCurState = eCreditsState.eCreditsState_UnPause;
		}
		
		HandleCreditUpdate();
	}
	
	/// <summary>
	/// Inactive matches none of HandleCreditUpdate's branches, so nothing moves or spawns until
	/// KickOffCredits runs again.
	/// </summary>
	void ResetCreditsData()
	{
		eCurState = eCreditsState.eCreditsState_Inactive;
		nIndex = 0;
	}
	
	/// <summary>
	/// Spawns the entry at nIndex without resetting it; CreditsCleanUp rewinds the index to zero.
	/// </summary>
	void KickOffCredits()
	{
		SproutLine(sCredits[nIndex]);
		fTimeLeft = SPAWN_INTERVAL;
		eCurState = eCreditsState.eCreditsState_Running;
		bLastLine = false;
		nLastLineIndex = -1;
		nRestingLineIndex = -1;
	}
	
	/// <summary>
	/// Only the Running branch counts down, so the remaining spawn time survives a pause.
	/// </summary>
	void HandleCreditUpdate()
	{
		if(eCreditsState.eCreditsState_Running == eCurState)
		{
			fTimeLeft -= Time.deltaTime;
			
			for(int i = 0; i < MAX_NUM_STRINGS; i++)
			{
				if(pThisLine[i])
				{
					float fLineY = pThisLine[i].transform.position.y;
					
					// With fYHeight at 350, a line at y 260 loses 0.015 alpha per frame, a line at
					// or below 0 gains 0.01, and lines in between keep their alpha.
					if(fLineY >= (fYHeight - 100.0f))
					{ 	
						DoAlphaFade(false, ref pThisLine[i]);
					}
					else if(0 >= fLineY)
					{
						DoAlphaFade(true, ref pThisLine[i]);
					}
					
					if(bLastLine && nLastLineIndex == i && fLineY >= 150.0f)
					{
						if(Vector3.zero != pThisLine[i].rigidbody.velocity)
						{
							pThisLine[i].rigidbody.velocity = Vector3.zero;
							nRestingLineIndex = i;
							
							bLastLine = false;
							nLastLineIndex = -1;
						}
					}
					
					// The resting line stays below this height, so it remains until
					// CreditsCleanUp.
					if(fLineY >= fYHeight)
					{
						DestroyImmediate(pThisLine[i]);
						pThisLine[i] = null;
					}
				}
			}
			
			// After the last entry, nIndex keeps growing but nothing more spawns.
			if(0 >= fTimeLeft)
			{
				bool bHeader = false;
				nIndex++;
				float fBetweenDelay = 0.0f;
				
				if(nIndex < sCredits.Length)
				{
					SproutLine(sCredits[nIndex]);
					
					// The wait after entry n depends on entry n+1: if the next entry is a header,
					// the wait is HEAD_INTERVAL, 3 seconds.
					if(nIndex+1 < sCredits.Length && DEFAULT_FONTSIZE != sCredits[nIndex+1].nFontSize)
					{
						bHeader = true;
					}
					if(sCredits[nIndex].sLine.Contains("\n"))
					{
						// Adds 0.35 seconds per newline; for example, two newlines give 0.7, which
						// makes a 1.7 second wait.
						fBetweenDelay = (0.35f*CountStringOccurrences(sCredits[nIndex].sLine, "\n"));
					}
				}	
				
				fTimeLeft = (bHeader) ? HEAD_INTERVAL : SPAWN_INTERVAL;
				// Extra delay is added only to the normal interval, never to the header interval.
				if((SPAWN_INTERVAL == fTimeLeft) && 0 < fBetweenDelay)
				{
					fTimeLeft+= fBetweenDelay;
				}
			}
		}
		
		else if(eCreditsState.eCreditsState_Pause == eCurState)
		{
			for(int i = 0; i < MAX_NUM_STRINGS; i++)
			{
				if(pThisLine[i])
				{
					// Lines moving up or standing still are zeroed; a line with downward velocity
					// keeps it.
					if(0.0f <= pThisLine[i].rigidbody.velocity.y)
					{
						pThisLine[i].rigidbody.velocity = Vector3.zero;
					}
				}
			}
			// Moving straight to Paused makes this loop run for a single frame.
			eCurState = eCreditsState.eCreditsState_Paused;
		}
		else if(eCreditsState.eCreditsState_UnPause == eCurState)
		{
			for(int i = 0; i < MAX_NUM_STRINGS; i++)
			{
				if(pThisLine[i] && nRestingLineIndex != i)
				{
					ApplyMovement(ref pThisLine[i]);
				}	
			}	
			
			eCurState = eCreditsState.eCreditsState_Running;
		}
	}
	
	/// <summary>
	/// Counts non-overlapping matches by resuming the search just past each one; "a\n\nb" with "\n"
	/// gives 2.
	/// </summary>
	int CountStringOccurrences(string text, string pattern)
	{
	  int count = 0;
	  int i = 0;
	  while ((i = text.IndexOf(pattern, i)) != -1)
	  {
	    i += pattern.Length;
	    count++;
	  }
	  return count;
	}
	
	//Fading
	void DoAlphaFade(bool bFadeIn, ref GameObject pObj)
	{
		if(pObj && pObj.renderer && pObj.renderer.material)
		{
			Color iCurColor = pObj.renderer.material.color;
			
			float fTarget;
			float fDir;
			bool  bDo;
			
			if(bFadeIn)
			{
				fTarget = 1.0f;
				fDir = 0.01f;
				bDo = iCurColor.a < fTarget;
			}
			else
			{
				fTarget = 0.0f;
				fDir = -0.015f;
				bDo = iCurColor.a > fTarget;
			}
			
			if(bDo)
			{
				iCurColor.a += fDir;
				pObj.renderer.material.color = iCurColor;
			}
		}
	}
	
	//Object Spawning
	void SproutLine(CreditInfo pInfo)
	{
		// The new line starts moving and fully transparent, so it fades in from the bottom.
		for(int i = 0; i < MAX_NUM_STRINGS; i++)
		{
			if(null == pThisLine[i])
			{
				pThisLine[i] = (GameObject)Instantiate(CreditLine, transform.position, transform.rotation);
				
				if(null == pThisLine[i])
				{
					Debug.Log("Line is NULL");
					return;
				}//end quick check
				
				ApplyMovement(ref pThisLine[i]);
				
				//Reset Alpha
				if(pThisLine[i].renderer && pThisLine[i].renderer.material)
				{
					Color iCurColor = pThisLine[i].renderer.material.color;
					iCurColor.a = 0.0f;
					pThisLine[i].renderer.material.color = iCurColor;
				}
				
				if(string.Empty != pInfo.sLine)
				{
					TextMesh pText = pThisLine[i].GetComponent<TextMesh>();
					
					if(pText)
					{
						
						pText.text = pInfo.sLine;
						pText.characterSize = pInfo.nFontSize;
						
						// Marks this slot as the final line, so HandleCreditUpdate will stop it on
						// screen.
						if(pInfo.sLine.Contains("Copyright"))
						{
							bLastLine = true;
							nLastLineIndex = i;
						}
					}
					else
					{
						Debug.LogWarning("Text Mesh DOES NOT Exist");
					}
				}
				return;
			}
		}
		Debug.LogWarning("Need a bigger array");
	}
	
	///
	//Object Movement
	///
	
	void ApplyMovement(ref GameObject pObj)
	{
		pObj.rigidbody.velocity = (Vector3.up * VELOCITY_MOD);
	}
	
	//Destory the rest
	void CreditsCleanUp()
	{
		// Destroys every live line, including the resting one, then resets the state so the next
		// activation starts from the first entry.
		for(int i = 0; i < MAX_NUM_STRINGS; i++)
		{
			if(pThisLine[i])
			{
				DestroyImmediate(pThisLine[i]);
				pThisLine[i] = null;
			}//end quick check
		}
		ResetCreditsData();
	}
}
