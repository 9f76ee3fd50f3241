/*
 * Plays a texture animation by loading numbered frames from Resources onto this object's material,
 * cycling with a pause between loops.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GifPlayer : MonoBehaviour
{
    public string fileName;
    public int startFrame;
    public int endFrame;
    List<string> frameNames;
    float myTimer = 0f;

    void Start()
    {
        frameNames = new List<string>();
        // Names run from startFrame to endFrame inclusive: fileName "fire" with 3 to 5 gives
        // fire3, fire4 and fire5; startFrame is then reused as the playback index.
        while (startFrame < endFrame+1)
        {
            frameNames.Add(fileName + startFrame.ToString());
            startFrame++;
        }

        startFrame = 0;
        myTimer = Time.time;
    }
    void Update()
    {
        // Frames change every 0.1 seconds; after the last one, a 5-second wait passes before the
        // index returns to 0.
        if (Time.time - myTimer > (startFrame < frameNames.Count ? .1 : 5))
        {
            if (startFrame < frameNames.Count)
            {
                 GetComponent<Renderer>().material.mainTexture = Resources.Load(frameNames[startFrame]) as Texture;
                startFrame++;
            }
            else
                startFrame = 0;

            myTimer = Time.time;
        }
    }
}
