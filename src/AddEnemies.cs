/*
 * Spawns clones of the scene's Zombies-tagged objects around this object on a timer, then gives
 * their clothing a random color once. Start collects the templates and the clothing tags. Update
 * launches AddEnemiesNow once per timeInterval until maxPeople + 1 have spawned, and the coroutine
 * cycles round-robin through the templates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AddEnemies : MonoBehaviour {

	public string AC;
	public int maxPeople;
	public float minX, maxX;
	public float minZ, maxZ;
	

	public float timeInterval;
	private float myTimer;
	private int curIdx;

	private bool isWearsFinished;
	GameObject[] enemies;
	private int curEnemiesIdx;
	List<string> tags = new List<string>();
	void Start () {
		isWearsFinished = false;
		enemies = GameObject.FindGameObjectsWithTag("Zombies");

		tags.Add("Hair"); 
		tags.Add("UpperWear"); 
		tags.Add("BelowWear"); 
		tags.Add("Shoes"); 
		tags.Add("Eyelashes"); 
		tags.Add("EyeBrow"); 
		tags.Add("Hat");
		tags.Add("Items");
		curIdx = 0;
		curEnemiesIdx = 0;
		myTimer = Time.time;
	}
	
	void Update () {
		// curIdx starts at 0, so with maxPeople 2, spawns happen at curIdx 0, 1 and 2, which is
		// three in all.
		if (Time.time >= myTimer && curIdx <= maxPeople) 
		{

			StartCoroutine(AddEnemiesNow());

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

	/// <summary>
	/// Templates with a Rigidbody get a random yaw and keep their pitch and roll; others spawn
	/// unrotated.
	/// </summary>
	Quaternion RotateNow(GameObject obj)
	{ 
		if(obj.GetComponent<Rigidbody>())
			return Quaternion.Euler(new Vector3(obj.transform.rotation.eulerAngles.x,Random.Range(0,360),obj.transform.rotation.eulerAngles.z));
		
		return Quaternion.identity;
	}


	IEnumerator AddEnemiesNow()
	{
		var animator = enemies[curEnemiesIdx].GetComponent<Animator>();
		// The controller is set on the template itself, so this clone and every later clone of it
		// carry that controller.
		animator.runtimeAnimatorController = Resources.Load(AC) as RuntimeAnimatorController;
 
		animator.applyRootMotion = true;
		GameObject.Instantiate(enemies[curEnemiesIdx],new Vector3(Random.Range(transform.localPosition.x - minX,transform.localPosition.x + maxX),DefItems.GS.cityTerrainHeight,Random.Range(transform.localPosition.z - minZ,transform.localPosition.z + maxZ)),RotateNow(enemies[curEnemiesIdx]));

		curEnemiesIdx = curEnemiesIdx + 1;

		if(curEnemiesIdx >= enemies.Length)
		{ 
			curEnemiesIdx = 0;
		}
		// The count rises before the yield, so Update sees it at once and the wait does not delay
		// spawning.
		curIdx = curIdx + 1;

		yield return new WaitForSeconds(timeInterval);

	}
}
