using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// This script instantiates the menu GUI of the app once when the scene awakes.
/// </summary>
public class MenuSceneLoader : MonoBehaviour {
    public GameObject menuUI;
    private GameObject m_Go;

    void Awake()
    {
        // Awake runs once per component, so each loader makes one copy of the menu.
        if (m_Go == null) { m_Go = Instantiate(menuUI); }
    }
}
