using UnityEngine;

[RequireComponent(typeof(GUIText))]
public class IntermittentFPS : MonoBehaviour
{
	public bool on = true;                //Show FPS and FT
	public float _sampleTime = 0.5f;        //Controls display time to gather samples.
	
	private float _thisSample = 0.0f;        //Records deltaTime to sum up for sample
	private float _lastSampleFPS = 0.0f;    //The last FPS Sample
	private float _lastSampleTime = 0.0f;    //The last Frame Time Sample
	
	private float _FPS = 0.0f, _FT = 0.0f;    //The FPS and FT that we actually display
	
	private int _numFrames = 0;                //Number of frames this sample
	
	private GUIText _text;                //The GUI Text
	
	void Start()
	{
		_text = GetComponent<GUIText>();
		
		if(!on)
		{
			Destroy(gameObject); //Don't run if we're off
			return;
		}
		
		//Move onto the screen
		transform.position = new Vector3(0.5f, 0.1f, 0);
	}
	
	void Update()
	{		
		if(!on)
		{
			_text.text = string.Empty; //Have to do this, or we will just have the last text written in the GUIText
			return;
		}
		
		++_numFrames;
		_thisSample += Time.deltaTime;
		
		//Sample to make the FPS less snappy
		if(_thisSample >= _sampleTime)
		{
			//FPS sampling
			float sampleFPS = (_numFrames/_thisSample);		//The instantaneous FPS
			_FPS = (sampleFPS + _lastSampleFPS)*.5f;		//Get an average so that the FPS is less snappy
			_lastSampleFPS = sampleFPS;						//Our old instantaneous FPS this sample

			//FT sampling
			float sampleTime = (_thisSample/_numFrames);	//The Frame Time (FT)
			_FT = (sampleTime + _lastSampleTime)*.5f;
			_lastSampleTime = sampleTime;

			//Display the text
			_text.text = "FPS: ";
			_text.text += _FPS.ToString("F2");
			_text.text += "\n";
			_text.text += "FT: ";
			_text.text += (_FT*1000.0f).ToString("F2");
			_text.text += "ms";
			
			//Subtract the sample frequency once from thisSample to account for drift
			_thisSample -= _sampleTime;
				
			//Reset _numFrames to zero
			_numFrames = 0;
		}
	}
}
