/*
 * Each frame a bullet looks for live characters to damage and destroys itself after any hit. A
 * forward ray of up to 1000 units hits the first character it meets if that character lies within
 * DistanceImpact. Every other live character within that radius, except one named HitExceptFor, is
 * also hit through HitCharacter.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class BulletCollider : MonoBehaviour {

	public string HitExceptFor;
	public int Damage, Speed;
	public float DistanceImpact;

	RaycastHit hit;
	void Start () {
	}
	
	List<GameObject> GetNearBy
	{
		get
		{
			// Targets must have an Animator; the object's name, not its tag, is compared with
			// HitExceptFor.
			return DefItems.LstGO.FindGOWithTagLsts(new string[]{"MainCharacter","Zombies","Human","Armies"}).Where(b => HitExceptFor != b.name && b.GetComponent<Animator>().GetInteger("CurrentLife") > 0 && Vector3.Distance(b.transform.position,transform.position) <= DistanceImpact).ToList();

		}
	}

	void HitCharacter(GameObject obj)
	{
		// Writes the hit into the target's Animator: CurrentLife 25 with Damage 10 drops to 15,
		// and HitByMain is true only when the shooter name is MainCharacter.
		obj.GetComponent<Animator>().SetInteger("CurrentHit",Damage);
		obj.GetComponent<Animator>().SetBool("HitByMain",HitExceptFor == "MainCharacter");
		obj.GetComponent<Animator>().SetInteger("CurrentLife",obj.GetComponent<Animator>().GetInteger("CurrentLife") - Damage);
		obj.GetComponent<Animator>().SetInteger("ActionStatus",(int)DefItems.cs.Attacking);
		// The push is along world forward, not along the bullet's direction.
		obj.GetComponent<Rigidbody> ().AddForce (Vector3.forward * Speed);

		if(obj.GetComponent<AIConfigure>())
		{
			obj.GetComponent<AIConfigure>().isHitByGun = true;
		}
	}
	void Update () {
		Ray ray = new Ray(transform.position, transform.forward);
		bool isShooted = false;
		if (Physics.Raycast(ray ,out hit,1000f) && hit.collider != null && DefItems.ExtMet.IsIn(hit.collider.gameObject.tag,new string[]{"MainCharacter","Zombies","Human","Armies"}) && hit.collider.gameObject.GetComponent<Animator>().GetInteger("CurrentLife") > 0 &&  Vector3.Distance(transform.position,hit.point) <= DistanceImpact)
		{
			HitCharacter(hit.collider.gameObject);
			isShooted = true;
		}

		// A character hit by the ray is left out here, so it takes the damage once.
		List<GameObject> gonearby = GetNearBy;
		if (isShooted)
			gonearby.Remove(hit.collider.gameObject);
		if (gonearby != null && gonearby.Count() > 0)
		{
			gonearby.ForEach(obj => 
			                 {
				HitCharacter(obj);
			});
			isShooted = true;
		}

		if (isShooted)
			Destroy(gameObject);
	}
}
