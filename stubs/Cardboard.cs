// Stand-in for the Cardboard VR SDK (a device): the VR mode switch and the head, whose pose the
// host sets.
using UnityEngine;

public class Cardboard : MonoBehaviour
{
    public static Cardboard SDK { get; private set; }
    public bool VRModeEnabled { get; set; }

    void Awake() { if (SDK == null) { SDK = this; } }

    /// <summary>Turns the head back to straight ahead.</summary>
    public void Recenter()
    {
        var head = GetComponentInChildren<CardboardHead>();
        if (head != null) { head.transform.localRotation = Quaternion.identity; }
    }
}

public class CardboardHead : MonoBehaviour { }
