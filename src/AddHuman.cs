/*
 * Spawns copies of the Human-tagged objects in a rectangle around this object's local position,
 * one per timeInterval. Once the count passes maxPeople, it gives every clothing-tagged renderer a
 * random opaque color a single time. Update drives the timer, and AddHumanNow takes the next
 * template in turn, wrapping at the end of the array.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AddHuman : MonoBehaviour {

	public string AC;
	public int maxPeople;
	public float minX, maxX;
	public float minZ, maxZ;
	

	public float timeInterval;
	private float myTimer;
	private int curIdx;

	private bool isWearsFinished;
	GameObject[] humans;
	private int curHumanIdx;
	List<string> tags = new List<string>();
	void Start () {
		isWearsFinished = false;
		humans = GameObject.FindGameObjectsWithTag("Human");

		tags.Add("Hair"); 
		tags.Add("UpperWear"); 
		tags.Add("BelowWear"); 
		tags.Add("Shoes"); 
		tags.Add("Eyelashes"); 
		tags.Add("EyeBrow"); 
		tags.Add("Hat");
		tags.Add("Items");
		curIdx = 0;
		curHumanIdx = 0;
		myTimer = Time.time;
	}
	
	void Update () {
		// With maxPeople 5, spawns occur at curIdx 0 to 5, giving six humans before the recoloring
		// below runs.
		if (Time.time >= myTimer && curIdx <= maxPeople) 
		{

			StartCoroutine(AddHumanNow());

			myTimer = Time.time + timeInterval;
		}

		if(curIdx > maxPeople && !isWearsFinished)
		{
			foreach(string tg in tags)
			{
				var itms = GameObject.FindGameObjectsWithTag(tg);
				foreach(var itm in itms)
				{
					itm.GetComponent<Renderer>().material.color = new Color(Random.value,Random.value,Random.value,1);
				}
			}
			isWearsFinished = true;
		}


	}

	Quaternion RotateNow(GameObject obj)
	{ 
		if(obj.GetComponent<Rigidbody>())
			return Quaternion.Euler(new Vector3(obj.transform.rotation.eulerAngles.x,Random.Range(0,360),obj.transform.rotation.eulerAngles.z));
		
		return Quaternion.identity;
	}


	IEnumerator AddHumanNow()
	{
		var animator = humans[curHumanIdx].GetComponent<Animator>();
		animator.runtimeAnimatorController = Resources.Load(AC) as RuntimeAnimatorController;
 
		animator.applyRootMotion = true;
		// X spans localPosition.x - minX to localPosition.x + maxX, and Z works the same way; the
		// height is the shared city terrain height.
		GameObject.Instantiate(humans[curHumanIdx],new Vector3(Random.Range(transform.localPosition.x - minX,transform.localPosition.x + maxX),DefItems.GS.cityTerrainHeight,Random.Range(transform.localPosition.z - minZ,transform.localPosition.z + maxZ)),RotateNow(humans[curHumanIdx]));

		curHumanIdx = curHumanIdx + 1;

		// Wraps the template index so the humans found at Start are reused in order.
		if(curHumanIdx >= humans.Length)
		{ 
			curHumanIdx = 0;
		}
		curIdx = curIdx + 1;

		yield return new WaitForSeconds(timeInterval);

	}
}
