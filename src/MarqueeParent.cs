using UnityEngine;

public class MarqueeParent : MonoBehaviour {
		public float minPoint;
		public float maxPoint;
		public float increments;

		// Use this for initialization
		void Start () {
				// The start z is set through the Rigidbody, so the object needs one.
				gameObject.GetComponent<Rigidbody>().MovePosition(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, minPoint) );
		}
	
		// Update is called once per frame
		void LateUpdate () {
			// Keeps x and y and steps z by increments; past maxPoint, z goes back to minPoint.
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z > maxPoint ? minPoint : transform.localPosition.z + increments);
		}
}
