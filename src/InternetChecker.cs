/*
 * Reports online unless Unity reports the network as not reachable.
 */
using UnityEngine;

public class InternetChecker
{
	public static bool internetState
	{
		get { return Application.internetReachability!=NetworkReachability.NotReachable; }
	}
}
