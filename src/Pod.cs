using UnityEngine;

/// <summary>
/// A pod's number and its ratings, each lighting that many slots in the menu.
/// </summary>
public class Pod : MonoBehaviour
{
	public int numberPod;
	public int speed;
	public int acceleration;
	public int handling;
}
