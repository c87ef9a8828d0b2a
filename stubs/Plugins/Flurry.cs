// Stand-in for the Flurry analytics service: a session flag in ServiceStore.

public class FlurryInterface
{
	public void StartFlurry()
	{
		ServiceStore.bFlurrySession = true;
		ServiceStore.Log("Flurry StartFlurry");
	}

	public void EndFlurry()
	{
		ServiceStore.bFlurrySession = false;
		ServiceStore.Log("Flurry EndFlurry");
	}
}
