/*
 * These tests load the city or range scenes, then drive them with Engine steps, simulated
 * Fire1/Fire2 buttons and dropdown changes. They read back Animator parameters, HUD texts,
 * PlayerProfile statics and spawned bullets. Together they check melee, gunfire, explosions,
 * damage, healing, wear and weapon choices, and how a saved profile is applied at start. Each test
 * begins from the state GameTest's constructor restores, so statics set here do not carry over to
 * the next test.
 */
using System.IO;
using System.Linq;
using admob;
using DefItems;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class PlayerTests : GameTest
{
    /// <summary>
    /// Assigning Dropdown.value fires the dropdown's change event, so the game's handlers apply the
    /// choice at once; the wear test asserts straight after Choose, with no step in between.
    /// </summary>
    static void Choose(string dropdown, int value) => GameObject.Find(dropdown).GetComponent<Dropdown>().value = value;
    static bool Shown(string mesh) => GameObject.Find(mesh).GetComponent<Renderer>().enabled;
    /// <summary>
    /// Filtering on the clone name counts only bullets instantiated at runtime, never the prefab
    /// itself.
    /// </summary>
    static GameObject[] Bullets => GameObject.FindGameObjectsWithTag("Untagged").Where(g => g.name == "Bullet(Clone)").ToArray();

    [Fact]
    public void MeleeWithFire1HitsTheZombieWithin40AndPlaysAnAttackSound()
    {
        Load(Scenes.City);
        // The zombie is put 30 ahead of the player, inside the 40 the test name gives for melee
        // reach. It has life for several hits, so it survives the swing being checked.
        MeleeZombieAt(30);

        // One Engine step is 0.02 s, as MovementsTest's log shows, so 0.04 s is two frames, enough
        // for one swing to land.
        Engine.Run(0.04f);

        Assert.Equal((int)cs.Attacking, Anim("MainCharacter").GetInteger("Action"));
        // AttackMelee takes MeleeDamage, and the zombie's own state takes the same hit again.
        Assert.Equal(900, Anim("Zombies").GetInteger("CurrentLife"));
        Assert.Equal(50, Anim("Zombies").GetInteger("CurrentHit"));
        Assert.Equal((int)cs.Attacking, Anim("Zombies").GetInteger("ActionStatus"));
        // Assert.Single requires exactly one playing source whose clip is an attack sound, so the
        // swing must not start it on two sources.
        var attack = Assert.Single(GameObject.Find("MainCharacter").GetComponents<AudioSource>(), a => a.isPlaying && a.clip.name.StartsWith("attack"));

        // With every source of the player busy, any of them may be taken for the next sound.
        var sources = GameObject.Find("MainCharacter").GetComponents<AudioSource>();
        // With every source playing, the property cannot simply hand back a free one.
        foreach (var source in sources) { source.clip = attack.clip; source.Play(); }
        // The property is read 30 times, and the last source only has to turn up in at least one
        // of those reads.
        Assert.Contains(sources.Last(), Enumerable.Range(0, 30).Select(_ => GS.PlayerCharacterSounds));
    }

    [Fact]
    public void ZombieKilledByThePlayersMeleeCountsOnTheHud()
    {
        Load(Scenes.City);
        StopSpawners();
        // Here the zombie keeps its loaded life, so one second of held Fire1 is enough for the
        // melee to kill it.
        GameObject.Find("Zombies").transform.position = new Vector3(0, 200, 30);
        CrossPlatformInputManager.SetButtonDown("Fire1");

        Engine.Run(1f);

        Assert.Equal((int)cs.Dead, Anim("Zombies").GetInteger("ActionStatus"));
        Assert.Equal("Enemies Killed: 1", Hud("EnemiesKilled"));
        // One kill gives one point.
        Assert.Equal("Points Earned: 1", Hud("PointsRemaining"));
    }

    [Fact]
    public void KillsByThePlayerCountByTag()
    {
        Load(Scenes.City);
        StopSpawners();
        // One step runs the scene before the Animator parameters are written.
        Engine.Step();
        foreach (var name in new[] { "Zombies", "Armies", "Human" })
        {
            Anim(name).SetBool("HitByMain", true);
            // HitByMain marks the hit as the player's, and a hit of 1000 kills each character in a
            // single step.
            Anim(name).SetInteger("CurrentHit", 1000);
        }

        Engine.Step();

        // Zombies and Armies count as enemies and Human as a friendly, so the totals are 2 and 1.
        Assert.Equal("Enemies Killed: 2", Hud("EnemiesKilled"));
        Assert.Equal("Friendlies Killed: 1", Hud("FriendliesKilled"));
        // Points follow the enemy kills only: 2, not 3.
        Assert.Equal("Points Earned: 2", Hud("PointsRemaining"));
    }

    [Fact]
    public void GunFiresTowardTheTargetAndItsBulletHitsTheZombieAndIsDestroyed()
    {
        Load(Scenes.Range);
        Engine.Step();
        // Wear 1 with left weapon 1 gives the player a gun in the left hand.
        Choose("drpWear", 1);
        Choose("drpLeftWeapon", 1);
        CrossPlatformInputManager.SetButtonDown("Fire1");

        Engine.Run(0.2f);
        var first = Assert.Single(Bullets);
        var toTarget = GameObject.Find("CurrentTarget").transform.position - first.transform.position;
        // A dot product above 0.99 between unit vectors means the bullet flies within about 8
        // degrees of the line to CurrentTarget.
        Assert.True(Dot(first.GetComponent<Rigidbody>().velocity.normalized, toTarget.normalized) > 0.99f);
        Engine.Run(0.4f);
        // At 0.6 s a second bullet exists, because Fire1 is still held and the gun fires again.
        Assert.Equal(2, Bullets.Length);
        Engine.Run(1.2f);

        // A destroyed Unity object compares equal to null, which is how its removal is detected
        // here.
        Assert.True(first == null);
        // Both bullets hit for 40 each: 100 - 2 * 40 = 20.
        Assert.Equal(100 - 2 * 40, Anim("Zombies").GetInteger("CurrentLife"));

        // A character that the ray hits and that is also within DistanceImpact takes the damage once.
        CrossPlatformInputManager.SetButtonUp("Fire1");
        // Three seconds is longer than a bullet lives (see UnspentBulletIsGoneAfterItsInterval),
        // so no earlier bullet is left and Assert.Single below sees only the new one.
        Engine.Run(3f);
        Anim("Armies").enabled = false;
        CrossPlatformInputManager.SetButtonDown("Fire1");
        Engine.Step();
        var bullet = Assert.Single(Bullets);
        // Placing Armies 3 units ahead along the bullet's forward puts it both in the ray and
        // within DistanceImpact on the next step.
        GameObject.Find("Armies").transform.position = bullet.transform.position + bullet.transform.forward * 3;
        Engine.Step();
        Assert.True(bullet == null);
        // The damage lands once, leaving 60 rather than 20.
        Assert.Equal(100 - 40, Anim("Armies").GetInteger("CurrentLife"));
    }

    [Fact]
    public void GunsFireOnlyFromAShownMeshWithNoMenuShown()
    {
        Load(Scenes.Range);
        Engine.Step();
        Choose("drpWear", 1);
        // Only the left hand fires here, because no right weapon has been chosen, so Fire2 alone
        // spawns nothing.
        CrossPlatformInputManager.SetButtonDown("Fire2");
        Engine.Run(0.2f);
        Assert.Empty(Bullets);

        Choose("drpRightWeapon", 2);
        // With a menu shown, even an armed right hand does not fire.
        GameObject.Find("MainCharacter").GetComponent<ThirdPersonUserControl>().MenuShown = true;
        Engine.Run(0.2f);
        Assert.Empty(Bullets);

        GameObject.Find("MainCharacter").GetComponent<ThirdPersonUserControl>().MenuShown = false;
        Engine.Step();
        // Weapon value n shows the n-th of archtronic, mauler, hellwailer and fireSleet, so value
        // 2 is the mauler. The bullet must start within 2.5 of that shown mesh.
        Assert.True(Vector3.Distance(GameObject.Find("maulerRight").transform.position, Assert.Single(Bullets).transform.position) < 2.5f);
    }

    [Fact]
    public void UnspentBulletIsGoneAfterItsInterval()
    {
        Load(Scenes.Range);
        // With every character off, the bullet has nothing to hit and can only expire.
        new[] { "Zombies", "Armies", "Human" }.ToList().ForEach(n => GameObject.Find(n).SetActive(false));
        Engine.Step();
        Choose("drpWear", 1);
        Choose("drpLeftWeapon", 1);
        CrossPlatformInputManager.SetButtonDown("Fire1");
        Engine.Step();
        // Releasing after one step keeps the shot to a single bullet.
        CrossPlatformInputManager.SetButtonUp("Fire1");
        var bullet = Assert.Single(Bullets);

        Engine.Run(2.9f);
        Assert.True(bullet != null);
        Engine.Run(0.2f);
        // The bullet is still there at 2.9 s and gone by 3.1 s, so its lifetime falls between the
        // two.
        Assert.True(bullet == null);
    }

    [Fact]
    public void ExplosionKnocksBackCharactersAlreadyHitWithinItsCoverage()
    {
        Load(Scenes.Range);
        Engine.Step();
        Choose("drpWear", 1);
        // Weapon value 4 is the fireSleet, the weapon that explodes.
        Choose("drpLeftWeapon", 4);
        Anim("Zombies").SetInteger("CurrentHit", 10);
        // The zombie and the human count as already hit; Armies is left unhit.
        Anim("Human").SetInteger("CurrentHit", 10);
        CrossPlatformInputManager.SetButtonDown("Fire1");

        Engine.Step();

        Assert.Equal((int)cs.Collapse, Anim("Zombies").GetInteger("ActionStatus"));
        Assert.Equal((int)cs.Hit, Anim("Human").GetInteger("ActionStatus"));
        // The zombie collapses, the human only shows Hit, and the unhit Armies does not collapse.
        Assert.NotEqual((int)cs.Collapse, Anim("Armies").GetInteger("ActionStatus"));
        var zombie = GameObject.Find("Zombies");
        // A positive dot product means the zombie's velocity points away from the weapon, so it is
        // knocked back.
        Assert.True(Dot(zombie.GetComponent<Rigidbody>().velocity, zombie.transform.position - GameObject.Find("fireSleetLeft").transform.position) > 0);
    }

    [Fact]
    public void ZombieHitsLowerLifeAndTheDeadPlayerLoadsAnInterstitialAndSavesTheProfile()
    {
        // Health is set before loading so the scene starts from it.
        PlayerProfile.Health = 20;
        Load(Scenes.City);
        StopSpawners();
        GameObject.Find("Zombies").transform.position = new Vector3(0, 200, 15);

        Engine.Run(1f);
        // After one second a single zombie hit has taken 10 from the 20.
        Assert.Equal("Life: 10", Hud("CurrentLife"));
        Engine.Run(4f);

        Assert.Equal((int)cs.Dead, Anim("MainCharacter").GetInteger("ActionStatus"));
        Assert.Equal("Life: 0", Hud("CurrentLife"));
        var calls = Admob.Instance().Calls;
        // The interstitial must be loaded before it is shown, so both calls are present and in
        // that order.
        Assert.True(calls.IndexOf("load interstitial") >= 0 && calls.IndexOf("show interstitial") > calls.IndexOf("load interstitial"));
        // The file's presence shows the profile was saved when the player died.
        Assert.True(File.Exists(Path.Combine(DataPath, ".dat")));
    }

    [Fact]
    public void LifeStreamHealsOneEachHalfSecondUpToMaxHealth()
    {
        // Health starts 4 below the 200 maximum.
        PlayerProfile.Health = 196;
        Load(Scenes.City);
        StopSpawners();
        GameObject.Find("LifeStream").transform.position = new Vector3(0, 200, -10);

        Engine.Run(1.1f);
        // Two half-second ticks in 1.1 s, at 0.5 and 1.0, give 196 + 2 = 198.
        Assert.Equal("Life: 198", Hud("CurrentLife"));
        Engine.Run(3f);
        // A further 3 s would add 6, but life stops at 200.
        Assert.Equal(200, CharacterSetter.PlayerLife);
    }

    [Fact]
    public void WearDropdownSetsTheCharacterItsAvatarShouldersSpeedAndJump()
    {
        Load(Scenes.City);
        Engine.Step();
        var human = GameObject.Find("MainCharacter").GetComponent<HumanConfigure>();

        Choose("drpWear", 2);

        Assert.Equal(2, PlayerProfile.CharacterType);
        // Only the chosen character stays active among the four.
        Assert.Equal(new[] { false, false, true, false }, human.characters.Select(c => c.activeSelf));
        Assert.Same(human.characters[2].GetComponent<Animator>().avatar, GameObject.Find("MainCharacter").GetComponent<Animator>().avatar);
        Assert.Same(human.LeftShoulder[2].transform, GameObject.Find("WeaponLeft").transform.parent);
        // The right weapon is moved to this fixed offset for wear 2.
        Assert.Equal(new Vector3(-0.5f, 1.35f, -1.2f), GameObject.Find("WeaponRight").transform.localPosition);
        var character = GameObject.Find("MainCharacter").GetComponent<ThirdPersonCharacter>();
        // Speed and jump come from the same index 2 of the configuration arrays.
        Assert.Equal((human.characterSpeeds[2], human.jumpPowers[2]), (character.m_MoveSpeedMultiplier, character.m_JumpPower));

        PlayerProfile.IsMale = false;
        Choose("drpWear", 0);
        // With IsMale false, dropdown value 0 maps to character type 3.
        Assert.Equal(3, PlayerProfile.CharacterType);
        Assert.True(human.characters[3].activeSelf);
    }

    [Fact]
    public void WeaponDropdownsShowExactlyTheChosenMesh()
    {
        Load(Scenes.City);
        Engine.Step();

        Choose("drpLeftWeapon", 3);
        // Value 3 shows only the third mesh, hellwailer, and stores 3 as WeaponLeft.
        Assert.Equal(new[] { false, false, true, false }, new[] { "archtronicLeft", "maulerLeft", "hellwailerLeft", "fireSleetLeft" }.Select(Shown));
        Assert.Equal(3, PlayerProfile.WeaponLeft);
        Choose("drpLeftWeapon", 0);
        // Value 0 hides all four meshes.
        Assert.DoesNotContain(true, new[] { "archtronicLeft", "maulerLeft", "hellwailerLeft", "fireSleetLeft" }.Select(Shown));
    }

    [Fact]
    public void SavedProfileChoicesAreAppliedAtStart()
    {
        PlayerProfile.CharacterType = 1;
        PlayerProfile.WeaponLeft = 2;
        PlayerProfile.WeaponRight = 4;
        CharacterSetter.SaveProfile();
        // Zeroing the fields after saving means the start-up state can only come from the saved
        // file.
        PlayerProfile.CharacterType = PlayerProfile.WeaponLeft = PlayerProfile.WeaponRight = 0;
        Load(Scenes.City);

        Engine.Step();

        Assert.True(GameObject.Find("MainCharacter").GetComponent<HumanConfigure>().characters[1].activeSelf);
        Assert.True(Shown("maulerLeft") && Shown("fireSleetRight") && !Shown("archtronicLeft"));
        // The dropdowns show the saved choices as well as the meshes.
        Assert.Equal((1, 2, 4), (GameObject.Find("drpWear").GetComponent<Dropdown>().value, GameObject.Find("drpLeftWeapon").GetComponent<Dropdown>().value, GameObject.Find("drpRightWeapon").GetComponent<Dropdown>().value));
    }
}
