using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;

namespace DefItems{
	/// <summary>
	/// Saved player data.
	/// </summary>
	[Serializable]
	internal class PlayerFile{
		/// <summary>
		/// SaveProfile writes these fields and LoadProfile reads them. Existing .dat files were
		/// written with these field names, so renaming one breaks reading them.
		/// </summary>
		public string FacebookProfileID;
		public int MaxHealth;
		public int EnemiesKilled;
		public int FriendliesKilled;
		public int PointsRemaining;
		public int CharacterType;
		public int WeaponLeft;
		public int WeaponRight;
	}

	/// <summary>
	/// Only lets the saved player data type be read back.
	/// </summary>
	internal sealed class PlayerFileBinder : SerializationBinder{
		/// <summary>
		/// Any type other than PlayerFile throws here. LoadProfile's catch then treats the file as
		/// bad and deletes it.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName){
			if (typeName == typeof(PlayerFile).FullName)
				return typeof(PlayerFile);
			throw new SerializationException("Unexpected type in profile: " + typeName);
		}
	}

	/// <summary>
	/// Aux extension methods.
	/// </summary>
	public static class ExtMet{
		/// <summary>
		/// Checks whether a file exists at the web address.
		/// </summary>
		/// <returns><c>true</c>, if the file exists and is not empty, <c>false</c> otherwise.</returns>
		/// <param name="uri">URI.</param>
		public static bool WebFileExists(this string uri){
			long lngLen = -1;
			
			// HEAD fetches headers only. GetResponse blocks until the server answers, and any
			// exception makes the result false.
			var webRequest = WebRequest.Create(uri);
			webRequest.Method = "HEAD";
			WebResponse webResponse = null;
			try{
				webResponse = webRequest.GetResponse();
			}catch{
				webResponse = null;
			}
			
			if (webResponse != null) {
				string lngLenStr = webResponse.Headers.Get("Content-Length");
				// TryParse sets 0 when Content-Length is missing or unreadable, so an unsized or
				// zero-length resource also reports false.
				long.TryParse (lngLenStr, out lngLen);
				webResponse.Close();
			}
			return lngLen != -1 && lngLen > 0;
		}
		/// <summary>
		/// Formats the path.
		/// </summary>
		/// <returns>The path.</returns>
		/// <param name="curPath">Current path.</param>
		public static string FormatPath(this string curPath){
			// Null or empty falls back to persistentDataPath. Slashes are trimmed from both ends
			// and exactly one "/" is appended. "C:\data\" gives "C:/data/" and "/var/x" gives
			// "var/x/".
			return (((curPath ?? string.Empty) == string.Empty) ? Application.persistentDataPath : curPath).Trim(new[]{'/', '\\'}).Replace("\\", "/") + "/";  
		}
		/// <summary>
		/// Formats the www file.
		/// </summary>
		/// <returns>The www file.</returns>
		/// <param name="curPath">Current path.</param>
		public static string ToWWWFile(this string curPath){
			return (Application.platform == RuntimePlatform.Android ? "file:///" : "file://") + curPath.Trim(new[]{'/', '\\'}).Replace("\\", "/");
		}

		/// <summary>
		/// Checks whether the value is one of the items.
		/// </summary>
		/// <returns><c>true</c>, if the value is in the items, <c>false</c> otherwise.</returns>
		/// <param name="curVal">Current value.</param>
		/// <param name="itms">Items.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public static bool IsIn<T>(this T curVal, params T[] itms)
		{
			// Uses default equality. An empty item list gives false.
			return itms.Contains(curVal);
		}
		/// <summary>
		/// Chooses the sounds not played.
		/// </summary>
		/// <returns>The sounds not played.</returns>
		/// <param name="curLst">Current lst.</param>
		public static AudioClip ChooseSoundsNotPlayed(this List<AudioClip> curLst){
			// lst is deferred, so after the reset below it is evaluated again and sees every clip
			// of this list. Played names are shared by all lists, so a same-named clip in another
			// list counts as played. Returns the first unplayed clip in list order.
			var lst = curLst.Where(a => !LstSoundsPlayed.Contains(a.name));
			if (lst.Count () <= 0) {
				// Only this list's names are cleared. Other lists keep their played history.
				curLst.Where (b => LstSoundsPlayed.Contains (b.name)).ToList ().ForEach (a => LstSoundsPlayed.Remove (a.name));
			}
			LstSoundsPlayed.Add(lst.FirstOrDefault().name);
			return lst.FirstOrDefault();
		}
		/// <summary>
		/// Gets the random range.
		/// </summary>
		/// <returns>The random range.</returns>
		/// <param name="curLst">Current lst.</param>
		/// <param name="startIdx">Start index.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public static T GetRandomRange<T>(this List<T> curLst, int startIdx = 0){
			// startIdx lets leading entries be left out of the pick.
			return curLst[UnityEngine.Random.Range (startIdx, curLst.Count ())];
		}
		/// <summary>
		/// Gets the random range.
		/// </summary>
		/// <returns>The random range.</returns>
		/// <param name="curLst">Current lst.</param>
		/// <param name="startIdx">Start index.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public static T GetRandomRange<T>(this T[] curLst, int startIdx = 0){
			return curLst[UnityEngine.Random.Range (startIdx, curLst.Count ())];
		}
		/// <summary>
		/// Ranges the inc dec.
		/// </summary>
		/// <returns>The inc dec.</returns>
		/// <param name="curVal">Current value.</param>
		/// <param name="minVal">Minimum value.</param>
		/// <param name="maxVal">Max value.</param>
		public static int RangeIncDec(this int curVal, int minVal, int maxVal){
			// Unity's int Range excludes the upper bound, so 10.RangeIncDec(-2, 3) gives 8 to 12.
			return UnityEngine.Random.Range (curVal + minVal, curVal + maxVal);
		}
		/// <summary>
		/// Ranges the inc dec.
		/// </summary>
		/// <returns>The inc dec.</returns>
		/// <param name="curVal">Current value.</param>
		/// <param name="minVal">Minimum value.</param>
		/// <param name="maxVal">Max value.</param>
		public static float RangeIncDec(this float curVal, float minVal, float maxVal){
			// The float overload includes the upper bound, so 1.5f.RangeIncDec(-0.5f, 0.5f) gives
			// 1.0 to 2.0.
			return UnityEngine.Random.Range (curVal + minVal, curVal + maxVal);
		}
		/// <summary>
		/// The list sounds played.
		/// </summary>
		public static List<string> LstSoundsPlayed = new List<string>();
	}
	/// <summary>
	/// Character setter.
	/// </summary>
	public static class CharacterSetter{
		/// <summary>
		/// Holds AI objects whose nearest target is the player. GetAINearestEnemy fills and prunes
		/// it, and GetPlayerNearestEnemy reads it.
		/// </summary>
		static List<GameObject> lstEnemies = new List<GameObject>();
		/// <summary>
		/// The current near enemy.
		/// </summary>
		public static GameObject CurrentNearEnemy;
		/// <summary>
		/// The current melee damage.
		/// </summary>
		public static int CurrentMeleeDamage;

		/// <summary>
		/// Loads the profile.
		/// </summary>
		public static void LoadProfile(){
			// There is one file per profile ID. A missing file leaves PlayerProfile as it is. Any
			// failure while reading deletes the file, so the next load finds none.
			string destination = Application.persistentDataPath + "/" + PlayerProfile.FacebookProfileID + ".dat";
			try{
				if (File.Exists(destination)){
					PlayerFile thisPlayer;
					using (FileStream file = File.Open(destination, FileMode.Open)){
						BinaryFormatter bf = new BinaryFormatter();
						bf.Binder = new PlayerFileBinder();
						thisPlayer = (PlayerFile)bf.Deserialize(file);
					}

					PlayerProfile.EnemiesKilled = thisPlayer.EnemiesKilled;
					PlayerProfile.FacebookProfileID = thisPlayer.FacebookProfileID;
					PlayerProfile.FriendliesKilled = thisPlayer.FriendliesKilled;
					// MaxHealth is floored at 200, so a saved 150 loads as 200 and 350 stays 350.
					// Health is not saved and always starts full.
					PlayerProfile.MaxHealth = Math.Max(thisPlayer.MaxHealth, 200);
					PlayerProfile.Health = PlayerProfile.MaxHealth;
					PlayerProfile.PointsRemaining = thisPlayer.PointsRemaining;
					PlayerProfile.CharacterType = thisPlayer.CharacterType;
					PlayerProfile.WeaponLeft = thisPlayer.WeaponLeft;
					PlayerProfile.WeaponRight = thisPlayer.WeaponRight;
				}
			}catch{
				if (File.Exists(destination)){
					File.Delete(destination);
				}
			}
		}
		/// <summary>
		/// Saves the profile.
		/// </summary>
		public static void SaveProfile(){
			BinaryFormatter bf = new BinaryFormatter();
			// Writes the same PlayerFile fields LoadProfile reads back. The current Health is not
			// stored.
			string destination = Application.persistentDataPath + "/" + PlayerProfile.FacebookProfileID + ".dat";
			FileStream file = File.Open(destination, FileMode.OpenOrCreate);

			PlayerFile thisPlayer = new PlayerFile();
			thisPlayer.EnemiesKilled = PlayerProfile.EnemiesKilled;
			thisPlayer.FacebookProfileID = PlayerProfile.FacebookProfileID;
			thisPlayer.FriendliesKilled = PlayerProfile.FriendliesKilled;
			thisPlayer.PointsRemaining = PlayerProfile.PointsRemaining;
			thisPlayer.MaxHealth = PlayerProfile.MaxHealth;
			thisPlayer.CharacterType = PlayerProfile.CharacterType;
			thisPlayer.WeaponLeft = PlayerProfile.WeaponLeft;
			thisPlayer.WeaponRight = PlayerProfile.WeaponRight;

			bf.Serialize(file, thisPlayer);
			file.Close();
		}

		/// <summary>
		/// Gets the AI near nearest enemy.
		/// </summary>
		/// <returns>The AI near nearest enemy.</returns>
		/// <param name="anim">Animator.</param>
		/// <param name="Distance">Distance.</param>
		/// <param name="deadActionStatus">Dead action status.</param>
		public static GameObject GetAINearestEnemy(Animator anim, float Distance, float deadActionStatus){
			// The search is skipped only when this AI is in the dead status and has no life left.
			// Either condition alone still lets it search.
			if (anim.GetInteger ("ActionStatus") != deadActionStatus || anim.GetInteger ("CurrentLife") > 0) {
				var enemies = LstGO.FindGOWithTagLsts (anim.gameObject.GetComponent<AIConfigure>().EnemiesTag);
				// Candidates must be within Distance and pass the same alive test.
				var inRange = enemies.Where (a => Vector3.Distance (anim.transform.position, a.transform.position) < Distance && (a.GetComponent<Animator> ().GetInteger ("ActionStatus") != deadActionStatus || a.GetComponent<Animator>().GetInteger("CurrentLife") > 0)).ToList ();
				var nearObj = inRange.OrderBy ((a) => Vector3.Distance (anim.transform.position, a.transform.position)).FirstOrDefault ();
				// The player is matched by name. Registering here is what makes this AI visible to
				// GetPlayerNearestEnemy. Any other nearest target, or none, unregisters it.
				if (nearObj != null && nearObj.name == LstGO.PlayerCharacter.name) {
					CharacterSetter.AddEnemy (anim.gameObject);
				} else {
					CharacterSetter.RemoveEnemy (anim.gameObject);
				}
				return nearObj;
			}
			return null;
		}
		/// <summary>
		/// Gets the player nearest enemy.
		/// </summary>
		/// <returns>The player nearest enemy.</returns>
		/// <param name="Distance">Distance.</param>
		public static GameObject GetPlayerNearestEnemy(float Distance){
			try {
			// Destroyed and dead entries are pruned before the search. Any exception yields null
			// instead of propagating.
			lstEnemies.RemoveAll((a)=>a == null || a.GetComponent<Animator>().GetInteger("CurrentLife")<=0);
			var inRange = lstEnemies.Where (a => Vector3.Distance (LstGO.PlayerCharacter.transform.position, a.transform.position) < Distance && a.GetComponent<Animator> ().GetInteger ("CurrentLife") > 0).ToList ();
				return inRange.OrderBy ((a) => Vector3.Distance (LstGO.PlayerCharacter.transform.position, a.transform.position)).FirstOrDefault ();
			} catch (Exception) {
			  return null;		
			}
		}
		/// <summary>
		/// Adds the enemy.
		/// </summary>
		/// <param name="obj">Object.</param>

		public static void AddEnemy(GameObject obj)
		{
			// Each object is kept at most once.
			if (!lstEnemies.Contains (obj)) {
				lstEnemies.Add (obj);
			}
		}
		/// <summary>
		/// Removes the enemy.
		/// </summary>
		/// <param name="obj">Object.</param>

		public static void RemoveEnemy(GameObject obj)
		{
			if (lstEnemies.Contains (obj)) {
				lstEnemies.Remove (obj);
			}
		}
		
		/// <summary>
		/// Changes the clothes.
		/// </summary>
		/// <param name="idx">Index.</param>
		public static void ChangeClothes(int idx){
			// Index 0 maps to type 3 for a female player. The dropdown still shows idx, not the
			// mapped type.
			PlayerProfile.CharacterType = idx == 0 && !PlayerProfile.IsMale ? 3 : idx;
			GameObject.Find("drpWear").GetComponent<Dropdown>().value = idx;
			var humanConfig = LstGO.PlayerCharacter.GetComponent<HumanConfigure> ();

			if (humanConfig.characters != null && humanConfig.characters.Count() > 0) {
				// Weapons are detached first so that deactivating the old character does not
				// deactivate them. They are reattached to the new character's shoulders below.
				LstGO.WeaponLeft.transform.SetParent (null);
				LstGO.WeaponRight.transform.SetParent (null);
				humanConfig.characters.ToList().ForEach ((p) => p.SetActive (false));
				// characters, LeftShoulder, RightShoulder, characterSpeeds and jumpPowers are all
				// indexed by CharacterType, so each needs an entry for types 0 to 3.
				humanConfig.characters [PlayerProfile.CharacterType].SetActive (true);
				LstGO.PlayerCharacter.GetComponent<Animator> ().avatar = humanConfig.characters [PlayerProfile.CharacterType].GetComponent<Animator> ().avatar;

				// Without Spines the weapons stay unparented.
				if (LstGO.CardboardMain.GetComponent<VRModeEnabled> ().Spines != null) {
					LstGO.WeaponLeft.transform.SetParent (humanConfig.LeftShoulder [PlayerProfile.CharacterType].transform);
					LstGO.WeaponRight.transform.SetParent (humanConfig.RightShoulder [PlayerProfile.CharacterType].transform);
					switch (PlayerProfile.CharacterType) {
					case 0:
						// Types 0 and 3 place the weapons far below the shoulder, out of view.
						LstGO.WeaponLeft.transform.localPosition = new Vector3 (0, -10000, -1.7f);
						LstGO.WeaponRight.transform.localPosition = new Vector3 (0, -10000, -1.7f);
						break;
					case 1:
							LstGO.WeaponLeft.transform.localPosition = new Vector3 (0, 1.0f, -1.7f);
						LstGO.WeaponRight.transform.localPosition = new Vector3 (0, 1.0f, -1.7f);
						break;
					case 2:
						LstGO.WeaponLeft.transform.localPosition = new Vector3 (0.5f, 1.35f, -1.2f);
						LstGO.WeaponRight.transform.localPosition = new Vector3 (-0.5f, 1.35f, -1.2f);
						break;
					case 3:
						LstGO.WeaponLeft.transform.localPosition = new Vector3 (0, -10000, -1.7f);
						LstGO.WeaponRight.transform.localPosition = new Vector3 (0, -10000, -1.7f);
						break;
					}
				}

				LstGO.PlayerCharacter.GetComponent<ThirdPersonCharacter> ().ChangeSpeed (humanConfig.characterSpeeds[PlayerProfile.CharacterType]);
				LstGO.PlayerCharacter.GetComponent<ThirdPersonCharacter> ().ChangeJump (humanConfig.jumpPowers[PlayerProfile.CharacterType]);
			}
		}
		
		/// <summary>
		/// Selects the left weapon.
		/// </summary>
		/// <param name="idx">Index.</param>
		public static void SelLeftWeapon(int idx){
			// Exactly one of the four meshes shows for idx 1 to 4. Idx 0 or any other value hides
			// all of them.
			GameObject.Find("archtronicLeft").GetComponent<Renderer>().enabled = idx==1;
			GameObject.Find("maulerLeft").GetComponent<Renderer>().enabled = idx==2;
			GameObject.Find("hellwailerLeft").GetComponent<Renderer>().enabled = idx==3;
			GameObject.Find("fireSleetLeft").GetComponent<Renderer>().enabled = idx==4;
			
			PlayerProfile.WeaponLeft = idx;
			GameObject.Find("drpLeftWeapon").GetComponent<Dropdown> ().value = idx;
		}
		/// <summary>
		/// Selects the right weapon.
		/// </summary>
		/// <param name="idx">Index.</param>
		public static void SelRightWeapon(int idx){
			GameObject.Find("archtronicRight").GetComponent<Renderer>().enabled = idx==1;
			GameObject.Find("maulerRight").GetComponent<Renderer>().enabled = idx==2;
			GameObject.Find("hellwailerRight").GetComponent<Renderer>().enabled = idx==3;
			GameObject.Find("fireSleetRight").GetComponent<Renderer>().enabled = idx==4;
			
			PlayerProfile.WeaponRight = idx;
			GameObject.Find("drpRightWeapon").GetComponent<Dropdown> ().value = idx;
		}

		#region set values

		/// <summary>
		/// Gets or sets the player life.
		/// </summary>
		/// <value>The player life.</value>
		public static int PlayerLife{
			get{
				return PlayerProfile.Health;
			}
			// The value is not clamped. The animator's CurrentLife and the HUD get the raw value,
			// and neither is updated when there is no player character.
			set{
				PlayerProfile.Health = value;
				if (LstGO.PlayerCharacter != null) {
					if (LstGO.PlayerCharacter.GetComponent<Animator> () != null)
						LstGO.PlayerCharacter.GetComponent<Animator> ().SetInteger ("CurrentLife", PlayerProfile.Health);
					if (GameObject.Find ("CurrentLife") != null)
						GameObject.Find ("CurrentLife").GetComponent<Text> ().text = "Life: " + PlayerProfile.Health.ToString ();
				}
			}
		}

		/// <summary>
		/// Adds the friendlies killed.
		/// </summary>
		/// <param name="counter">Counter.</param>
		public static void AddFriendliesKilled(int counter)	{
			PlayerProfile.FriendliesKilled += counter;
			if (GameObject.Find("FriendliesKilled") != null)
				GameObject.Find("FriendliesKilled").GetComponent<Text>().text = "Friendlies Killed: " + PlayerProfile.FriendliesKilled.ToString();
		}

		/// <summary>
		/// Adds the enemies killed.
		/// </summary>
		/// <param name="counter">Counter.</param>
		public static void AddEnemiesKilled(int counter)	{
			PlayerProfile.EnemiesKilled += counter;
			if (GameObject.Find("EnemiesKilled") != null)
				GameObject.Find("EnemiesKilled").GetComponent<Text>().text = "Enemies Killed: " + PlayerProfile.EnemiesKilled.ToString();
		}

		/// <summary>
		/// Adds the points.
		/// </summary>
		/// <param name="counter">Counter.</param>
		public static void AddPoints(int counter)	{
			// counter may be negative, since a friendly kill passes -1. The HUD labels this total
			// "Points Earned".
			PlayerProfile.PointsRemaining += counter;
			if (GameObject.Find("PointsRemaining") != null)
				GameObject.Find("PointsRemaining").GetComponent<Text>().text = "Points Earned: " + PlayerProfile.PointsRemaining.ToString();
		}
		#endregion

		#region Mecanics
		/// <summary>
		/// Makes the attack.
		/// </summary>
		/// <param name="animator">Animator.</param>
		/// <param name="enemy">Enemy.</param>
		/// <param name="actionStatus">Action status.</param>
		/// <param name="hitStatus">Hit status.</param>
		/// <param name="addForce">If set to <c>true</c> add force.</param>
		public static void MakeAttack(Animator animator, GameObject enemy, int actionStatus, int hitStatus, bool addForce){
			// Acts only on entering the attack status, so calling it every frame lands one hit per
			// attack.
			if (animator.GetInteger ("ActionStatus") != actionStatus) {
				animator.transform.LookAt(GS.ForwardObject(animator.gameObject, enemy));
				animator.SetInteger ("ActionStatus", actionStatus);
				animator.SetFloat ("ActionLevel", GS.GetRndRange(1.0f, animator.GetFloat ("MaxFight")));
				// Only attackers without a ShootWeapon deal damage here, by setting the target's
				// hit status and CurrentHit directly.
				if (animator.gameObject.GetComponent<AIConfigure>().ShootWeapon == null) {
					enemy.GetComponent<Animator> ().SetInteger ("ActionStatus", hitStatus);
					enemy.GetComponent<Animator> ().SetInteger ("CurrentHit", animator.gameObject.GetComponent<AIConfigure>().AttackDamage);
					if (addForce) {
						// Applies a force of 100 along the direction from the enemy toward the
						// attacker.
						enemy.GetComponent<Rigidbody> ().AddForce ((animator.gameObject.transform.position - enemy.transform.position).normalized * 100.0f);
					}
					GS.PlayAISound (animator.gameObject.GetComponent<AIConfigure>().SoundAttack.ToList (), animator.gameObject);
				}
			}
		}

		/// <summary>
		/// Does the random actions.
		/// </summary>
		/// <param name="animator">Animator.</param>
		/// <param name="actionStatus">Action status.</param>
		public static void DoRandomActions(Animator animator, int actionStatus = (int)cs.Walking){
			// Unlike MakeAttack, this sets the status and plays a walk sound on every call.
			animator.SetInteger ("ActionStatus", actionStatus);
			animator.SetFloat ("ActionLevel", GS.GetRndRange(1.0f, animator.GetFloat ("MaxAI")));
			GS.PlayAISound (animator.gameObject.GetComponent<AIConfigure>().SoundWalk.ToList (), animator.gameObject);
		}
		/// <summary>
		/// Retreat the specified animator, enemy and actionStatus.
		/// </summary>
		/// <param name="animator">Animator.</param>
		/// <param name="enemy">Enemy.</param>
		/// <param name="actionStatus">Action status.</param>
		public static void Retreat(Animator animator, GameObject enemy, int actionStatus){
			animator.SetInteger ("ActionStatus", actionStatus);
			animator.transform.LookAt(GS.BackObject(animator.gameObject, enemy));
			animator.SetFloat ("ActionLevel", GS.GetRndRange(1.0f, animator.GetFloat ("MaxRetreat")));
			GS.PlayAISound (animator.gameObject.GetComponent<AIConfigure>().SoundWalk.ToList (), animator.gameObject);
		}
		/// <summary>
		/// Gets the hit.
		/// </summary>
		/// <param name="animator">Animator.</param>
		/// <param name="actionStatus">Action status.</param>
		public static void GetHit(Animator animator, int actionStatus){
			// A gun hit replays the reaction even when already in the hit status. Clearing the
			// flag makes each gun hit play once. This method never sets ActionStatus itself.
			if (animator.GetInteger ("ActionStatus") != actionStatus || animator.gameObject.GetComponent<AIConfigure>().isHitByGun) {
				animator.gameObject.GetComponent<AIConfigure>().isHitByGun = false;
				animator.SetFloat ("ActionLevel", GS.GetRndRange(1.0f, animator.GetFloat ("MaxHit")));
				GS.PlayAISound (animator.gameObject.GetComponent<AIConfigure>().SoundHit.ToList (), animator.gameObject);
			}
			// Because HitByMain is cleared here, a kill is credited only if MakeDead runs before
			// this.
			animator.SetBool ("HitByMain", false);
		}

		/// <summary>
		/// Makes the collapse.
		/// </summary>
		/// <param name="animator">Animator.</param>
		/// <param name="actionStatus">Action status.</param>
		public static void MakeCollapse(Animator animator, int actionStatus){
			// Runs once per collapse, and only while life remains.
			if (animator.GetInteger ("ActionStatus") != actionStatus && animator.GetInteger ("CurrentLife") > 0) {
				animator.SetInteger ("ActionStatus", actionStatus);
				animator.SetFloat ("ActionLevel", GS.GetRndRange(1.0f, animator.GetFloat ("MaxCollapse")));
				GS.PlayAISound (animator.gameObject.GetComponent<AIConfigure>().SoundDead.ToList (), animator.gameObject);
			}
		}
		/// <summary>
		/// Makes the dead.
		/// </summary>
		/// <param name="animator">Animator.</param>
		/// <param name="actionStatus">Action status.</param>
		public static void MakeDead(Animator animator, int actionStatus){
			if (animator.GetInteger ("ActionStatus") != actionStatus){ 
				animator.SetInteger ("ActionStatus", actionStatus);
				animator.SetFloat ("ActionLevel", GS.GetRndRange(1.0f, animator.GetFloat ("MaxDeath")));
				// -1000 makes every CurrentLife > 0 check fail for this object.
				animator.SetInteger ("CurrentLife", -1000);
				GS.PlayAISound (animator.gameObject.GetComponent<AIConfigure>().SoundDead.ToList (), animator.gameObject);
				// Only kills by the player score. A Human counts as friendly and costs a point,
				// Armies earn 2, and anything else earns 1. The flag is cleared so the kill is not
				// counted twice.
				if (animator.GetBool ("HitByMain")) {
				if (animator.gameObject.tag == "Human") {
					AddFriendliesKilled (1);
					AddPoints (-1);
				} else if (animator.gameObject.tag == "Armies") {
					AddEnemiesKilled (1);
					AddPoints (2);
				} else {
					AddEnemiesKilled (1);
					AddPoints (1);
				}
				animator.SetBool ("HitByMain", false);
			}
		}
		}
		/// <summary>
		/// Gives the life.
		/// </summary>
		/// <param name="obj">Object.</param>
		public static void GiveLife(GameObject obj){
			// Resetting ActionStatus to Idling lets MakeDead and MakeCollapse fire again for this
			// object.
			obj.GetComponent<Animator> ().SetInteger ("CurrentLife", obj.GetComponent<AIConfigure>().Life);
			obj.GetComponent<Animator> ().SetInteger ("ActionStatus", (int)cs.Idling);
			obj.GetComponent<Animator> ().SetFloat ("ActionLevel", 1);
			if (obj.GetComponent<CharacterController>() != null)
				obj.GetComponent<CharacterController> ().enabled = true;
			obj.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
		}
		#endregion
	}
}
