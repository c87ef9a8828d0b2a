/**
 * Delays a function call
 * 
 * Example:
 * 	// Delays doSomething by 0.5 seconds.
 * 	Delay.Callback(0.5f, doSomething);
 */
using UnityEngine;


public class Delay {
	public delegate void DelayCallback();
	
	/**
	 * Delays a callback function
	 * 
	 * delay: 	the time to delay the callback (in seconds)
	 * callback: 	the function to callback
	 * requireReceiver: 	should the script log an exception if 
	 * 		     		there is no receiver for the callback
	 */
	public static void Callback(float delay, DelayCallback callback, bool requireReceiver)
	{
		DelayObject.Instance.StartCoroutine(DelayObject.Instance.DoCallback(delay, callback, requireReceiver));
	}
	
	/**
		* Same as above, except that requireReceiver defaults to false.
		*/
	public static void Callback(float delay, DelayCallback callback)
	{
		Callback(delay, callback, false);
	}

	/**
		* Sends a message to a gameobject
		* 
		* delay: 	the time to delay the callback (in seconds)
		* gameObject: gameobject to send the message to
		* message: message to send
		* parameter:	parameter to send
		*/
	public static void SendMessage(float delay, GameObject gameObject, string message, Object parameter) 
	{
		DelayObject.Instance.StartCoroutine(DelayObject.Instance.DoSendMessage(delay, gameObject, message, parameter));
	}

	/**
		* Same as SendMessage above, except without a parameter (uses null)
		*/
	public static void SendMessage(float delay, GameObject gameObject, string message) 
	{
		Delay.SendMessage(delay, gameObject, message, null);
	}
}
