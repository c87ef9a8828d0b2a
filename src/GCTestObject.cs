/*
 * Renames its GameObject to this component's type name on Awake, and writes any string passed to
 * receiveTime into the assigned GUIText.
 */
using UnityEngine;

/// <summary>
/// simple GC test class to facilitate communication between the GC test script and the test objects
/// </summary>
public class GCTestObject : MonoBehaviour
{
	public GUIText statusText;
	
	
	void Awake()
	{
		// set the name of your class to work around the issues in 3.5.6 with
		// GameObject.SendMessageUpwards
		gameObject.name = this.GetType().ToString();
	}	
	
	
	/// <summary>
	/// simple test method that receives data for us
	/// </summary>
	/// <param name="data">Data.</param>
	public void receiveTime(string data)
	{
		statusText.text = data;
	}
}
