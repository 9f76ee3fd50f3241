using UnityEngine;

public class RemainConstantPosition : MonoBehaviour {
    public Rect pst;
    public GameObject obj;
    // Use this for initialization
    void Start () {
		
	}

    private void FixedUpdate()
    {
        obj.GetComponent<RectTransform>().rect.Set(pst.x, pst.y,
            pst.width, pst.height);
    }
}
