using System.Linq;
using DefItems;
using UnityEngine;
using Xunit;

public class CityTests : GameTest
{
    public CityTests() => Load(Scenes.City);

    [Fact]
    public void SpawnersMakeMaxPeoplePlusOneClonesInTheirAreaThenColourClothingOnce()
    {
        Engine.Run(3.1f);

        foreach (var (spawner, clone) in new[] { ("AddEnemies", "Zombies(Clone)"), ("AddHuman", "Human(Clone)") })
        {
            var area = GameObject.Find(spawner).transform.position;
            var clones = GameObject.FindGameObjectsWithTag(clone.Replace("(Clone)", "")).Where(c => c.name == clone).ToList();
            Assert.Equal(4, clones.Count);
            Assert.All(clones, c => Assert.True(Mathf.RoundToInt(c.transform.position.y) == 200 && System.Math.Abs(c.transform.position.x - area.x) <= 11 && System.Math.Abs(c.transform.position.z - area.z) <= 11));
        }
        var wear = GameObject.FindGameObjectsWithTag("UpperWear").Select(w => w.GetComponent<Renderer>()).ToList();
        var colours = wear.Select(r => r.material.color).ToList();
        Assert.DoesNotContain(new Color(1, 1, 1, 1), colours);
        Engine.Run(2f);
        Assert.Equal(colours, wear.Select(r => r.material.color));
    }

    [Fact]
    public void ZombieAndHumanWithinReachFightUntilOneIsDead()
    {
        StopSpawners();
        GameObject.Find("Zombies").transform.position = new Vector3(500, 200, 500);
        GameObject.Find("Human").transform.position = new Vector3(510, 200, 500);

        Engine.Run(3f);

        var fighters = new[] { Anim("Zombies"), Anim("Human") };
        var dead = Assert.Single(fighters, a => a.GetInteger("ActionStatus") == (int)cs.Dead);
        Assert.Equal(-1000, dead.GetInteger("CurrentLife"));
        Assert.True(fighters.Single(a => a != dead).GetInteger("CurrentLife") > 0);
        Assert.Equal("Enemies Killed: 0", Hud("EnemiesKilled"));
    }

    [Fact]
    public void AreaSoundPlaysTheClipOfTheFirstNearTagAndStopsWhenNothingIsNear()
    {
        StopSpawners();
        var player = GameObject.Find("MainCharacter");
        var area = GameObject.Find("CityTerrain").GetComponent<AudioSource>();
        Engine.Run(3.1f);
        Assert.Equal(("Park", "park", true), (GS.currentNearBy, area.clip.name, area.isPlaying));

        player.transform.position = new Vector3(0, 70, -2800);
        Engine.Run(2f);
        Assert.Equal(("Beach", "underwater", true), (GS.currentNearBy, area.clip.name, area.isPlaying));

        player.transform.position = new Vector3(0, 200, 1500);
        Engine.Run(2f);
        Assert.Equal(("", false), (GS.currentNearBy, area.isPlaying));
    }
}
