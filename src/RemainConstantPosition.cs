using UnityEngine;

public class RemainConstantPosition : MonoBehaviour {
    public Rect pst;
    public GameObject obj;
    // Use this for initialization
    void Start () {
		
	}

    private void FixedUpdate()
    {
        obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(pst.x, pst.y);
        obj.GetComponent<RectTransform>().sizeDelta = new Vector2(pst.width, pst.height);
    }
}
