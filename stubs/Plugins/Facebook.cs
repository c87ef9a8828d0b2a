// Stand-in for the Facebook posting interface: posts kept in ServiceStore.

public class testFBinterface
{
	public void TryToPost(string message)
	{
		ServiceStore.Posts.Add(message);
		ServiceStore.Log("Facebook TryToPost " + message);
	}

	public bool isAuth()
	{
		return true;
	}
}
