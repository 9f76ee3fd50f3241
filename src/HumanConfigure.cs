/*
 * Sets up the player. On start it loads the profile, applies saved health, clothes and weapons
 * through CharacterSetter, and wires the wear and weapon dropdowns to the same setters. Each frame
 * it aims the weapons at CurrentTarget and finds an enemy within 40 units; when Fire1 is pressed
 * with life left, it turns to that enemy and starts a random melee attack through the animator.
 */
using UnityEngine;
using DefItems;
using System;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HumanConfigure : MonoBehaviour
{
    public int AttackDamage;
    public bool noScriptGravity;
    public GameObject[] characters;
    public GameObject[] LeftShoulder;
    public GameObject[] RightShoulder;
    public float[] characterSpeeds; //Speed of walking
    public float[] jumpPowers;
    AudioSource curAudio;
    public AudioClip[] AttackSounds;
    public AudioClip[] HitSounds;
    public AudioClip[] DeadSounds;

    void Start()
    {        
        // Runs before the PlayerProfile reads below.
        CharacterSetter.LoadProfile();
        curAudio = gameObject.AddComponent<AudioSource>();
        curAudio = gameObject.AddComponent<AudioSource>();
        curAudio = gameObject.AddComponent<AudioSource>();
        // These settings go to the source curAudio refers to: fully 3D, audible from 10 up to 100
        // units, and not playing on awake.
        curAudio.spatialBlend = 1;
        curAudio.volume = 1;
        curAudio.minDistance = 10;
        curAudio.maxDistance = 100;
        curAudio.playOnAwake = false;

        // Fixed height that GS.GetMainCharacterPositionDefHeight uses as y.
        GS.cityTerrainHeight = 200;

        CharacterSetter.PlayerLife = PlayerProfile.Health;
        CharacterSetter.AddEnemiesKilled(0);
        CharacterSetter.AddFriendliesKilled(0);
        CharacterSetter.AddPoints(0);
        CharacterSetter.ChangeClothes(PlayerProfile.CharacterType);
        CharacterSetter.SelLeftWeapon(PlayerProfile.WeaponLeft);
        CharacterSetter.SelRightWeapon(PlayerProfile.WeaponRight);
        // Dropdowns pass the chosen index, the same int that the start calls above take from the
        // profile.
        LstGO.drpWear.GetComponent<Dropdown>().onValueChanged.AddListener(CharacterSetter.ChangeClothes);
        LstGO.drpLeftWeapon.GetComponent<Dropdown>().onValueChanged.AddListener(CharacterSetter.SelLeftWeapon);
        LstGO.drpRightWeapon.GetComponent<Dropdown>().onValueChanged.AddListener(CharacterSetter.SelRightWeapon);
    }

    void Update()
    {
        if (LstGO.WeaponLeft != null)
        { LstGO.WeaponLeft.transform.LookAt(LstGO.CurrentTarget.transform); }

        if (LstGO.WeaponRight != null)
        { LstGO.WeaponRight.transform.LookAt(LstGO.CurrentTarget.transform); }

        CharacterSetter.CurrentNearEnemy = CharacterSetter.GetPlayerNearestEnemy(40);
        GS.IsMainCharacterMelee = CharacterSetter.CurrentNearEnemy != null;

        if (GS.IsMainCharacterMelee && LstGO.PlayerCharacter.GetComponent<ThirdPersonUserControl>().Fire1Pressed && CharacterSetter.PlayerLife > 0)
        {
            LstGO.PlayerCharacter.transform.LookAt(CharacterSetter.CurrentNearEnemy.transform.position);
            CharacterSetter.CurrentMeleeDamage = MeleeDamage;
            LstGO.PlayerCharacter.GetComponent<Animator>().SetInteger("ActionStatus", (int)cs.Idling);
            // The melee level is a rounded random value from 1 to MaxMelee; with MaxMelee 4, a
            // draw of 2.7 gives 3.
            LstGO.PlayerCharacter.GetComponent<Animator>().SetFloat("ActionLevel", Mathf.RoundToInt(UnityEngine.Random.Range(1, LstGO.PlayerCharacter.GetComponent<Animator>().GetFloat("MaxMelee"))));
            LstGO.PlayerCharacter.GetComponent<Animator>().SetInteger("Action", (int)cs.Attacking);            
        }

        // Zeroes the x and z quaternion components so only the turn about the vertical axis
        // remains.
        transform.rotation = new Quaternion(0, transform.rotation.y, 0, transform.rotation.w);
    }

    void PlaySounds()
    {
        if (!curAudio.isPlaying)
        { curAudio.Play(); }
    }    

    public int MeleeDamage;
}
