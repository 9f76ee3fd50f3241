/*
 * Drives the City scene through the game test harness, with one fact per behaviour. Each fact
 * halts some spawners, moves objects or changes animator values, advances simulated time with
 * Engine.Run or Engine.Step, and then checks positions, animator integers, audio sources, renderer
 * colours and HUD text. xUnit builds a new instance for each fact, so the constructor's Load runs
 * before each one. The behaviours covered are spawner clones, fights, area sounds, group placement
 * around the player, stray characters and the movement of animals and fish.
 */
using System.Linq;
using DefItems;
using UnityEngine;
using Xunit;

public class CityTests : GameTest
{
    public CityTests() => Load(Scenes.City);

    [Fact]
    public void SpawnersMakeMaxPeoplePlusOneClonesThatStayInTheirAreaThenColourClothingOnce()
    {
        StopSpawners("InitializedCity");
        Engine.Run(3.1f);

        void ClonesStandInTheirArea()
        {
            // Each pair names a spawner object and its clone name. The tag is the clone name
            // without "(Clone)", so "Zombies(Clone)" is searched under tag "Zombies" and then
            // filtered by exact name, which leaves out the original.
            foreach (var (spawner, clone) in new[] { ("AddEnemies", "Zombies(Clone)"), ("AddHuman", "Human(Clone)") })
            {
                var area = GameObject.Find(spawner).transform.position;
                var clones = GameObject.FindGameObjectsWithTag(clone.Replace("(Clone)", "")).Where(c => c.name == clone).ToList();
                Assert.Equal(4, clones.Count);
                // Every clone must sit at height 200 after rounding and within 11 units of the
                // spawner on x and z. For a spawner at x=100, a clone x from 89 to 111 passes; the
                // spawner's own y is not checked.
                Assert.All(clones, c => Assert.True(Mathf.RoundToInt(c.transform.position.y) == 200 && System.Math.Abs(c.transform.position.x - area.x) <= 11 && System.Math.Abs(c.transform.position.z - area.z) <= 11));
            }
        }
        ClonesStandInTheirArea();
        var wear = GameObject.FindGameObjectsWithTag("UpperWear").Select(w => w.GetComponent<Renderer>()).ToList();
        var colours = wear.Select(r => r.material.color).ToList();
        // No upper-wear renderer may still be pure white once the spawn run has finished.
        Assert.DoesNotContain(new Color(1, 1, 1, 1), colours);
        Engine.Run(2f);
        // Two seconds later every colour must be unchanged, which shows the clothing is coloured
        // only once.
        Assert.Equal(colours, wear.Select(r => r.material.color));
        Engine.Run(4f);
        // Four more seconds must leave the counts at four each, still inside their areas.
        ClonesStandInTheirArea();
    }

    [Fact]
    public void ZombieAndHumanWithinReachFightUntilOneIsDead()
    {
        StopSpawners();
        GameObject.Find("Zombies").transform.position = new Vector3(500, 200, 500);
        // The zombie and the human stand ten units apart on x at the same height.
        GameObject.Find("Human").transform.position = new Vector3(510, 200, 500);

        Engine.Run(3f);

        var fighters = new[] { Anim("Zombies"), Anim("Human") };
        // Assert.Single fails if neither fighter or both fighters reach cs.Dead, so exactly one
        // must die.
        var dead = Assert.Single(fighters, a => a.GetInteger("ActionStatus") == (int)cs.Dead);
        Assert.Equal(-1000, dead.GetInteger("CurrentLife"));
        Assert.True(fighters.Single(a => a != dead).GetInteger("CurrentLife") > 0);
        // The HUD kill counter stays at zero after this fight between the two non-player
        // characters.
        Assert.Equal("Enemies Killed: 0", Hud("EnemiesKilled"));
    }

    [Fact]
    public void AreaSoundPlaysTheClipOfTheFirstNearTagAndStopsWhenNothingIsNear()
    {
        StopSpawners();
        var player = GameObject.Find("MainCharacter");
        var area = GameObject.Find("CityTerrain").GetComponent<AudioSource>();
        Engine.Run(3.1f);
        // The three values are compared together as one tuple. From the start position the Park
        // tag is nearest and its "park" clip plays on the terrain's source.
        Assert.Equal(("Park", "park", true), (GS.currentNearBy, area.clip.name, area.isPlaying));

        player.transform.position = new Vector3(0, 70, -2800);
        Engine.Run(2f);
        Assert.Equal(("Beach", "underwater", true), (GS.currentNearBy, area.clip.name, area.isPlaying));

        // Far out at z=1500 no tag is near, so currentNearBy becomes empty and the area source
        // stops.
        player.transform.position = new Vector3(0, 200, 1500);
        Engine.Run(2f);
        Assert.Equal(("", false), (GS.currentNearBy, area.isPlaying));

        // In any other scene the sound plays on the object that carries BackgroundSounds.
        AudioSource harbour = null;
        Engine.RegisterScene("HARBOUR", () =>
        {
            new GameObject("MainCharacter");
            new GameObject("Park") { tag = "Park" };
            var sounds = new GameObject("Harbour").AddComponent<BackgroundSounds>();
            harbour = sounds.gameObject.AddComponent<AudioSource>();
            sounds.tagNearBy = new System.Collections.Generic.List<string> { "Park" };
            // Each list gets a single entry, so the Park tag pairs with the city's clip.
            sounds.audios = new System.Collections.Generic.List<AudioClip> { area.clip };
        });
        Engine.LoadScene("HARBOUR");
        Engine.Run(3.1f);
        Assert.True(harbour.isPlaying);
    }

    /// <summary>
    /// Gives the angle in degrees between two rotations as 2·acos(|dot|). Abs treats q and -q as
    /// the same rotation, and Min(1) keeps rounding above 1 from making Acos return NaN. Identical
    /// rotations give 0°; yaw 0 against yaw 120 gives a dot of 0.5, so 2·60 = 120°.
    /// </summary>
    static float Angle(Quaternion a, Quaternion b) => (float)(2 * System.Math.Acos(System.Math.Min(1, System.Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w))) * 180 / System.Math.PI);

    [Fact]
    public void CityChainsItsGroupsFromThePlayerRaisesTheSunkAndShowsSeaLifeOnlyAtTheBeach()
    {
        // Only the enemy and human spawners are stopped, so InitializedCity's own placement runs
        // on the first Step.
        StopSpawners("AddEnemies", "AddHuman");
        var player = GameObject.Find("MainCharacter");
        var city = GameObject.Find("InitializedCity").GetComponent<InitializedCity>();
        Engine.Step();

        var tags = new[] { "Human", "Zombies", "Animals", "Fishes", "Corals", "Armies" };
        var chain = tags.SelectMany(t => GameObject.FindGameObjectsWithTag(t).Where(g => g.name.EndsWith("(Clone)"))).ToList();
        // The tags are counted in array order: 2 humans, 2 zombies, 2 animals, 3 fishes, 2 corals
        // and 1 army. The chain keeps that grouping.
        Assert.Equal(new[] { 2, 2, 2, 3, 2, 1 }, tags.Select(t => chain.Count(c => c.tag == t)));
        var before = player;
        // Each copy must lie between minP and maxP from the one before it, and the first from the
        // player, so the groups form a chain out from the player.
        foreach (var copy in chain)
        {
            Assert.InRange(Vector3.Distance(before.transform.position, copy.transform.position), city.minP, city.maxP);
            before = copy;
        }

        // Index 2 is the first zombie clone, since indices 0 and 1 are the humans.
        var sunk = chain[2];
        sunk.transform.position = new Vector3(500, -50, 500);
        Engine.Run(3f);
        Assert.Equal(200, sunk.transform.position.y, 1);
        // The sunk copy comes back to y≈200 within one decimal place. Its x must fall between
        // player x − minP and player x + maxP.
        Assert.InRange(sunk.transform.position.x, player.transform.position.x - city.minP, player.transform.position.x + city.maxP);

        var fish = chain.First(c => c.tag == "Fishes");
        Engine.Run(3.1f);
        // With the player near the Park, the fish's renderer and collider are both off.
        Assert.Equal(("Park", false, false), (GS.currentNearBy, fish.GetComponent<Renderer>().enabled, fish.GetComponent<Collider>().enabled));

        player.transform.position = new Vector3(0, 70, -2800);
        fish.transform.position = new Vector3(0, 150, -2800);
        Engine.Run(3f);
        Assert.Equal(("Beach", true, true), (GS.currentNearBy, fish.GetComponent<Renderer>().enabled, fish.GetComponent<Collider>().enabled));
        // At the beach both switch on, and the fish must end within 20 units of FishHeight.
        Assert.InRange(fish.transform.position.y, city.FishHeight - 20, city.FishHeight + 20);

        // Copies of characters are put on the terrain, below a player standing higher.
        Load(Scenes.City);
        StopSpawners("AddEnemies", "AddHuman");
        // The player stands 30 units above the 200-unit terrain height.
        GameObject.Find("MainCharacter").transform.position = new Vector3(0, 230, 0);
        Engine.Step();
        Assert.All(new[] { "Human", "Zombies", "Armies" }.SelectMany(GameObject.FindGameObjectsWithTag).Where(g => g.name.EndsWith("(Clone)")), c => Assert.Equal(200, c.transform.position.y, 1));
    }

    [Fact]
    public void StrayCharacterIsRevivedAndBroughtBeforeThePlayerWhileTheLavaIsFar()
    {
        StopSpawners();
        var zombie = GameObject.Find("Zombies");
        zombie.transform.position = new Vector3(0, 200, 1500);
        Engine.Step();
        Anim("Zombies").SetInteger("ActionStatus", (int)cs.Dead);
        // The zombie is placed 1500 units out on z and marked dead with life −1000 after one
        // frame.
        Anim("Zombies").SetInteger("CurrentLife", -1000);
        var wear = zombie.GetComponentsInChildren<Renderer>();

        Engine.Run(3.1f);

        var player = GameObject.Find("MainCharacter").transform.position;
        // Only the horizontal distance is measured, so the zombie's height doesn't count.
        var flat = new Vector3(zombie.transform.position.x - player.x, 0, zombie.transform.position.z - player.z);
        Assert.InRange(flat.magnitude, 800, 1000);
        Assert.InRange(zombie.transform.position.y, 199, 200);
        // The revived zombie must still be moving downward, below y=200, and have positive life
        // and recoloured clothing.
        Assert.True(zombie.GetComponent<Rigidbody>().velocity.y < 0);
        Assert.True(Anim("Zombies").GetInteger("CurrentLife") > 0);
        Assert.DoesNotContain(new Color(1, 1, 1, 1), wear.Select(r => r.material.color));
    }

    [Fact]
    public void StrayCharacterStaysWhileTheLavaIsNear()
    {
        StopSpawners();
        GameObject.Find("Zombies").transform.position = new Vector3(0, 200, 1500);
        // Here the lava is placed near the origin instead of staying where the scene has it.
        GameObject.Find("Lava").transform.position = new Vector3(0, 200, 100);

        Engine.Run(3.1f);

        // z must stay 1500 to zero decimal places, so the zombie was not moved.
        Assert.Equal(1500, GameObject.Find("Zombies").transform.position.z, 0);
    }

    [Fact]
    public void AnimalsAndFishPlayTheirClipsTurnTowardAZombieAndPushAhead()
    {
        StopSpawners();
        var zombie = GameObject.Find("Zombies");
        // The zombie's animator is switched off and it faces 120° about y. start records each
        // mover's angle to that heading.
        Anim("Zombies").enabled = false;
        zombie.transform.rotation = Quaternion.Euler(new Vector3(0, 120, 0));
        var animal = GameObject.Find("Animal");
        var fish = GameObject.Find("Fish");
        var start = (animal: Angle(animal.transform.rotation, zombie.transform.rotation), fish: Angle(fish.transform.rotation, zombie.transform.rotation));

        Engine.Run(1f);

        // Animation enumerates its AnimationStates, and the clip that is playing must be one of
        // them.
        var clips = animal.GetComponent<Animation>().Cast<AnimationState>().Select(a => a.clip).ToList();
        var playing = animal.GetComponent<Animation>().playing;
        Assert.Contains(playing, clips);
        // Only the second and third clips turn the animal; MoveRandom turns it too.
        Assert.True(Angle(animal.transform.rotation, zombie.transform.rotation) < start.animal);
        Assert.True(Angle(fish.transform.rotation, zombie.transform.rotation) < start.fish);
        Assert.NotNull(fish.GetComponent<Animation>().playing);
        foreach (var mover in new[] { animal, fish })
        {
            // A positive dot between velocity and forward means each mover goes ahead, not
            // backward.
            Assert.True(Dot(mover.GetComponent<Rigidbody>().velocity, mover.transform.forward) > 0);
        }
        Assert.True(animal.GetComponent<Rigidbody>().velocity.y < 0);

        // With the clip cleared, a new one must start within ten seconds.
        animal.GetComponent<Animation>().playing = null;
        Engine.Run(10f);
        Assert.NotNull(animal.GetComponent<Animation>().playing);

        fish.GetComponent<Swim>().IsForwardReverse = true;
        Engine.Run(2f);
        // With IsForwardReverse set, the fish's velocity points against its forward direction.
        Assert.True(Dot(fish.GetComponent<Rigidbody>().velocity, fish.transform.forward) < 0);

        // With no zombie left they keep on, and a fish plays the clips of a model it holds.
        Object.Destroy(zombie);
        var school = new GameObject("School");
        school.AddComponent<Rigidbody>();
        // hasAnimator is set and the clip sits on a child, so the fish must play the child's
        // "swim" clip.
        school.AddComponent<Swim>().hasAnimator = true;
        var model = new GameObject("Model");
        model.transform.SetParent(school.transform);
        model.AddComponent<Animation>().AddClip(new AnimationClip(), "swim");
        Engine.Run(10f);
        Assert.NotNull(model.GetComponent<Animation>().playing);
        // Engine.Log must stay empty while the zombie is gone.
        Assert.Empty(Engine.Log);
    }
}
