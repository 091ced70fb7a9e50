using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shown between scenes: loads the scene that the caller named.
/// </summary>
public class LoadingScene : MonoBehaviour
{
	public static string sceneName;

	void Start()
	{
		SceneManager.LoadSceneAsync(sceneName);
	}
}
