using UnityEngine;

public class FollowHead : MonoBehaviour {
	/// <summary>
	/// Object whose Y rotation is synchronised to this one.
	/// </summary>
	public GameObject ObjSyncDirection;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame  
	void Update () {
		// Copies the raw quaternion y component, not an Euler angle, from the synced object onto
		// this one, then zeroes it on the source.
		float directionSync = ObjSyncDirection.transform.rotation.y;
		transform.rotation = new Quaternion (transform.rotation.x, directionSync, transform.rotation.z, transform.rotation.w);
		ObjSyncDirection.transform.rotation = new Quaternion (ObjSyncDirection.transform.rotation.x, 0, ObjSyncDirection.transform.rotation.z, ObjSyncDirection.transform.rotation.w);
		ObjSyncDirection.transform.parent.rotation = Quaternion.identity;
	}
}
