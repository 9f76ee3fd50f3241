/*
 * Steers a swimming body. Every 5 to 10 seconds it picks a random object tagged Zombies as its
 * target and, with hasAnimator set, plays a random clip. Every frame it turns toward the target's
 * rotation, and each physics step pushes its Rigidbody forward, or backward when IsForwardReverse
 * is set.
 */
using UnityEngine;

public class Swim : MonoBehaviour
{

    public bool hasAnimator;
    Animation anim;
    float myTimer;
    Transform targetTransform;
    public bool IsForwardReverse = false;
    // Use this for initialization
    void Start()
    {
        anim = gameObject.GetComponentInChildren<Animation>();
        myTimer = Time.time;
    }

    /// <summary>
    /// Returns the clip of the index-th state in enumeration order, or the default clip when the
    /// index runs past the end.
    /// </summary>
    AnimationClip GetClipByIndex(int index)
    {
        int i = 0;
        foreach (AnimationState state in anim)
        {
            if (i == index)
            {
                return state.clip;
            }
            i++;
        }
        return anim.clip;
    }

    // Update is called once per frame
    void Update()
    {
        if (transform != null)
        {
            if ((Time.time >= myTimer))
            {
                GameObject[] gameObjectList = GameObject.FindGameObjectsWithTag("Zombies");
                if (gameObjectList.Length > 0)
                {
                    targetTransform = gameObjectList[Random.Range(0, gameObjectList.Length)].transform;
                }
                if (hasAnimator)
                {
                    anim.clip = GetClipByIndex(Random.Range(0, anim.GetClipCount()));
                    anim.Play(PlayMode.StopAll);
                }
                myTimer = Time.time + Random.Range(5f, 10f);
            }
            if (targetTransform != null)
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, targetTransform.rotation, Time.deltaTime * 1f);
            }
        }
    }

    void FixedUpdate()
    {
        // A fresh random factor of 1000 to 2000 is drawn at every step, so the thrust varies from
        // step to step.
        gameObject.GetComponent<Rigidbody>().AddForce((IsForwardReverse ? -1 : 1) * (transform.forward * Time.deltaTime * Random.Range(1000f, 2000f)));
    }
}
