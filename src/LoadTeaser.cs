/*
 * Start and PlayTeaser have empty bodies, so the component does nothing.
 */
using UnityEngine;


//* Derived Class : LoadTeaser
public class LoadTeaser : MonoBehaviour 
{
		void Start()
		{
		}

		private void PlayTeaser()
		{
		}
}
