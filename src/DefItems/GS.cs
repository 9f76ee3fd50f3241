/*
 * Static helpers and shared flags used across scenes: scene name checks, choosing audio sources,
 * snapping and resetting the player, laying out cloned menus, and sharing to Facebook with a
 * points reward. Scene objects are not kept here; members look them up through LstGO or
 * GameObject.Find on each call, so results follow whatever is active at that moment. Public static
 * fields such as currentNearBy, cityTerrainHeight, PrevAudioClip and LockOrientation carry state
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.SceneManagement;
using Facebook.Unity;

namespace DefItems
{
    public static class GS
    {
        public static bool IsVRModeEnabled;

        /// <summary>
        /// True only when currentNearBy is exactly "Beach" and the player is at y 90 or lower.
        /// </summary>
        public static bool IsCharUnderSea
        { get { return (currentNearBy == "Beach" && LstGO.PlayerCharacter.transform.position.y <= 90); } }

        public static bool IsTouchScreen;

        public static string currentNearBy;

        public static float cityTerrainHeight;

        public static string PrevAudioClip;

        public static string shareFBPicture = "http://www.app-news.example/share.png";

        public static string shareFBDescription = "Come and play with me";
        /// <summary>
        /// Rounds the draw to a whole number, so even this float overload returns whole values,
        /// such as 3 for a draw of 2.6.
        /// </summary>
        public static float GetRndRange(float minVal, float maxVal)
        { return Mathf.RoundToInt(UnityEngine.Random.Range(minVal, maxVal)); }
        public static int GetRndRange(int minVal, int maxVal)
        { return Mathf.RoundToInt(UnityEngine.Random.Range(minVal, maxVal)); }

        /// <summary>
        /// Chooses the object carrying the scene's ambient audio by the upper-cased scene name; any
        /// other scene uses the object that carries BackgroundSounds.
        /// </summary>
        public static AudioSource SceneAudioSource
        {
            get
            {
                // GetCurrentScene upper-cases the active scene name, so a scene named "MarsDisco"
                // still matches the "MARSDISCO" case.
                switch(GetCurrentScene)
                {
                    case "BELROLIO":
                        return GameObject.Find("CityTerrain").GetComponent<AudioSource>();
                    case "MARSDISCO":
                        return GameObject.Find("DanceClub").GetComponent<AudioSource>();
                    case "CLUBDREDD":
                        return GameObject.Find("RockClub").GetComponent<AudioSource>();
                    default:
                        return GameObject.FindObjectOfType<BackgroundSounds>().GetComponent<AudioSource>();
                }
            }
        }   

        public static void RepositionClonedMenuCollection()
        {
            // Each cloned menu goes under ControlsToBind at half the screen width with y 0; with
            // integer division a 1081-pixel-wide screen gives x = 540. Its lock-rotation button is
            // hidden through HideScreenRotation.
            LstGO.MenuCollectionCloned.ToList().ForEach(a =>
            {
                a.transform.SetParent(LstGO.ControlsToBind.transform);
                a.transform.localPosition = new Vector3(Screen.width / 2, 0);
                HideScreenRotation(a.transform.FindChild("btnLockRotation").gameObject, true);
            });

            // Music clones are moved only when MusicMainMenu exists, and they take
            // MusicCollection's local y so they sit level with it.
            if (LstGO.MusicMainMenu != null)
            {
                LstGO.MusicCollectionCloned.ToList().ForEach(a =>
                {
                    a.transform.SetParent(LstGO.MusicMenu.transform);
                    a.transform.localPosition = new Vector3(Screen.width / 2, LstGO.MusicCollection.transform.localPosition.y);
                });
            }
        }

        public static AudioSource PlayerCharacterSounds
        {
            get
            {
                // Prefers a player AudioSource that is not playing, so a new sound does not cut
                // off one in progress; when all are busy it falls back to GetRandomRange(0) over
                // all of them.
                AudioSource sound = LstGO.PlayerCharacter.GetComponents<AudioSource>().Where(a => !a.isPlaying).FirstOrDefault();
                if (sound == null) { return LstGO.PlayerCharacter.GetComponents<AudioSource>().GetRandomRange(0); }
                return sound;
            }
        }

        public static BackgroundSounds GetBGSounds
        {
            get { return GameObject.Find("CityTerrain").GetComponent<BackgroundSounds>(); }
        }

        public static TerrainData GetTerrainSize
        {
            get
            {
                return GameObject.Find("CityTerrain").GetComponent<Terrain>().terrainData;
            }
        }

        public static void ResetPosition(int addYPost)
        {
            // Rounds the current height before adding the offset: y 12.6 with addYPost 5 becomes
            // 13 + 5 = 18, while x and z stay as they are.
            LstGO.PlayerCharacter.transform.position = new Vector3(LstGO.PlayerCharacter.transform.position.x, Mathf.RoundToInt(LstGO.PlayerCharacter.transform.position.y) + addYPost, LstGO.PlayerCharacter.transform.position.z);
            // The player turns back to the identity rotation, and the Cardboard recenter follows
            // so the view matches.
            LstGO.PlayerCharacter.transform.rotation = Quaternion.identity;
            Cardboard.SDK.Recenter();
        }

        public static void PlayAISound(List<AudioClip> clp, GameObject enemy, bool isStopPlayingSound = false)
        {
            try
            {
                AudioSource sound = PlayerCharacterSounds;
                if (isStopPlayingSound) { sound.Stop(); }
                // Plays only when the source is idle, there is at least one clip, the enemy is
                // within 300 units of the player and its CharacterController is enabled.
                if (!sound.isPlaying && clp.Count() > 0 && Vector3.Distance(LstGO.PlayerCharacter.transform.position, enemy.transform.position) <= 300 && enemy.GetComponent<CharacterController>().enabled)
                {
                    sound.clip = clp.ChooseSoundsNotPlayed();
                    // A clip whose name matches the last one played is assigned but not started,
                    // so the same clip is not heard twice in a row.
                    if (PrevAudioClip != sound.clip.name)
                    {
                        sound.volume = 0.4f;
                        sound.Play();
                        PrevAudioClip = sound.clip.name;
                    }
                }
            }
            catch (Exception e) { }
        }

        public static string GetCurrentScene
        {
            get { return SceneManager.GetActiveScene().name.ToUpper(); }
        }

        public static bool IsMainCharacterMelee { get; set; }

        public static void GoDown(GameObject obj)
        {
            Ray ray = new Ray(obj.transform.position, Vector3.down);

            // Casts down up to 1000 units and keeps only hits on the object named CityTerrain, so
            // an object already below the terrain surface, or farther than 1000 units above it, is
            // left where it is.
            IEnumerable<RaycastHit> hit = Physics.RaycastAll(ray, 1000).ToList().Where(a => a.collider != null && a.collider.gameObject.name == "CityTerrain");
            if (hit != null && hit.Count() > 0)
            { obj.transform.position = new Vector3(obj.transform.position.x, hit.FirstOrDefault().point.y, obj.transform.position.z); }
        }

        public static bool MenuShown
        {
            get
            {
                bool isMusicMainMenu = false;
                // Alpha must equal 1 exactly, so a menu mid-fade at 0.5 counts as hidden; the
                // music menu is checked only when it exists.
                if(LstGO.MusicMainMenu != null) { isMusicMainMenu = LstGO.MusicMainMenu.GetComponent<CanvasGroup>().alpha == 1; }
                return (LstGO.ControlsToBind.GetComponent<CanvasGroup>().alpha == 1 || isMusicMainMenu);
            }
        }

        public static bool IsAndroid
        { get { return Application.platform == RuntimePlatform.Android; } }

        public static Vector3 GetMainCharacterPositionDefHeight
        {
            get { return new Vector3(LstGO.PlayerCharacter.transform.position.x, cityTerrainHeight, LstGO.PlayerCharacter.transform.position.z); }
        }

        public static Vector3 ForwardObject(GameObject src, GameObject dest, float randoms = 0)
        {
            try
            {
                // Targets dest's x and z, each passed to RangeIncDec with bounds of minus and plus
                // randoms, at src's own height, so LookAt on the result turns src without tilting
                // it; any exception returns Vector3.forward.
                return new Vector3(ExtMet.RangeIncDec(dest.transform.position.x, randoms * -1, randoms), src.transform.position.y, ExtMet.RangeIncDec(dest.transform.position.z, randoms * -1, randoms));
            }
            catch (Exception e) { return Vector3.forward; }
        }

        public static Vector3 BackObject(GameObject src, GameObject dest, float randoms = 0)
        {
            return new Vector3(ExtMet.RangeIncDec(dest.transform.position.x * -1, randoms * -1, randoms), src.transform.position.y, ExtMet.RangeIncDec(dest.transform.position.z * -1, randoms * -1, randoms));
        }

        public static void HideScreenRotation(GameObject go, bool isHide)
        {
            // Hiding makes the button transparent and unclickable and shows every label tagged
            // CurrentProfileLabels; showing does the opposite and sets the text to "Lock Rotation"
            // or "Unlock Rotation" from LockOrientation.
            go.GetComponent<CanvasRenderer>().SetAlpha(isHide ? 0 : 1);
            go.GetComponent<Button>().enabled = !isHide;
            GameObject.FindGameObjectsWithTag("CurrentProfileLabels").ToList().ForEach(a => { a.GetComponent<CanvasRenderer>().SetAlpha(isHide ? 1 : 0); a.GetComponent<Text>().enabled = isHide; });
            go.GetComponentInChildren<Text>().text = isHide ? string.Empty : (LockOrientation ? "Unlock" : "Lock") + " Rotation";
        }

        public static bool LockOrientation;

        public static void ShareWithFriends(string msg, string img)
        {
            // Shares a fixed link and title, with msg as the description and img as the picture
            // address; the result goes to ShareResultsCallBack.
            FB.ShareLink(new System.Uri("http://www.app-news.example/Account/SelectedBlog/BelroLio-app---Android-IPhone-IPad-or-Tablets-79"), "BelroLio - In  Android Google Play or IPhone App Store", msg, new System.Uri(img), ShareResultsCallBack);
        }

        private static void ShareResultsCallBack(IResult result)
        {
            // Any non-empty raw result from the share call earns 5 points.
            if(!string.IsNullOrEmpty(result.RawResult))
            {
                CharacterSetter.AddPoints(5);
            }
        }
    }
}
