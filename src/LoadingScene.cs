/*
 * Loads the scene named by the static sceneName once this starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{
	public static string sceneName;

	void Start()
	{
		SceneManager.LoadSceneAsync(sceneName);
	}
}
