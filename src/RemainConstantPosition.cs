/*
 * Every physics step, sets obj's anchored position and size back to the values in pst.
 */
using UnityEngine;

public class RemainConstantPosition : MonoBehaviour {
    public Rect pst;
    public GameObject obj;
    // Use this for initialization
    void Start () {
		
	}

    private void FixedUpdate()
    {
        RectTransform rectTransform = obj.GetComponent<RectTransform>();
        rectTransform.anchoredPosition = new Vector2(pst.x, pst.y);
        rectTransform.sizeDelta = new Vector2(pst.width, pst.height);
    }
}
