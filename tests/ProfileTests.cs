/*
 * These tests save PlayerProfile's statics with CharacterSetter.SaveProfile and read them back
 * with LoadProfile, through a file under the test's DataPath named from FacebookProfileID. They
 * check a full round trip, the lower bound on maximum health, and what happens to an unreadable
 * file.
 */
using System.IO;
using DefItems;
using Xunit;

public class ProfileTests : GameTest
{
    /// <summary>
    /// With the ID set to "42" the profile file is 42.dat.
    /// </summary>
    string ProfileFile => Path.Combine(DataPath, "42.dat");

    [Fact]
    public void SavedProfileLoadsBackEveryField()
    {
        PlayerProfile.FacebookProfileID = "42";
        PlayerProfile.MaxHealth = 350;
        PlayerProfile.EnemiesKilled = 7;
        PlayerProfile.FriendliesKilled = 2;
        PlayerProfile.PointsRemaining = 11;
        PlayerProfile.CharacterType = 2;
        PlayerProfile.WeaponLeft = 3;
        PlayerProfile.WeaponRight = 4;
        CharacterSetter.SaveProfile();
        // Health is clobbered as well; after loading it equals MaxHealth, 350, so loading sets
        // Health from MaxHealth.
        PlayerProfile.MaxHealth = PlayerProfile.Health = 1;
        PlayerProfile.EnemiesKilled = PlayerProfile.FriendliesKilled = PlayerProfile.PointsRemaining = 0;
        PlayerProfile.CharacterType = PlayerProfile.WeaponLeft = PlayerProfile.WeaponRight = 0;

        CharacterSetter.LoadProfile();

        Assert.Equal((350, 350, 7, 2, 11), (PlayerProfile.MaxHealth, PlayerProfile.Health, PlayerProfile.EnemiesKilled, PlayerProfile.FriendliesKilled, PlayerProfile.PointsRemaining));
        Assert.Equal((2, 3, 4), (PlayerProfile.CharacterType, PlayerProfile.WeaponLeft, PlayerProfile.WeaponRight));
    }

    [Fact]
    public void SavedMaxHealthBelow200LoadsAs200()
    {
        PlayerProfile.FacebookProfileID = "42";
        PlayerProfile.MaxHealth = 150;
        CharacterSetter.SaveProfile();

        CharacterSetter.LoadProfile();

        // A saved 150 is raised to 200 on load, and Health follows it.
        Assert.Equal(200, PlayerProfile.MaxHealth);
        Assert.Equal(200, PlayerProfile.Health);
    }

    [Fact]
    public void UnreadableProfileFileIsDeleted()
    {
        PlayerProfile.FacebookProfileID = "42";
        // The file holds text the loader cannot parse.
        File.WriteAllText(ProfileFile, "not a profile");

        CharacterSetter.LoadProfile();

        Assert.False(File.Exists(ProfileFile));
        // The counts keep the values GameTest restored instead of anything read from the file.
        Assert.Equal(0, PlayerProfile.EnemiesKilled);
    }
}
