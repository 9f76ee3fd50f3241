/*
 * Every 5 to 10 seconds plays a random clip from the legacy Animation and picks a random zombie;
 * while clip index 1 or 2 is active, the animal turns toward that zombie's facing.
 */
using UnityEngine;
public class AnimalRandomAnimator : MonoBehaviour {

	Animation anim ;
	float myTimer;
	int curIdx = 0;
	Transform targetTransform;
	void Start () {
		anim = gameObject.GetComponent<Animation>();
		myTimer = Time.time;
	}

	/// <summary>
	/// Walks the Animation's states in order; an index past the end returns the default clip but is
	/// still stored in curIdx.
	/// </summary>
	AnimationClip GetClipByIndex(int index)
	{
		int i = 0;
		foreach (AnimationState state in anim) 
		{
			if(i == index)
			{
				curIdx = index;
				return state.clip;
			}
				
			i++;
		}

		curIdx = index;
		return anim.clip;
	}

	
	void Update () {
		if (Time.time >= myTimer) 
		{
			var foundTargets = GameObject.FindGameObjectsWithTag ("Zombies");
			gameObject.GetComponent<Animation> ().clip = GetClipByIndex(UnityEngine.Random.Range (0, anim.GetClipCount()));
			gameObject.GetComponent<Animation> ().Play (PlayMode.StopAll);
			myTimer = Time.time + UnityEngine.Random.Range(5f,10f);

			// The int upper bound is exclusive, so any zombie can be picked. With no zombies the
			// previous target is kept.
			if (foundTargets.Length > 0)
				targetTransform = foundTargets [UnityEngine.Random.Range (0, foundTargets.Length)].transform;

			myTimer = Time.time + UnityEngine.Random.Range (5f, 10f);


		}

		if((curIdx == 1 || curIdx == 2) && targetTransform != null)
		{
			// Slerps to the target's rotation, not toward its position, so the animal gradually
			// matches the zombie's heading.
			transform.rotation = Quaternion.Slerp(transform.rotation, targetTransform.rotation, Time.deltaTime * 1f);
		}
	}
}
