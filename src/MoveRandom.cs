/*
 * Turns the object toward the rotation of a randomly chosen "Zombies"-tagged object, re-chosen
 * every 5 to 10 seconds. Unless isRotateOnly, it pushes the Rigidbody forward and slightly down
 * every physics step.
 */
using UnityEngine;

public class MoveRandom : MonoBehaviour {
	private float myTimer;
	public bool isRotateOnly;
	private Transform targetTransform;
	
	// Use this for initialization
	void Start () {
		myTimer = Time.time;
		// Forced off at start, so any value set beforehand is replaced.
		isRotateOnly = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (transform!=null)
		{
						if (Time.time >= myTimer) {
								GameObject[] objs = GameObject.FindGameObjectsWithTag ("Zombies");
								if (objs.Length > 0)
										targetTransform = objs [UnityEngine.Random.Range (0, objs.Length)].transform;
								myTimer = Time.time + UnityEngine.Random.Range (5f, 10f);
						}
				
						// A slerp factor of deltaTime eases toward the target's orientation, not
						// toward its position.
						if (targetTransform != null)
								transform.rotation = Quaternion.Slerp (transform.rotation, targetTransform.rotation, Time.deltaTime * 1.0f);
		}
	}
	
	void FixedUpdate ()
	{
		if (!isRotateOnly) {
			gameObject.GetComponent<Rigidbody>().AddForce(transform.forward*Time.deltaTime * UnityEngine.Random.Range(1000f,2000f));
			gameObject.GetComponent<Rigidbody>().AddForce(-Vector3.up);
						
		}
	}
}
