using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// This script handles the SceneManager as loader for the app GUI for the 
/// Start Menu and Pause Menu. 
/// </summary>
public class SceneAndURLLoader : MonoBehaviour {
    private PauseMenu m_PauseMenu;

	void Awake()
	{
		// This is null without a PauseMenu child, and SceneLoad would then throw.
		m_PauseMenu = GetComponentInChildren<PauseMenu>();
	}

	public void SceneLoad(string sceneName)
	{
		m_PauseMenu.MenuOff();
		SceneManager.LoadScene(sceneName);
	}
	
	public void LoadURL(string url)
	{
		Application.OpenURL(url);
	}
}
