/*
 * Plays random clips from the FemaleVoice resources on obj while the player character is within
 * radius, and pauses playback once it moves away.
 */
using UnityEngine;

public class PlayDiscoSpeeches : MonoBehaviour {
    public GameObject obj;
    public float radius, lastTrack;
	
	void Start () {
	
	}
	
	void Update () {
	    if (DefItems.LstGO.PlayerCharacter != null)
        {
            AudioSource audSrc = obj.GetComponent<AudioSource>();
            if (Vector3.Distance(obj.transform.position, DefItems.LstGO.PlayerCharacter.transform.position) < radius)
            {
                if (!audSrc.isPlaying) { audSrc.clip = (AudioClip)Resources.Load("FemaleVoice/" + ((int)Random.Range(1, lastTrack)).ToString()); audSrc.Play(); }
            }
            else { audSrc.Pause(); }
        }
	}
}
