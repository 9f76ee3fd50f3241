/*
 * Holds per-character AI settings (melee damage, life, sounds and gun values) that other scripts
 * read; BulletCollider sets isHitByGun, and Start seeds the Animator.
 */
using UnityEngine;

public class AIConfigure : MonoBehaviour {

	public string[] AttacksCollide;
	public int AttackDamage;
	public int Life;
	public AudioClip[] SoundHit, SoundDead, SoundWalk, SoundAttack;
	public string[] EnemiesTag;
	public bool isHitByGun;
	public int Speed;

	//Shoot Weapon
	public float RoundInterval;
	public float BulletInterval;
	public int BulletDamage;
	public float DistanceImpact;
	public GameObject ShootWeapon, Bullet;
	public float Size;
	public float TrailTime;
	public Color  BulletColor;
	public GameObject NearestEnemy;
	void Start () { 
		// Other scripts subtract hits from the Animator's CurrentLife, so it begins at Life.
		this.gameObject.GetComponent<Animator>().SetInteger("CurrentLife",this.Life);
	}
	
	void Update () {
	}
}
