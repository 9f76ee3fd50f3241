using System.Collections.Generic;

namespace DefItems
{
    /// <summary>
    /// The current player's data. CharacterSetter saves and loads it; Health is not saved.
    /// </summary>
    public static class PlayerProfile
    {
        public static string FacebookProfileID;
        public static int MaxHealth = 200;
        public static int Health = 200;
        public static int EnemiesKilled;
        public static int FriendliesKilled;
        public static int PointsRemaining;
        public static int CharacterType;
        public static int WeaponLeft;
        public static int WeaponRight;
        public static bool IsMale = true;
    }

    /// <summary>
    /// Values of the animators' Action and ActionStatus parameters.
    /// </summary>
    public enum cs
    {
        Idling, Walking, Attacking, Collapse, Dead, Hit, Dancing, Cheering, Sitting, AI
    }

    /// <summary>
    /// A saved playlist: one file path a line.
    /// </summary>
    public class MusicList
    {
        public List<string> source = new List<string>();
    }
}
