using UnityEngine;
using System.Collections;

/**
 * Class to provide a place to attach coroutines for generic delays.
 */
class DelayObject : MonoBehaviour {
	// Singleton access, so that only one dummy gameobject is created
	private static DelayObject _Instance;
	internal static DelayObject Instance {
		get {
			if (_Instance == null) {
				GameObject go = new GameObject("DelayObject");
				_Instance = go.AddComponent<DelayObject>();
			}
			return _Instance;
		}
	}
	
	/**
		* Calls a callback
		* 
		* delay: 	the time to delay the callback (in seconds)
		* callback: 	the function to callback
		* requireReceiver: 	should the script log an exception if 
		* 		     		there is no receiver for the callback
		*/
	internal IEnumerator DoCallback(float delay, Delay.DelayCallback callback, bool requireReceiver) 
	{
		// Wait for the delay
		yield return new WaitForSeconds(delay);
		
		// Execute the callback
		try {
			callback();
		} catch (MissingReferenceException e) {
			// Check if we would like to log that there is no receiver
			if(requireReceiver) throw e;
		}
	}

	/**
		* Calls SendMessage on a gameObject
		* 
		* delay: 	the time to delay the callback (in seconds)
		* gameObject: gameobject to send the message to
		* message: message to send
		* parameter:	parameter to send
		*/
	internal IEnumerator DoSendMessage(float delay, GameObject gameObject, string message, Object parameter) 
	{
		// Wait for the delay
		yield return new WaitForSeconds(delay);
		
		// Execute the callback
		gameObject.SendMessage(message, parameter, SendMessageOptions.DontRequireReceiver);
	}
}
