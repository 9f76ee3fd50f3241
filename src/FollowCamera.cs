using UnityEngine;

public class FollowCamera : MonoBehaviour {
	public GameObject target;
	public bool orbitry;
	private Vector3 positionOffset = Vector3.zero;

	// Use this for initialization
	void Start () {
		// Offset from the target is captured here and after each orbit step, and Update restores it
		// every frame, so the target must be assigned before Start runs.
		this.positionOffset = transform.position - target.transform.position;	
	}
	
	// Update is called once per frame
	void Update () {
		if (target != null)
		{
			this.transform.LookAt (target.transform);
			if (orbitry) {
				transform.RotateAround (target.transform.position, Vector3.up, Time.deltaTime * 15.0f);
				positionOffset = transform.position - target.transform.position;
			}
			transform.position = target.transform.position + positionOffset;
		}
	}
}
