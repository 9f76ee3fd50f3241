/*
 * Looks up scene objects by name or tag for the rest of the game. Nothing is cached: each property
 * calls GameObject.Find again, which finds only active objects, so a hidden object reads as null
 * and callers such as GS.MenuShown check for that. The tag helpers gather objects from several
 * tags into one list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace DefItems
{
    public static class LstGO
    {
        public static GameObject drpOption
        { get { return GameObject.Find("drpOption"); } }

        public static GameObject Menu
        { get { return GameObject.Find("Menu"); } }

        public static GameObject CurrentLife
        { get { return GameObject.Find("CurrentLife"); } }

        public static GameObject btnLockRotation
        { get { return GameObject.Find("btnLockRotation"); } }

        public static GameObject btnLogin
        { get { return GameObject.Find("btnLogin"); } }

        public static GameObject MenuCollection
        { get { return GameObject.Find("MenuCollection"); } }

        public static GameObject MusicCollection
        { get { return GameObject.Find("MusicCollection"); } }

        /// <summary>
        /// Clones are found by tag rather than by name, so every copy is returned, and an empty
        /// array comes back when none exist.
        /// </summary>
        public static GameObject[] MenuCollectionCloned
        { get { return GameObject.FindGameObjectsWithTag("MenuCollectionCloned"); } }

        public static GameObject[] MusicCollectionCloned
        { get { return GameObject.FindGameObjectsWithTag("MusicCollectionCloned"); } }

        public static GameObject ControlsToBind
        { get { return GameObject.Find("ControlsToBind"); } }

        public static GameObject MusicMainMenu
        { get { return GameObject.Find("MusicMainMenu"); } }

        public static GameObject MusicMenu
        { get { return GameObject.Find("MusicMenu"); } }

        public static GameObject CurrentTarget
        { get { return GameObject.Find("CurrentTarget"); } }

        public static GameObject WeaponLeft
        { get { return GameObject.Find("WeaponLeft"); } }

        public static GameObject WeaponRight
        { get { return GameObject.Find("WeaponRight"); } }

        public static GameObject CardboardMain
        { get { return GameObject.Find("CardboardMain"); } }

        public static GameObject CurrentAction
        { get { return GameObject.Find("CurrentAction"); } }
        
        public static GameObject btnShareToFB
        { get { return GameObject.Find("btnShareToFB"); } }

        public static GameObject drpWear
        { get { return GameObject.Find("drpWear"); } }

        public static GameObject drpLeftWeapon
        { get { return GameObject.Find("drpLeftWeapon"); } }

        public static GameObject drpRightWeapon
        { get { return GameObject.Find("drpRightWeapon"); } }

        /// <summary>
        /// Prefers the object named MainCharacter and falls back to Human; when neither is active
        /// the result is null.
        /// </summary>
        public static GameObject PlayerCharacter
        { get { return (GameObject.Find("MainCharacter") != null) ? GameObject.Find("MainCharacter") : GameObject.Find("Human"); } }
        
        public static GameObject JoyStick
        { get { return GameObject.Find("MobileSingleStickControl"); } }

        public static List<GameObject> FindGOWithTagLsts(params string[] tags)
        {
            List<GameObject> lst = new List<GameObject>();
            // Results are appended tag by tag, so passing the same tag twice lists its objects
            // twice; FindGameObjectsWithTag throws for a tag that is not defined in the project.
            tags.ToList().ForEach(a => lst.AddRange(GameObject.FindGameObjectsWithTag(a)));
            return lst;
        }

        /// <summary>
        /// Adds each object's own component, or else the first one found in its children, so each
        /// object is listed once.
        /// </summary>
        public static List<T> FindGOWithTagLstAndType<T>(params string[] tags)
        {
            // Objects with no T on themselves or on any child are skipped; as with
            // FindGOWithTagLsts, a repeated tag repeats its objects.
            List<T> lst = new List<T>();
            // GetComponentInChildren checks the object first, so the second pass takes only objects
            // that the first one left out.
            tags.ToList().ForEach(a => { lst.AddRange(GameObject.FindGameObjectsWithTag(a).Where(b => (b.GetComponent<T>() != null)).Select(c => c.GetComponent<T>())); lst.AddRange(GameObject.FindGameObjectsWithTag(a).Where(b => (b.GetComponent<T>() == null && b.GetComponentInChildren<T>() != null)).Select(c => c.GetComponentInChildren<T>())); });
            return lst;
        }
    }
}
