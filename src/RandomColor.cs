using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DefItems;

/// <summary>
/// This class gives the renderer or text of its object a new random
/// color every second.
/// </summary>
public class RandomColor : MonoBehaviour {
    private float myTimer;
    // Use this for initialization
    void Start () {}
    // Update is called once per frame
    void Update () { 
        // myTimer sets the once-per-second pace. The wait inside the coroutine delays nothing
        // here.
        if (Time.time >= myTimer){ StartCoroutine(ChangeColor()); myTimer = Time.time + 1f; }
	}
    
    IEnumerator ChangeColor()
    {
        // Using .material gives this renderer its own copy of the material.
        if (GetComponent<Renderer>()) { GetComponent<Renderer>().material.color = new Color(Random.value, Random.value, Random.value, 1); }
        if (GetComponent<Text>()) { GetComponent<Text>().color = new Color(Random.value, Random.value, Random.value, 1); }
        yield return new WaitForSeconds(1f);
    }
}
