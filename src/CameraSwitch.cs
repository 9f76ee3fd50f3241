/*
 * Cycles through a set of camera objects, activating only the selected one and showing its name in
 * a text label.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script manages the in-game camera sequence on screen.
/// </summary>
public class CameraSwitch : MonoBehaviour
{
    public GameObject[] objects;
    public Text text;
    
    private int m_CurrentActiveObject;

    private void OnEnable()
    {
        text.text = objects[m_CurrentActiveObject].name;
    }

    public void NextCamera()
    {
        // The index wraps, so with three objects and index 2 the next index is 0.
        int nextactiveobject = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].SetActive(i == nextactiveobject);
        }

        m_CurrentActiveObject = nextactiveobject;
        text.text = objects[m_CurrentActiveObject].name;
    }
}
