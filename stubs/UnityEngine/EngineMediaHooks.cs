// Stand-in for Unity's engine API: the engine's per-frame media step (animation and audio time) and its reset.
namespace UnityEngine
{
	public static partial class Engine
	{
		static partial void StepMedia(float dt)
		{
			foreach (Animation a in Object.FindObjectsOfType(typeof(Animation))) if (a.enabled) a.Step(dt);
			foreach (AudioSource s in Object.FindObjectsOfType(typeof(AudioSource))) s.Step(dt);
			GUI.theClicks.Clear();
		}

		static partial void ResetMedia()
		{
			GUI.theClicks.Clear();
			GUI.enabled = true;
		}
	}
}
