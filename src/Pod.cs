/*
 * Holds a pod's index and its speed, acceleration and handling ratings.
 */
using UnityEngine;

public class Pod : MonoBehaviour
{
	public int numberPod;
	public int speed;
	public int acceleration;
	public int handling;
}
