/*
 * Populates the scene at start by cloning each configured prefab several times. Every clone is
 * placed a random distance ahead of the object placed before it, starting from the player
 * character. The wear-tagged renderers then get random colours. Every three seconds FixedUpdate
 * puts sunken land characters back onto terrain near the player. It also switches fish and coral
 * renderers and colliders on or off when the nearby-area value changes to or from "Beach". While
 * at the beach it pulls high or distant sea life back near the player. The spawn chain's shared
 * state is prevObj, which every spawn coroutine reads and advances.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class InitializedCity : MonoBehaviour
{
			public GameObject[] Fishes;
			public int FishDupCount;
			public string FishTags;
			public int FishHeight;
			public GameObject[] Corals;
			public int CoralsDupCount;
			public string CoralTags;
			public GameObject[] Animals;
			public int AnimalDupCount;
			public string AnimalTags;
			public GameObject[] Human;
			public int HumanDupCount;
			public string HumanTags;
			public string HumansAction;
			public GameObject[] Zombies;
			public int ZombiesDupCount;
			public string ZombiesAction;
			public string ZombiesTags;
			public GameObject[] Armies;
			public int ArmiesDupCount;
			public string ArmiesAction;
			public string ArmiesTags;
			/// <summary>
			/// minP and maxP bound the random spawn and relocation distances, and
			/// DetectBelowThenRelocate also hands them to RangeIncDec as offsets around the player.
			/// </summary>
			public float minP;
			public float maxP;
			/// <summary>
			/// timeInterval is both the next FixedUpdate run time and the wait at the end of
			/// AddAINow.
			/// </summary>
			public float timeInterval;
			/// <summary>
			/// Objects returned for the land tags whose y drops below -30 count as fallen and are
			/// relocated.
			/// </summary>
			private int humanDepthDetection = -30;
			public string prevNearBy;
			private bool isWearsFinished;
			private List<string> tags = new List<string>();
			/// <summary>
			/// Last placed object; each new clone is offset from its position and forward
			/// direction, then becomes the new reference.
			/// </summary>
			private GameObject prevObj;

			// Use this for initialization
			void Start ()
			{
						tags.Add ("Hair");
						tags.Add ("UpperWear");
						tags.Add ("BelowWear");
						tags.Add ("Shoes");
						tags.Add ("Eyelashes");
						tags.Add ("EyeBrow");
						tags.Add ("Hat");
						tags.Add ("Items");
						isWearsFinished = false;
						prevObj = DefItems.LstGO.PlayerCharacter;

						// AddAINow spawns all its copies before its first yield, so these calls
						// place every clone during Start, in this order: humans, zombies, animals,
						// fishes, corals, armies. This order is also the order of the prevObj
						// chain.
						Human.ToList ().ForEach (a => {
									StartCoroutine (AddAINow (a, HumansAction, DefItems.GS.cityTerrainHeight, HumanDupCount, HumanTags));
						});

						Zombies.ToList ().ForEach (a => {
									StartCoroutine (AddAINow (a, ZombiesAction, DefItems.GS.cityTerrainHeight, ZombiesDupCount, ZombiesTags));
						});

						Animals.ToList ().ForEach (a => {
									// Animals, fishes, corals and armies pass a null controller
									// name, so no Animator is touched for them.
									StartCoroutine (AddAINow (a, null, a.transform.position.y, AnimalDupCount, AnimalTags));
						});

						Fishes.ToList ().ForEach (a => {
									StartCoroutine (AddAINow (a, null, a.transform.position.y, FishDupCount, FishTags));
						});

						Corals.ToList ().ForEach (a => {
									StartCoroutine (AddAINow (a, null, a.transform.position.y, CoralsDupCount, CoralTags));
						});

						Armies.ToList ().ForEach (a => {
									StartCoroutine (AddAINow (a, null, a.transform.position.y, ArmiesDupCount, ArmiesTags));
						});

						if (!isWearsFinished) {
									// Every object carrying one of these tags is expected to have
									// a Renderer; each gets its own random opaque colour.
									tags.ForEach (t => {
												GameObject.FindGameObjectsWithTag (t).ToList ().ForEach (o => {
															var m = o.GetComponent<Renderer> ();
															m.material.color = new Color (UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, 1.0f);
												});
									});
									isWearsFinished = true;
						}
			}


			void FixedUpdate ()
			{
						// timeInterval is the next run time. The end of this block pushes it 3 s
						// ahead, so this block runs at most once every 3 seconds.
						if (Time.time >= timeInterval) {
									// The lookup covers objects returned for the army, human,
									// zombie and animal tags, and only those below the depth limit
									// are moved.
									DefItems.LstGO.FindGOWithTagLsts (new[] { ArmiesTags, HumanTags, ZombiesTags, AnimalTags }).Where (a => a.transform.position.y < humanDepthDetection).ToList ().ForEach (a => DetectBelowThenRelocate (a, humanDepthDetection));

									// Visibility is only reapplied when the nearby value changes.
									// Each renderer and collider, on the object itself and the
									// first one found in its children, is enabled exactly when the
									// value is "Beach".
									if (DefItems.GS.currentNearBy != prevNearBy) {
												prevNearBy = DefItems.GS.currentNearBy;
												DefItems.LstGO.FindGOWithTagLsts (new[] { FishTags, CoralTags }).ToList ().ForEach (c => {
															if (c.GetComponent<Renderer> () != null)
																		c.GetComponent<Renderer> ().enabled = DefItems.GS.currentNearBy == "Beach";
															if (c.GetComponentInChildren<Renderer> () != null)
																		c.GetComponentInChildren<Renderer> ().enabled = DefItems.GS.currentNearBy == "Beach";
															if (c.GetComponent<Collider> () != null)
																		c.GetComponent<Collider> ().enabled = DefItems.GS.currentNearBy == "Beach";
															if (c.GetComponentInChildren<Collider> () != null)
																		c.GetComponentInChildren<Collider> ().enabled = DefItems.GS.currentNearBy == "Beach";
												});
									}

									if (DefItems.GS.currentNearBy == "Beach") {
												DefItems.LstGO.FindGOWithTagLsts (new[] { FishTags, CoralTags }).ToList ().ForEach (c => {
															// Sea life above y 80 is re-seated at a height
															// RangeIncDec derives from FishHeight with -20 and
															// 20.
															if (c.transform.position.y > 80) {
																		c.transform.position = new Vector3 (c.transform.position.x, DefItems.ExtMet.RangeIncDec (FishHeight, -20, 20), c.transform.position.z);
															}
															// Distance relocation only runs while the player is
															// at or below y 60. Objects not tagged with the
															// literal "Fishes" keep terrain height, and fishes
															// get a height near the player.
															if (DefItems.LstGO.PlayerCharacter.transform.position.y <= 60)
																		DetectDistanceThenRelocate (c, c.tag != "Fishes");
												});
									}

									timeInterval = Time.time + 3f;
						}
			}

			/// <summary>
			/// Rigidbody objects keep their x and z tilt but get a random yaw. Everything else
			/// spawns unrotated.
			/// </summary>
			Quaternion RotateNow (GameObject obj)
			{
						if (obj.GetComponent<Rigidbody> ()) {
									return Quaternion.Euler (new Vector3 (obj.transform.rotation.eulerAngles.x, UnityEngine.Random.Range (0, 360), obj.transform.rotation.eulerAngles.z));
						}
						return Quaternion.identity;
			}

			/// <summary>
			/// obj is the template being cloned. Its Animator, required whenever AC is not null,
			/// gets the controller loaded from Resources before cloning, so clones inherit it. dup
			/// of zero or less spawns nothing.
			/// </summary>
			IEnumerator AddAINow (GameObject obj, string AC, float maxStepping, int dup, string objTag)
			{			
			
						int rep = 0;
						while (rep < dup) {
									rep++;

									//add animator component
									if (AC != null) {
												var anim = obj.GetComponent<Animator> ();
												anim.runtimeAnimatorController = (Resources.Load (AC) as RuntimeAnimatorController);
												anim.applyRootMotion = true;
									}
									// Example: with minP 5 and maxP 15, each clone lands 5 to 15
									// units ahead of the previous one along that one's facing.
									// Random yaw from RotateNow makes the chain wander.
									var instant = Instantiate (obj, prevObj.transform.position + prevObj.transform.forward * UnityEngine.Random.Range (minP, maxP), RotateNow (obj));
									prevObj = instant;
									//add tag
									instant.tag = objTag;

									//try to detect position failed the ant walk instantly
									if (DefItems.ExtMet.IsIn (instant.tag, new[] { ZombiesTags, HumanTags, ArmiesTags })) {
												// Humans, zombies and armies are dropped onto the
												// first CityTerrain hit in the list within 1000
												// units below. With no hit they stay at spawn
												// height.
												Ray ray = new Ray (instant.transform.position, -Vector3.up);
												var hit = Physics.RaycastAll (ray, 1000f).ToList ().Where (a => a.collider != null && a.collider.gameObject.name == "CityTerrain");
												if (hit != null && hit.Count () > 0) {
															instant.transform.position = new Vector3 (instant.transform.position.x, hit.FirstOrDefault ().point.y, instant.transform.position.z);
												}
									}
						}
			
						// The wait comes after all spawning, so it does not space the copies
						// apart.
						yield return new WaitForSeconds (timeInterval);
			}

			/// <summary>
			/// Only objects farther than maxP from the player move. They go to the default-height
			/// player position plus a random minP..maxP distance along the player's forward.
			/// isSameHeight snaps them to terrain, otherwise the height comes from the player's y.
			/// Without a terrain hit they keep the moved position.
			/// </summary>
			void DetectDistanceThenRelocate (GameObject obj, bool isSameHeight)
			{
						if (Vector3.Distance (obj.transform.position, DefItems.LstGO.PlayerCharacter.transform.position) > maxP) {
									obj.transform.position = DefItems.GS.GetMainCharacterPositionDefHeight + DefItems.LstGO.PlayerCharacter.transform.forward * UnityEngine.Random.Range (minP, maxP);
									Ray ray = new Ray (obj.transform.position, -Vector3.up);
									var hit = Physics.RaycastAll (ray, 1000f).ToList ().Where (a => a.collider != null && a.collider.gameObject.name == "CityTerrain");
									if (hit != null && hit.Count () > 0) {
												if (isSameHeight) {
															obj.transform.position = new Vector3 (obj.transform.position.x, hit.FirstOrDefault ().point.y, obj.transform.position.z);
												} else {
															obj.transform.position = new Vector3 (obj.transform.position.x, DefItems.ExtMet.RangeIncDec (DefItems.LstGO.PlayerCharacter.transform.position.y, 20f, FishHeight), obj.transform.position.z);
												}
									}
						}
			}

			void DetectBelowThenRelocate (GameObject obj, float depthDistance)
			{
						if (obj.transform.position.y < depthDistance) {
									// The ray starts 1000 above cityTerrainHeight and is 1000
									// long, so it reaches exactly down to cityTerrainHeight.
									// Example: with height 0 it spans y 1000 to 0. With no hit the
									// object stays up at that start height.
									obj.transform.position = new Vector3 (DefItems.ExtMet.RangeIncDec (DefItems.LstGO.PlayerCharacter.transform.position.x, -minP, maxP), DefItems.GS.cityTerrainHeight + 1000, DefItems.ExtMet.RangeIncDec (DefItems.LstGO.PlayerCharacter.transform.position.z, -minP, maxP));
									Ray ray = new Ray (obj.transform.position, -Vector3.up);
									var hit = Physics.RaycastAll (ray, 1000f).ToList ().Where (a => a.collider != null && a.collider.gameObject.name == "CityTerrain");
									if (hit != null && hit.Count () > 0) {
												if (obj.tag == AnimalTags) {
															// Animals sit one lossy scale height above the hit
															// and are nudged down, which needs a Rigidbody.
															// Others sit on the hit point.
															obj.transform.position = new Vector3 (obj.transform.position.x, hit.FirstOrDefault ().point.y + obj.transform.lossyScale.y, obj.transform.position.z);
															obj.GetComponent<Rigidbody> ().AddForce (-Vector3.up);
												} else
															obj.transform.position = new Vector3 (obj.transform.position.x, hit.FirstOrDefault ().point.y, obj.transform.position.z);
									}
						}
			}
}
