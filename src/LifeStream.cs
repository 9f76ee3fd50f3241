/*
 * While the player is within 20 units and below maximum health, this heals one life point every
 * half second. Any exception thrown by the lookups is silently ignored.
 */
using UnityEngine;

public class LifeStream : MonoBehaviour {
			private float curTimer;
			// Use this for initialization
			void Start () {
						curTimer = Time.time + 0.5f;
			}
			
			// Update is called once per frame
			void Update () {
						
						try{
									if (Vector3.Distance (DefItems.LstGO.PlayerCharacter.transform.position, transform.position) < 20 && DefItems.CharacterSetter.PlayerLife < DefItems.PlayerProfile.MaxHealth && curTimer < Time.time) {
												DefItems.CharacterSetter.PlayerLife++;
												curTimer = Time.time + 0.5f;
									}
						}catch(System.Exception){
						}
			}
}
