using UnityEngine;

/// <summary>
/// A pod on the menu stand: the point the camera looks at, and whether it still has to be bought.
/// </summary>
public class PodInMenu : MonoBehaviour
{
	public GameObject lookAtThis;
	public bool isLock;

	void Awake()
	{
		CheckBuy();
	}

	public void CheckBuy()
	{
		if(PlayerPrefs.GetInt("isBuyPods"+GetComponent<Pod>().numberPod)==1)
		{
			isLock=false;
		}
	}
}
