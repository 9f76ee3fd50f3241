using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// The scenes, as the Unity editor would hold them: the objects that the scripts look up, their
/// components and settings, and the animator controllers. The start and the tests load them.
/// </summary>
public static class Scenes
{
    public const string City = "BELROLIO";
    public const string Range = "MIKESWORLD";
    public const string DanceClub = "MARSDISCO";
    public const string RockClub = "CLUBDREDD";
    /// <summary>The music library's address: this machine, where the example serves nothing.</summary>
    public const string MusicLibrary = "http://127.0.0.1:8750/music/";

    public static void Register()
    {
        Engine.RegisterAsset("Player", PlayerController());
        Engine.RegisterAsset("AI", AIController((int)DefItems.cs.Attacking));
        Engine.RegisterAsset("Dancer", AIController((int)DefItems.cs.Dancing));
        Engine.RegisterAsset("Fan", AIController((int)DefItems.cs.Cheering));
        Engine.RegisterAsset("Bullet", Bullet());
        Engine.RegisterAsset("Menu", Menu());
        Engine.RegisterAsset("MusicCollection", Make("MusicCollection", "MusicCollectionCloned"));
        Engine.RegisterAsset("FileButton", FileButton());
        Engine.RegisterScene(City, BuildCity);
        Engine.RegisterScene(Range, BuildRange);
        Engine.RegisterScene(DanceClub, () => BuildClub("DanceClub", "DanceFloor", "dancefloor", "Dance", "Dancer"));
        Engine.RegisterScene(RockClub, () => BuildClub("RockClub", "Stage", "stage", "Rock", "Fan"));
    }

    // ~~~~~~~~~~~~~~~~~~~~~~~~~~~~~ Controllers ~~~~~~~~~~~~~~~~~~~~~~~~~~~~~

    /// <summary>The player: dead, hit, attacking (melee) or idle.</summary>
    static RuntimeAnimatorController PlayerController() => new RuntimeAnimatorController
    {
        states = new List<AnimatorState>
        {
            new AnimatorState { name = "Dead", length = 3f, conditionParameter = "ActionStatus", conditionValue = 4, behaviours = new StateMachineBehaviour[] { new ResetParamAnimation() } },
            new AnimatorState { name = "Hit", length = 0.5f, conditionParameter = "ActionStatus", conditionValue = 2, behaviours = new StateMachineBehaviour[] { new ResetParamAnimation() } },
            new AnimatorState { name = "Attack", length = 1f, conditionParameter = "Action", conditionValue = 2, behaviours = new StateMachineBehaviour[] { new ResetParamAnimation(), new AttackMelee() } },
            new AnimatorState { name = "Idle", length = 1f, behaviours = new StateMachineBehaviour[] { new ResetParamAnimation() } },
        },
        parameters = new Dictionary<string, object>
        {
            ["Action"] = 0, ["ActionStatus"] = 0, ["ActionLevel"] = 0f, ["CurrentLife"] = 200, ["CurrentHit"] = 0,
            ["MaxMelee"] = 3f, ["MaxHit"] = 2f, ["MaxDeath"] = 2f,
        },
    };

    /// <summary>Zombies, humans, armies and dancers: one state that picks the next variant of the action each time it is entered.</summary>
    static RuntimeAnimatorController AIController(int action) => new RuntimeAnimatorController
    {
        states = new List<AnimatorState>
        {
            new AnimatorState { name = "Act", length = 2f, behaviours = new StateMachineBehaviour[] { new GenerateNextAnimation(), new ResetAIAnimation(), new GetInitialLoc() } },
        },
        parameters = new Dictionary<string, object>
        {
            ["Action"] = action, ["ActionStatus"] = 0, ["ActionLevel"] = 0f, ["CurrentLife"] = 0, ["CurrentHit"] = 0, ["HitByMain"] = false,
            ["CollideMaxValue"] = 20f, ["MinAttackLife"] = 10,
            ["MaxFight"] = 3f, ["MaxAI"] = 3f, ["MaxRetreat"] = 2f, ["MaxHit"] = 2f, ["MaxCollapse"] = 2f, ["MaxDeath"] = 2f,
            ["MaxDance"] = 3f, ["MaxCheer"] = 3f, ["MaxSitting"] = 2f,
            ["IsInit"] = true, ["Stage"] = 0,
        },
    };

    // ~~~~~~~~~~~~~~~~~~~~~~~~~~~~~ Scenes ~~~~~~~~~~~~~~~~~~~~~~~~~~~~~

    static void BuildCity()
    {
        var sounds = Terrain("CityTerrain").AddComponent<BackgroundSounds>();
        sounds.tagNearBy = new List<string> { "Lava", "Park", "Beach" };
        sounds.audios = new[] { "lava", "park", "beach", "underwater" }.Select(n => (AudioClip)Resources.Load("Background/" + n)).ToList();
        Make("Park", "Park", position: new Vector3(0, 200, 300));
        Make("Lava", "Lava", position: new Vector3(3000, 200, 0));
        Make("Beach", "Beach", position: new Vector3(0, 60, -3000));
        // The player faces west at the start, so InitializedCity's chain leaves the spawners' areas alone.
        PlayerRig().transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
        var viewpoints = Make("Viewpoints").AddComponent<CameraSwitch>();
        viewpoints.objects = new[] { "StreetCamera", "SkyCamera" }.Select(n => Make(n, parent: viewpoints.gameObject)).ToArray();
        viewpoints.objects[0].AddComponent<Camera>();
        viewpoints.objects[1].AddComponent<Camera>();
        viewpoints.text = Make("CameraName", parent: viewpoints.gameObject).AddComponent<Text>();
        var zombie = Character("Zombies", new Vector3(40, 200, 40), "Human", "MainCharacter", "Armies");
        var human = Character("Human", new Vector3(-40, 200, 60), "Zombies");
        var army = Character("Armies", new Vector3(60, 200, -60), "Zombies");
        foreach (var character in new[] { zombie, human, army }) { character.AddComponent<AlwaysInFront>(); }

        var animal = Make("Animal", "Animals", position: new Vector3(-60, 200, -30));
        animal.AddComponent<Rigidbody>().drag = 5f;
        Clips(animal.AddComponent<Animation>(), "idle", "walk", "run");
        animal.AddComponent<AnimalRandomAnimator>();
        animal.AddComponent<MoveRandom>();
        var fish = Make("Fish", "Fishes", position: new Vector3(0, 40, -2900));
        fish.AddComponent<Renderer>();
        fish.AddComponent<Collider>();
        fish.AddComponent<Rigidbody>().drag = 5f;
        Clips(fish.AddComponent<Animation>(), "swim", "turn");
        fish.AddComponent<Swim>().hasAnimator = true;
        var coral = Make("Coral", "Corals", position: new Vector3(10, 30, -2900));
        coral.AddComponent<Renderer>();
        coral.AddComponent<Collider>();

        var enemies = Make("AddEnemies", position: new Vector3(0, 0, 25)).AddComponent<AddEnemies>();
        enemies.AC = "AI"; enemies.maxPeople = 3; enemies.timeInterval = 1f;
        enemies.minX = enemies.maxX = enemies.minZ = enemies.maxZ = 10f;
        var humans = Make("AddHuman", position: new Vector3(0, 0, 45)).AddComponent<AddHuman>();
        humans.AC = "AI"; humans.maxPeople = 3; humans.timeInterval = 1f;
        humans.minX = humans.maxX = humans.minZ = humans.maxZ = 10f;

        var city = Make("InitializedCity").AddComponent<InitializedCity>();
        city.minP = 30f; city.maxP = 60f; city.timeInterval = 3f;
        city.Human = new[] { human }; city.HumanDupCount = 2; city.HumanTags = "Human"; city.HumansAction = "AI";
        city.Zombies = new[] { zombie }; city.ZombiesDupCount = 2; city.ZombiesTags = "Zombies"; city.ZombiesAction = "AI";
        city.Armies = new[] { army }; city.ArmiesDupCount = 1; city.ArmiesTags = "Armies"; city.ArmiesAction = "AI";
        city.Animals = new[] { animal }; city.AnimalDupCount = 2; city.AnimalTags = "Animals";
        city.Fishes = new[] { fish }; city.FishDupCount = 3; city.FishTags = "Fishes"; city.FishHeight = 40;
        city.Corals = new[] { coral }; city.CoralsDupCount = 2; city.CoralTags = "Corals";

        Make("LifeStream", position: new Vector3(0, 200, -150)).AddComponent<LifeStream>();
    }

    /// <summary>The only scene where the guns fire: characters stand in the line of fire.</summary>
    static void BuildRange()
    {
        Terrain("CityTerrain");
        PlayerRig();
        Character("Zombies", new Vector3(0, 200, 45), "Human", "MainCharacter", "Armies");
        Character("Armies", new Vector3(25, 200, 70), "Zombies");
        Character("Human", new Vector3(-25, 200, 70), "Zombies");
    }

    /// <summary>A club: its ambient sound, the music player with its menu, a speaker and the dancers.</summary>
    static void BuildClub(string club, string floorTag, string floorSound, string musicCategory, string dancerController)
    {
        var sounds = Make(club).AddComponent<BackgroundSounds>();
        sounds.gameObject.AddComponent<AudioSource>();
        sounds.tagNearBy = new List<string> { floorTag };
        sounds.audios = new List<AudioClip> { (AudioClip)Resources.Load("Background/" + floorSound) };
        Make(floorTag, floorTag, position: new Vector3(0, 200, 20));
        PlayerRig();

        var mainMenu = Make("MusicMainMenu");
        mainMenu.AddComponent<CanvasGroup>().alpha = 0f;
        var menu = Make("MusicMenu", parent: mainMenu);
        Make("MusicCollection", parent: menu, position: new Vector3(0, -40, 0));
        var player = Make("MusicPlayer").AddComponent<PlayAudio>();
        player.obj = player.gameObject;
        player.initAudioClip = (AudioClip)Resources.Load("Music/intro");
        player.url = MusicLibrary;
        player.musicCategory = musicCategory;
        player.buttonGO = (GameObject)Resources.Load("FileButton");
        player.fileList = Make("FileList", parent: menu);
        Make("drpOption", parent: menu).AddComponent<Dropdown>().onValueChanged.AddListener(player.ChangeOption);
        Make("btnSave", parent: menu).AddComponent<Button>().onClick.AddListener(player.SaveMusicList);
        Make("btnClose", parent: menu).AddComponent<Button>().onClick.AddListener(player.CloseMusicList);
        Make("btnShareToFB", parent: menu).AddComponent<Button>().onClick.AddListener(player.ShareToFriends);
        Make("MusicLoader").AddComponent<MenuSceneLoader>().menuUI = (GameObject)Resources.Load("MusicCollection");

        var speaker = Make("Speaker", position: new Vector3(10, 200, 10));
        speaker.AddComponent<AudioSource>();
        var speeches = speaker.AddComponent<PlayDiscoSpeeches>();
        speeches.obj = speaker;
        speeches.radius = 30f;
        speeches.lastTrack = 3f;
        for (int i = 0; i < 3; i++)
        {
            Make("Dancer", "Human", position: new Vector3(-10 + 10 * i, 200, 30)).AddComponent<Animator>().runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load(dancerController);
        }
    }

    // ~~~~~~~~~~~~~~~~~~~~~~~~~~~~~ Parts ~~~~~~~~~~~~~~~~~~~~~~~~~~~~~

    /// <summary>The menu prefab that MenuSceneLoader makes: scene and address loader, pause menu, rotation lock, reset and profile labels.</summary>
    static GameObject Menu()
    {
        var menu = Make("MenuCollection", "MenuCollectionCloned");
        menu.AddComponent<SceneAndURLLoader>();
        Make("PauseMenu", parent: menu).AddComponent<PauseMenu>();
        var lockRotation = Make("btnLockRotation", parent: menu);
        lockRotation.AddComponent<CanvasRenderer>();
        lockRotation.AddComponent<Button>();
        Make("Label", parent: lockRotation).AddComponent<Text>().text = "Lock Rotation";
        Make("btnReset", parent: menu).AddComponent<LevelReset>();
        var label = Make("ProfileName", "CurrentProfileLabels", menu);
        label.AddComponent<CanvasRenderer>().SetAlpha(0f);
        label.AddComponent<Text>().enabled = false;
        return menu;
    }

    /// <summary>The button prefab of the music player's file list.</summary>
    static GameObject FileButton()
    {
        var button = Make("FileButton", "FileButtons");
        button.AddComponent<Button>();
        Make("Text", parent: button).AddComponent<Text>();
        return button;
    }

    /// <summary>The bullet prefab that the guns fire.</summary>
    static GameObject Bullet()
    {
        var bullet = Make("Bullet");
        bullet.AddComponent<Renderer>();
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<TrailRenderer>();
        bullet.AddComponent<BulletCollider>();
        return bullet;
    }

    static GameObject Make(string name, string tag = "Untagged", GameObject parent = null, Vector3 position = default)
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) { go.transform.SetParent(parent.transform); }
        go.transform.localPosition = position;
        return go;
    }

    static void Clips(Animation animation, params string[] names)
    {
        foreach (var name in names) { animation.AddClip(new AnimationClip(), name); }
    }

    static AudioClip[] Sounds(params string[] names) => names.Select(n => (AudioClip)Resources.Load("Sounds/" + n)).ToArray();

    static Text Hud(string name, GameObject parent = null) => Make(name, "HUD", parent).AddComponent<Text>();

    static GameObject Terrain(string name)
    {
        var terrain = Make(name, position: new Vector3(-5000, 200, -5000));
        terrain.AddComponent<Terrain>().terrainData.size = new Vector3(10000, 600, 10000);
        terrain.AddComponent<TerrainCollider>();
        terrain.AddComponent<AudioSource>();
        return terrain;
    }

    /// <summary>The player with the VR rig, the HUD, the weapons and the menu that every scene has.</summary>
    static GameObject PlayerRig()
    {
        var player = Make("MainCharacter", "MainCharacter", position: new Vector3(0, 200, 0));
        player.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        Make("MenuLoader").AddComponent<MenuSceneLoader>().menuUI = (GameObject)Resources.Load("Menu");
        Make("MobileSingleStickControl", "TouchControls");
        player.AddComponent<Animator>().runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Player");
        player.AddComponent<Rigidbody>().drag = 5f;
        player.AddComponent<CharacterController>();
        player.AddComponent<AudioSource>();
        player.AddComponent<ThirdPersonUserControl>();
        player.AddComponent<ThirdPersonCharacter>();
        var human = player.AddComponent<HumanConfigure>();
        human.characters = Enumerable.Range(0, 4).Select(i => Make("Character" + i, parent: player)).ToArray();
        foreach (var c in human.characters) { c.AddComponent<Animator>().avatar = new Avatar { name = c.name }; }
        human.LeftShoulder = human.characters.Select(c => Make("LeftShoulder", parent: c, position: new Vector3(-3, 15, 0))).ToArray();
        human.RightShoulder = human.characters.Select(c => Make("RightShoulder", parent: c, position: new Vector3(3, 15, 0))).ToArray();
        human.characterSpeeds = new[] { 1f, 1.2f, 1.5f, 0.9f };
        human.jumpPowers = new[] { 12f, 10f, 14f, 11f };
        human.MeleeDamage = 50;
        human.AttackSounds = Sounds("attack1", "attack2");
        human.HitSounds = Sounds("hit1", "hit2");
        human.DeadSounds = Sounds("dead1", "dead2");
        var spine = Make("Spine", parent: human.characters[0], position: new Vector3(0, 12, 0));

        var rig = Make("CardboardMain", parent: player);
        rig.AddComponent<Cardboard>();
        var head = Make("Head", parent: rig);
        head.AddComponent<CardboardHead>();
        player.AddComponent<FollowHead>().ObjSyncDirection = head;
        var mainCamera = Make("MainCamera", "MainCamera", head);
        mainCamera.AddComponent<Camera>();
        Make("CurrentTarget", parent: mainCamera, position: new Vector3(0, 0, 500));
        var backCamera = Make("BackCamera", parent: player, position: new Vector3(0, 30, -60));
        backCamera.AddComponent<Camera>();
        var vr = rig.AddComponent<VRModeEnabled>();
        vr.Spines = new[] { spine };
        vr.BackCamera = backCamera;
        vr.MainCamera = mainCamera;
        var action = Make("CurrentAction", parent: rig);
        action.AddComponent<TextMesh>();
        action.AddComponent<SetAction>().obj = action;

        foreach (var side in new[] { "Left", "Right" })
        {
            var weapon = Make("Weapon" + side);
            foreach (var mesh in new[] { "archtronic", "mauler", "hellwailer", "fireSleet" })
            {
                var gun = Make(mesh + side, parent: weapon);
                gun.AddComponent<Renderer>();
                var shoot = gun.AddComponent<BulletShoot>();
                shoot.Bullet = (GameObject)Resources.Load("Bullet");
                shoot.IsLeftHand = side == "Left";
                shoot.Speed = 1500; shoot.RoundInterval = 0.5f; shoot.BulletInterval = 3f;
                shoot.BulletDamage = 40; shoot.DistanceImpact = 5f;
                shoot.Size = 0.2f; shoot.TrailTime = 0.3f; shoot.BulletColor = Color.red;
                shoot.bulletSound = Sounds("bullet")[0];
                if (mesh == "fireSleet") { shoot.StartExplosionForce = 20f; shoot.StartExplosionRadius = 100f; shoot.StartExplosionCoverage = 100f; }
            }
        }

        var controls = Make("ControlsToBind");
        controls.AddComponent<CanvasGroup>().alpha = 0f;
        foreach (var name in new[] { "drpWear", "drpLeftWeapon", "drpRightWeapon" }) { Make(name, parent: controls).AddComponent<Dropdown>(); }
        foreach (var name in new[] { "CurrentLife", "EnemiesKilled", "FriendliesKilled", "PointsRemaining" }) { Hud(name); }
        return player;
    }

    /// <summary>A zombie, human or army: its tag names it, and it fights the tags given.</summary>
    static GameObject Character(string tag, Vector3 position, params string[] enemies)
    {
        var go = Make(tag, tag, position: position);
        go.AddComponent<Animator>().runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("AI");
        go.AddComponent<Rigidbody>().drag = 5f;
        go.AddComponent<CharacterController>();
        var ai = go.AddComponent<AIConfigure>();
        ai.EnemiesTag = enemies;
        ai.Life = 100;
        ai.AttackDamage = 10;
        ai.SoundHit = Sounds("hit1", "hit2");
        ai.SoundDead = Sounds("dead1", "dead2");
        ai.SoundWalk = Sounds("walk1", "walk2");
        ai.SoundAttack = Sounds("attack1", "attack2");
        foreach (var wear in new[] { "Hair", "UpperWear", "BelowWear", "Shoes" })
        {
            Make(wear, wear, go, new Vector3(0, 1, 0)).AddComponent<Renderer>();
        }
        return go;
    }
}
