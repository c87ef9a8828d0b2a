using UnityEngine;

/// <summary>
/// Eases the Main Camera's orthographic size toward a menu target or back to the size it had when
/// first found, one step per call. GetCamera must run first to find and cache the camera and record
/// that starting size.
/// </summary>
public class ZorroCameraEffects
{
	public enum eZoomState
	{
		eZoomState_ZoomIn = 0,
		eZoomState_ZoomOut,
	};

	private GameObject theCamera;
	private float fInitialOrSize4Camera;

	public void GetCamera()
	{
		if( !theCamera )
		{
			theCamera = GameObject.Find("Main Camera");
			if( theCamera )
			{
				fInitialOrSize4Camera = theCamera.camera.orthographicSize;
			}
		}
	}

	public void FOVZoom4Menu(float fDestinationCamFOV, float fTimeToMove, eZoomState eZoom)
	{
		
		if( fDestinationCamFOV != theCamera.camera.orthographicSize  )
		{


			Vector2 vMax = new Vector2(0.0f, theCamera.camera.orthographicSize);
			Vector2 vCamOrthoPos = new Vector2(0.0f, fInitialOrSize4Camera);
			Vector2 vMenuCamOrthoPos = new Vector2(0.0f, fDestinationCamFOV);
			

			Vector2 vNewOrthPos;

			switch( eZoom )
			{
			case eZoomState.eZoomState_ZoomIn:
			{
				// Each call moves smoothDeltaTime*0.1*fTimeToMove of the gap: size 10, target 5,
				// smoothDeltaTime 0.016 and fTimeToMove 10 give 9.92.
				vNewOrthPos = Vector2.Lerp( vMax, vMenuCamOrthoPos, Time.smoothDeltaTime * 0.1f * fTimeToMove);

			}
				break;
				
			case eZoomState.eZoomState_ZoomOut:
			default:
			{
				vNewOrthPos = Vector2.Lerp( vMax, vCamOrthoPos, Time.smoothDeltaTime * 0.1f * fTimeToMove);
			}
				break;
			}


			theCamera.camera.orthographicSize = vNewOrthPos.y;

		}
	}
}
