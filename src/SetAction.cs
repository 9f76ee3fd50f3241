/*
 * Each frame, while the player's Animator reports an action other than idling, fills a text label
 * with an activity word for the current scene; otherwise the label stays empty.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.SceneManagement;

public class SetAction : MonoBehaviour {

	public GameObject obj;
	private TextMesh  CurrentAction;

	void Start()
	{
	  CurrentAction= obj.GetComponent<TextMesh>();
	}

	void Update ()
	{
		
	  // The label is cleared first, so idle players and unlisted scenes show nothing.
	  CurrentAction.text = String.Empty;
		if (DefItems.LstGO.PlayerCharacter.GetComponent<Animator> ().GetInteger ("Action") != (int)DefItems.cs.Idling) {
			switch (DefItems.GS.GetCurrentScene) {
				case "MARSDISCO":
					{
						CurrentAction.text = "Dancing";
					}
					break;	
				case "CLUBDREDD":
					{
						CurrentAction.text = "Cheering";
					}
					break;	
			}
		}
	  
	}
}
