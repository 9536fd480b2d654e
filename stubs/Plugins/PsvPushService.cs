// Stand-in for the push-notification plug-in: nothing is sent; PSInit writes one line with its
// arguments.
using UnityEngine;

public class PsvPushService
{
	public static readonly PsvPushService Instance = new PsvPushService();

	public void PSInit(string icon, string title, string text)
	{
		Debug.Log("push: initialised (" + icon + ", " + title + ", " + text + ")");
	}
}
