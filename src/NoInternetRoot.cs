/*
 * Shows and hides a no-internet window and tells the active scene's controller, MainMenu or
 * GameVars, so that Escape closes it. Closing also restores that controller's state, shows an
 * interstitial ad and leaves StartScene for MainMenu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NoInternetRoot : MonoBehaviour 
{
	public static NoInternetRoot Instance;
	public GameObject NoInternetWindow;
	public static bool isOpenNoInternetWindow;
	
	void Start () 
	{
		if(Instance==null)
		{
			Instance=this;
		}
		isOpenNoInternetWindow =false;
	}

	void Update () 
	{
	
	}
	public void OpenNoInternetWindow()
	{
		isOpenNoInternetWindow =true;
		// This goes through Instance, so the window shown is the one belonging to the first object
		// that ran Start.
		Instance.NoInternetWindow.SetActive(true);
		if(SceneManager.GetActiveScene().name == "MainMenu")
		{
			MainMenu.Single.currentState=MainMenu.State.openNoInternet;
		}
		if(SceneManager.GetActiveScene().name=="Level")
		{
			GameVars.Single.currentState=GameVars.State.openNoInternet;
		}
	}
	public void CloseNoInternetWindow()
	{
		if(AskRemoveAds.isOpenAskWindow)
		{
			AskRemoveAds.Instance.CloseAskWindow();
		}
		// Returns MainMenu's Escape handling to settings if that panel was open beneath, else to nothing.
		if(SceneManager.GetActiveScene().name=="MainMenu" && MainMenu.Single.isOpenSettings)
		{
			MainMenu.Single.currentState=MainMenu.State.openSettings;
		}
		else if(SceneManager.GetActiveScene().name=="MainMenu")
		{
			MainMenu.Single.currentState=MainMenu.State.None;
		}
		if(SceneManager.GetActiveScene().name=="Level")
		{
				print(GameVars.Single.IsPause);
			// In Level the state changes only when the game is paused; otherwise it stays as
			// OpenNoInternetWindow set it.
			if(GameVars.Single.IsPause)
			{
				GameVars.Single.currentState=GameVars.State.openSettings;
			}
		}
		isOpenNoInternetWindow =false;
		Instance.NoInternetWindow.SetActive(false);
		 AMEvents.Ad.Interstitial.Show();
		if(SceneManager.GetActiveScene().name=="StartScene")
		{
			SceneManager.LoadScene("MainMenu");
		}
	}
}
