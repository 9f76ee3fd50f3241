/*
 * Spins the object each frame about one local axis chosen by the integer field: 0 is forward, 1
 * up, 2 down and 3 left; any other value leaves it still.
 */
using UnityEngine;

public class TorqueTheObject : MonoBehaviour {

	public float torqueSpeed;
	public int Forwar0Up1Down2Left3;
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		switch(Forwar0Up1Down2Left3)
		{
			//Forward
			case 0:
				{
					// torqueSpeed is in degrees per second, so at 90 a quarter turn takes one
					// second.
					transform.Rotate (Vector3.forward * (Time.deltaTime*torqueSpeed));
				}
				break;
			//up
			case 1:
				{
                    transform.Rotate(Vector3.up * (Time.deltaTime * torqueSpeed));
                }
                break;
			//down
			case 2:
				{
                    transform.Rotate(Vector3.down * (Time.deltaTime * torqueSpeed));
                }
                break;
			//left
			case 3:
				{
                    transform.Rotate(Vector3.left * (Time.deltaTime * torqueSpeed));
                }
                break;
		}
		
	}
}
