/*
 * Sets up and maintains the Cardboard camera rig. Start applies the stored VR setting, positions
 * the bound controls, adds an ad component and shows its banner. Each frame it picks keyboard or
 * touch input, removes touch controls on non-touch devices, toggles the back camera, and places
 * the rig and action label for VR or flat view. Each late update copies the head camera's local
 * rotation onto every spine object.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.SceneManagement;


//https://github.com/googlevr/gvr-unity-sdk

[RequireComponent(typeof(Cardboard))]
public class VRModeEnabled : MonoBehaviour {
	Cardboard cb;
	CardboardHead headCamera;
    GameObject CurrentAction;
    public GameObject[] Spines;
    public GameObject BackCamera;
    public GameObject MainCamera;

	// Use this for initialization
	void Start () {
		cb= GetComponent<Cardboard> ();
        CurrentAction = DefItems.LstGO.CurrentAction;
		headCamera= cb.GetComponentInChildren<CardboardHead> ();
		cb.VRModeEnabled = DefItems.GS.IsVRModeEnabled;
		// Dividing Screen.width by 4 in VR mode puts the controls at the centre of the left half
		// of the split screen; dividing by 2 centres them on the full screen.
		DefItems.LstGO.ControlsToBind.transform.position = new Vector3(Screen.width/(cb.VRModeEnabled ? 4 : 2),DefItems.LstGO.ControlsToBind.transform.position.y);
		// ShowAds is added at run time, and AdsDisplayer looks it up on MainCamera.
		MainCamera.AddComponent<ShowAds>();
		AdsDisplayer.ShowBanner ();
	}

	public ShowAds AdsDisplayer{
		get{
		return MainCamera.GetComponent<ShowAds> ();
		}
	}


	// Update is called once per frame
	void Update () {
		if(DefItems.GS.MenuShown && DefItems.ExtMet.IsIn(DefItems.GS.GetCurrentScene, new string[] {"CLUBDREDD","MARSDISCO"}))
		{
            DefItems.LstGO.MusicMenu.transform.position = new Vector3(Screen.width / (cb.VRModeEnabled ? 4 : 2), DefItems.LstGO.MusicMenu.transform.position.y);
        }
		if (!DefItems.GS.IsTouchScreen) {
			CrossPlatformInputManager.SwitchActiveInputMethod (CrossPlatformInputManager.ActiveInputMethod.Keyboard);
		} else {
			CrossPlatformInputManager.SwitchActiveInputMethod (CrossPlatformInputManager.ActiveInputMethod.Touch);
		}
		foreach(GameObject touchControlGO in GameObject.FindGameObjectsWithTag("TouchControls"))
		{
			if (!DefItems.GS.IsTouchScreen) {
                Destroy(touchControlGO);
			}
		}
		BackCamera.SetActive (!DefItems.GS.IsVRModeEnabled);
        transform.localPosition = new Vector3(transform.localPosition.x, cb.VRModeEnabled?20.86f:23f,1.8f);
        CurrentAction.transform.localPosition = new Vector3(CurrentAction.transform.localPosition.x, cb.VRModeEnabled ? 20f : 13f, CurrentAction.transform.localPosition.z);
    }

	void LateUpdate () {
        // Zeroing this object's local rotation after every Update keeps the rig from turning,
        // while the spine objects take on the head's local angles instead.
        transform.localEulerAngles = Vector3.zero;
        Spines.ToList().ForEach(itm => {
            itm.transform.localEulerAngles = headCamera.transform.localEulerAngles;
        });
	}
}
