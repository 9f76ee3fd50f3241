using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// This script restarts the Unity Engine Scene when clicked. 
/// </summary>
public class LevelReset : MonoBehaviour, IPointerClickHandler
{
	public void OnPointerClick(PointerEventData data)
    {
        // Index 0 is the first loaded scene. With one scene loaded, this reloads the current
        // scene.
        SceneManager.LoadScene(SceneManager.GetSceneAt(0).path);
    }

	// Update is called once per frame
	void Update () {}
}
