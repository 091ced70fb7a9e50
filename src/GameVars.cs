using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's state: only the car chosen in the menu stays active, and Escape pauses the game.
/// </summary>
public class GameVars : MonoBehaviour
{
	public static GameVars Single;
	public enum State
	{
		None,
		openSettings,
		openNoInternet
	}
	public State currentState;
	public bool IsPause;
	public List<GameObject> cars;

	void Awake()
	{
		Single=this;
		int changePod=PlayerPrefs.GetInt("changePod");
		for(int i=0;i<cars.Count;i++)
		{
			cars[i].SetActive(i==changePod);
		}
		Navigation.State=Navigation.WindowState.Game;
	}
}
