/*
 * Every two seconds, after a three-second start, chooses ambient audio by the first tag in
 * tagNearBy that has an object within 600 units of the player. It stores that tag in
 * DefItems.GS.currentNearBy and plays the matching clip on the shared scene audio source, stopping
 * it when nothing is near.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
[RequireComponent(typeof(AudioSource))]
public class BackgroundSounds : MonoBehaviour {

	public List<AudioClip> audios;
	public List<string> tagNearBy;
	int? curIdx;

	float myTimer;
	float radius = 600f;
	void Start () {
		curIdx = 0;
		myTimer = Time.time + 3;
	}
	
	void Update () {
		if(Time.time >= myTimer)
		{
			if(DefItems.LstGO.PlayerCharacter != null && tagNearBy != null)
			{
				int? idx = null;
				bool exists = false;
		
				foreach(var tg in tagNearBy)
				{
					if(!idx.HasValue)
						idx = 0;
					var findgo = GameObject.FindGameObjectsWithTag(tg);
					if(findgo != null && findgo.Any(itm => Vector3.Distance(itm.transform.position,DefItems.LstGO.PlayerCharacter.transform.position) < radius))
					{
						exists = true;
						DefItems.GS.currentNearBy = tg;
						break;
					}

					if(!exists)
						idx = idx + 1; 
				}
				if(!exists)
				{	DefItems.GS.currentNearBy = string.Empty;
					idx = null; 
				}

				if(!idx.HasValue) {
					if (DefItems.GS.SceneAudioSource.isPlaying){
						DefItems.GS.SceneAudioSource.Stop(); 
					}
				}else{
					// The clip restarts only when the chosen tag index changes or playback has
					// ended.
					if(idx.GetValueOrDefault() != curIdx.GetValueOrDefault() || idx.HasValue != curIdx.HasValue || !DefItems.GS.SceneAudioSource.isPlaying) {
						if(exists)
						{
							if (DefItems.GS.SceneAudioSource.isPlaying){
							DefItems.GS.SceneAudioSource.Stop(); 
						}
							// The tag's position selects the clip, and Beach adds one when the
							// player is at or below y 70: with tagNearBy Forest, Beach and a low
							// player near a beach, idx 1 plays audios[2].
							DefItems.GS.SceneAudioSource.clip = audios[(idx.HasValue ? ((DefItems.GS.currentNearBy == "Beach" && DefItems.LstGO.PlayerCharacter.transform.position.y <= 70f)?1:0) + idx.Value:0)];
							DefItems.GS.SceneAudioSource.volume = 1f;
							DefItems.GS.SceneAudioSource.Play();
						}
					}
				}
			
				
				curIdx = idx;
			}
			
			myTimer = Time.time + 2f;
		}
	}
}
