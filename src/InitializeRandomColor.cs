/*
 * Gives every object carrying one of the listed tags a random opaque colour, once, on the first
 * frame after Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class InitializeRandomColor : MonoBehaviour
{
    List<string> tags = new List<string>();
    bool isWearsFinished = false;
    void Start()
    {
        tags.Add("Hair");
        tags.Add("UpperWear");
        tags.Add("BelowWear");
        tags.Add("Shoes");
        tags.Add("Eyelashes");
        tags.Add("EyeBrow");
        tags.Add("Hat");
        tags.Add("Items");
        tags.Add("Floor");
        tags.Add("HumanClothes");
        tags.Add("RobotClothes");
    }

    void Update()
    {
        if (!isWearsFinished)
        {
            foreach (string tag in tags)
            {
                GameObject[] gos = GameObject.FindGameObjectsWithTag(tag);
                foreach (GameObject go in gos)
                {
                    // Renderer.material gives each renderer its own copy, so objects sharing a
                    // material still end up with different colours.
                    go.GetComponent<Renderer>().material.color = new Color(Random.value, Random.value, Random.value, 1.0f);
                }
            }
            // Set after the loops so the colouring runs only once.
            isWearsFinished = true;
        }
    }
}
