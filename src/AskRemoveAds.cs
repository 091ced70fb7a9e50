using UnityEngine;

/// <summary>
/// Asks the player to remove ads on every showEvery-th check, unless the ads are removed already.
/// </summary>
public class AskRemoveAds : MonoBehaviour
{
	public static AskRemoveAds Instance;
	public static bool isOpenAskWindow;
	public GameObject askWindow;
	public int showEvery = 3;
	int checkCount;

	void Awake()
	{
		Instance=this;
		isOpenAskWindow=false;
	}

	public void CheckToShowAskWindow()
	{
		checkCount++;
		if(checkCount%showEvery==0 && PlayerPrefs.GetInt("ads")!=1)
		{
			isOpenAskWindow=true;
			askWindow.SetActive(true);
			MainMenu.Single.currentState=MainMenu.State.openAdsPopup;
		}
	}

	public void CloseAskWindow()
	{
		isOpenAskWindow=false;
		askWindow.SetActive(false);
		MainMenu.Single.currentState=MainMenu.Single.isOpenSettings ? MainMenu.State.openSettings : MainMenu.State.None;
	}
}
