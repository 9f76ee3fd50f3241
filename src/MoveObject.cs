/*
 * Moves the object back and forth along one local axis by incrementalVal each frame, turning at
 * MinVal and MaxVal. The axis is x for 0, y for 1 and z for 2. Each frame it can also spin around
 * forward and recolour an attached particle system at random.
 */
using UnityEngine;

public class MoveObject : MonoBehaviour {
		public float MinVal;
		public float MaxVal;
		public float incrementalVal;
		public int MovementX0Y1Z2;
		public bool isReverse;
	public bool isRotate;

		// Use this for initialization
		void Start () {
		}
	
		// Update is called once per frame
		void Update () {
				float inc = (isReverse ? -1 : 1) * incrementalVal;
						transform.localPosition = new Vector3 ((MovementX0Y1Z2 == 0 ? inc : 0) + transform.localPosition.x, (MovementX0Y1Z2 == 1 ? inc : 0) + transform.localPosition.y, (MovementX0Y1Z2 == 2 ? inc : 0) + transform.localPosition.z);
						
			
			if(GetComponent<ParticleSystem>() != null)
				GetComponent<ParticleSystem>().startColor = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, 1.0f);

			
			// Bounds are checked after the move, so the object overshoots by up to one step before
			// turning. Example: with MaxVal 5 and step 2, from 4 it reaches 6, reverses, then
			// returns to 4.
			if (isReverse && (MovementX0Y1Z2 == 0 ? transform.localPosition.x : MovementX0Y1Z2 == 1 ? transform.localPosition.y : transform.localPosition.z) < MinVal)
				isReverse = false;
			if (!isReverse && (MovementX0Y1Z2 == 0 ? transform.localPosition.x : MovementX0Y1Z2 == 1 ? transform.localPosition.y : transform.localPosition.z) > MaxVal)
				isReverse = true;
			if(isRotate)
				gameObject.transform.Rotate(Vector3.forward);
		}
}
