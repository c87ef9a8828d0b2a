// Stand-in for Unity's engine API: the engine's physics step and reset, run by Engine.Frame and Engine.Reset.
namespace UnityEngine
{
	public static partial class Engine
	{
		static partial void StepPhysics(float dt) { Physics.Step(dt); }
		static partial void ResetPhysics() { Physics.Reset(); }
	}
}
