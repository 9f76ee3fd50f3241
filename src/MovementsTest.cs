using UnityEngine;

public class MovementsTest : MonoBehaviour {
		string bName;
		// Use this for initialization
		void Start () {
				// The first frame's delta time, as text, labels this object's per-frame position
				// log.
				bName = Time.deltaTime.ToString();
		}
	
		// Update is called once per frame
		void Update () {
				Debug.Log ("Name=" + bName + ", x=" + this.transform.position.x + ", y=" + this.transform.position.y + ", z=" + this.transform.position.z);
		}
}
