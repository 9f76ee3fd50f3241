/*
 * Every three seconds, while the player is not under sea, moves this object back near the player.
 * This happens when it is over 1300 units away and a Lava-tagged object exists more than 600 units
 * from the player. The object is then placed ahead of the player, dropped onto the city terrain,
 * pushed downward and given new clothing colors.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class AlwaysInFront : MonoBehaviour {

	float myTimer;
	int[] randomVal;
	Vector3[] randomDirection;
	List<string> tags = new List<string>();
	void Start () {
		myTimer = Time.time + 3f;

		tags.Add("Hair"); 
		tags.Add("UpperWear"); 
		tags.Add("BelowWear"); 
		tags.Add("Shoes"); 
		tags.Add("Eyelashes"); 
		tags.Add("EyeBrow"); 
		tags.Add("Hat");
		tags.Add("Items");
	}
	
	void Update () {
		if (Time.time >= myTimer) 
		{
			if(!DefItems.GS.IsCharUnderSea)
			{
				if(Vector3.Distance(this.gameObject.transform.position,DefItems.LstGO.PlayerCharacter.transform.position) > 1300f && GameObject.FindGameObjectWithTag("Lava") != null && Vector3.Distance(GameObject.FindGameObjectWithTag("Lava").transform.position,DefItems.LstGO.PlayerCharacter.transform.position) > 600f )
				{
					
					randomVal = new int[]{ Random.Range(-800,-1000),Random.Range(800,1000)};
					randomDirection = new Vector3[]{  DefItems.LstGO.PlayerCharacter.transform.forward,DefItems.LstGO.PlayerCharacter.transform.right  };
					// The int overload of Random.Range excludes its upper bound, so idx is 0, and
					// the object lands randomVal[1] (800 to 999) units along the player's forward.
					int idx = Random.Range(0,1);

					// Characters are revived before they are moved.
					if(DefItems.ExtMet.IsIn(gameObject.tag,new string[]{"Zombies","Human","Armies"}))
					{
						DefItems.CharacterSetter.GiveLife(gameObject);
					}

					gameObject.transform.position = DefItems.GS.GetMainCharacterPositionDefHeight + randomDirection[idx] * (idx == 0 ? randomVal[1] : randomVal[Random.Range(0,1)]);
					Ray ray = new Ray(gameObject.transform.position, Vector3.down);
					// Only hits on the object named CityTerrain within 1000 units below count;
					// with none, the height stays as placed.
					var rh = Physics.RaycastAll(ray,1000).ToList().Where(a => a.collider != null && a.collider.gameObject.name == "CityTerrain");
					if(rh != null && rh.Count() > 0)
						gameObject.transform.position = new Vector3(gameObject.transform.position.x,rh.FirstOrDefault().point.y,gameObject.transform.position.z);

					
					gameObject.GetComponent<Rigidbody>().AddForce(Vector3.up * -300);


					// FOR COLORING

					foreach(var itm in gameObject.GetComponentsInChildren<Renderer>())
					{
						if(tags.Contains(itm.tag))
						{
							itm.material.color = new Color(Random.value,Random.value,Random.value,1);
						}
					}
				
				}
			}

			myTimer = Time.time + 3f;
		}
	}
}
