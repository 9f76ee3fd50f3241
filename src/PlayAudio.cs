/*
 * Plays a playlist of audio clips through two AudioSource components, giving the next clip to the
 * idle source while the other plays. Each clip's name holds its file path or URL, so the names are
 * how clips are saved, matched and removed. The list is saved as lines of paths in a file per
 * category and profile, and read back with LoadMusicList. SearchFiles builds a file browser of
 * buttons that add clips, and ChangeOption either opens that browser or lists the playlist as
 * buttons that remove clips. Start must add both sources before InitializeMusicList, because
 * Player and NextPlayer index the component array at 0 and 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityStandardAssets.Characters.ThirdPerson;
using DefItems;

/// <summary>
/// This class stores the various audio sources and files and plays them
/// when called. This includes both streaming data or local data.
/// </summary>
public class PlayAudio : MonoBehaviour
{
    public GameObject obj;
    public AudioClip initAudioClip;
    public string url;
    public GameObject buttonGO;
    public GameObject fileList;
    public string musicCategory;
    /// <summary>
    /// Comma-separated extensions. SearchFiles splits them and compares in lower case, so ".MP3"
    /// also matches.
    /// </summary>
    private const string extLst = ".mp3,.wav,.ogg,.3gp,.mp4";
    /// <summary>
    /// The playlist. initAudioClip is found again only by its name.
    /// </summary>
    private List<AudioClip> source = new List<AudioClip>();
    /// <summary>
    /// After PlaySong, the index of the clip already given to NextPlayer.
    /// </summary>
    private int currentTrack;
    /// <summary>
    /// Time.time at which the playing clip ends; Update starts the next clip once this has passed.
    /// </summary>
    private float curTime;
    /// <summary>
    /// 0 or 1, the index of the current AudioSource component.
    /// </summary>
    private int curAudioSrc;
    /// <summary>
    /// Directory prefix that AddButtonFiles and the SearchFiles filter join to a button's file
    /// name.
    /// </summary>
    private string curDirCaption;

    private string fileName
    {
        get
        {
            // Category and profile id are part of the name, so each pair keeps its own list.
            return ExtMet.FormatPath(Application.persistentDataPath) + musicCategory + PlayerProfile.FacebookProfileID + ".dat";
        }
    }

    //
    // ~~~~~~~~~~ Music Loading Child Functions ~~~~~~~~~~~
    //
    public void LoadMusicList()
    {
        // Any exception while reading deletes the saved file, so the same file is not read again.
        try
        {
            if (File.Exists(fileName))
            {
                MusicList mList = new MusicList();
                mList.source.AddRange(File.ReadAllLines(fileName));
                // The list is replaced only if at least one saved path still exists.
                if (mList.source.Any(a => File.Exists(a)))
                {
                    source.Clear();
                    // The initial clip is skipped because InitializeMusicList puts it back at
                    // index 0. Saved paths that no longer exist are dropped without notice. An
                    // empty file, or one whose paths are all gone, leaves the current list as
                    // it is.
                    mList.source.Where(b => b != initAudioClip.name).ToList().ForEach(delegate (string a)
                    {
                        if (File.Exists(a))
                        {
                            // The clip is loaded as a stream, not 3D, from the local path
                            // converted by ToWWWFile.
                            AudioClip aClip = new WWW(ExtMet.ToWWWFile(a)).GetAudioClip(false, true);
                            // The name carries the path so saving, filtering and removal can find
                            // this clip.
                            aClip.name = a;
                            source.Add(aClip);
                        }
                    });
                }
            }
        }
        catch (Exception)
        {
            if (File.Exists(fileName)) { File.Delete(fileName); }
        }
    }

    //
    // ~~~~~~~~~~ Music Saving Child Functions ~~~~~~~~~~~
    //
    public void SaveMusicList()
    {
        MusicList mList = new MusicList();
        // Every source is stopped before the list is written and playback restarts.
        this.gameObject.GetComponents<AudioSource>().ToList().ForEach(delegate(AudioSource a) { a.Stop(); });
        // Only paths that exist as local files are written, so clips from the web library are not
        // saved.
        source.Where(b => b.name != initAudioClip.name).ToList().ForEach(delegate(AudioClip a) { 
            if (File.Exists(a.name)) { mList.source.Add(a.name); }
        });
        // The file is overwritten; an empty playlist leaves an empty file.
        File.WriteAllLines(fileName, mList.source.ToArray());
        DefItems.CharacterSetter.SaveProfile();
        DefItems.LstGO.PlayerCharacter.GetComponent<ThirdPersonUserControl>().MenuShown = false;
        DefItems.GS.ResetPosition(1);
        // Playback restarts from the list just saved.
        InitializeMusicList();
    }

    //
    // ~~~~~~~~~~ Close Music List Functions ~~~~~~~~~~~
    //
    public void CloseMusicList()
    {
        DefItems.LstGO.PlayerCharacter.GetComponent<ThirdPersonUserControl>().MenuShown = false;
        DefItems.GS.ResetPosition(1);
        // Reloads the saved list, but an unsaved list is replaced only when the file holds an
        // existing path.
        LoadMusicList();
    }

    //
    // ~~~~~~~~~ Search Music Files Method ~~~~~~~~~~~
    //
    public void SearchFiles(string fDir)
    {
        // Button listeners pass null, so the directory is taken from the clicked button's text.
        if (fDir == null) { fDir = ExtMet.FormatPath(EventSystem.current.currentSelectedGameObject.GetComponentInChildren<Text>().text); }
        DirectoryInfo dLoc = new DirectoryInfo(fDir);
        // Objects tagged FileButtons are destroyed before the new listing is built.
        GameObject.FindGameObjectsWithTag("FileButtons").ToList().ForEach(delegate(GameObject a) { Destroy(a); });
        curDirCaption = fDir;
        // A red button leads to the parent; a root directory gets none.
        if (dLoc.Parent != null)
        {
            GameObject btnPath = Instantiate(buttonGO);
            btnPath.GetComponentInChildren<Text>().text = ExtMet.FormatPath(dLoc.Parent.FullName);
            btnPath.transform.SetParent(fileList.transform);
            btnPath.GetComponent<Button>().onClick.AddListener(() =>
            {
                SearchFiles(null);
            });
            btnPath.GetComponentInChildren<Text>().color = Color.red;
        }

        foreach (DirectoryInfo dFile in dLoc.GetDirectories())
        {
            // Hidden directories are skipped, and an error on one directory is ignored.
            if ((dFile.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
            {
                try
                {
                    GameObject btnPath = Instantiate(buttonGO);
                    btnPath.GetComponentInChildren<Text>().text = ExtMet.FormatPath(dFile.FullName);
                    btnPath.transform.SetParent(fileList.transform);
                    btnPath.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        SearchFiles(null);
                    });
                    btnPath.GetComponentInChildren<Text>().color = Color.yellow;
                }
                catch (Exception) { }
            }
        }
        // Files already in the playlist are left out. For example, with curDirCaption "/music/" a
        // file "a.mp3" is checked as "/music/a.mp3".
        new DirectoryInfo(fDir).GetFiles("*.*", SearchOption.TopDirectoryOnly).ToList().Where(a => source.Any(b => b.name == curDirCaption + a.Name) == false).ToList().ForEach(delegate(FileInfo a)
        {
            if (extLst.ToLower().Split(',').ToList().Contains(a.Extension.ToLower()))
            {
                // Backslashes become slashes so the text after the last '/' is the bare file name
                // shown on the button.
                string fPath = a.FullName.Replace("\\", "/");
                GameObject btnPath = Instantiate(buttonGO);
                btnPath.GetComponentInChildren<Text>().text = fPath.Substring((fPath.LastIndexOf("/") + 1));
                btnPath.transform.SetParent(fileList.transform);
                btnPath.GetComponent<Button>().onClick.AddListener(() =>
                {
                    AddButtonFiles();
                });
            }
        });
    }

    //
    // ~~~~~~~~~ Filter Music File Option ~~~~~~~~~~~
    //
    public void ChangeOption(int idx)
    {
        // The argument is overwritten by the dropdown value, so only the dropdown decides.
        idx = DefItems.LstGO.drpOption.GetComponent<Dropdown>().value;
        GameObject.FindGameObjectsWithTag("FileButtons").ToList().ForEach(delegate(GameObject a) { Destroy(a); });
        // Option 1 browses the persistent data folder; any other value lists the playlist.
        if (idx == 1)
        {
            string appPath = ExtMet.FormatPath(new DirectoryInfo(Application.persistentDataPath).FullName);
            SearchFiles(appPath);
        }
        else
        {
            curDirCaption = ExtMet.FormatPath(Application.persistentDataPath);
            source.Where(b => b.name != initAudioClip.name).ToList().ForEach(delegate(AudioClip a)
            {
                GameObject btnPath = Instantiate(buttonGO);
                btnPath.GetComponentInChildren<Text>().text = a.name;
                btnPath.transform.SetParent(fileList.transform);
                btnPath.GetComponent<Button>().onClick.AddListener(() =>
                {
                    RemoveButtonFiles();
                });
            });
            // If only the initial clip is left, the saved list is tried first, and the web library
            // only if that is still empty.
            if (source.Where(b => b.name != initAudioClip.name).Count() <= 0) { this.LoadMusicList(); }
            if (source.Where(b => b.name != initAudioClip.name).Count() <= 0) {
                //  Loads music from the Music Library
                int currentTrack = 1;
                string fileFullPath =
                    ExtMet.FormatPath(url) + currentTrack.ToString() + ".mp3";
                // Probes url plus "1.mp3", "2.mp3" and so on until one is missing; if 1 and 2
                // exist but 3 does not, two clips are added. This local currentTrack hides the
                // field.
                while (ExtMet.WebFileExists(fileFullPath)) {
                    AudioClip aClip = new WWW(fileFullPath).GetAudioClip(false, true);
                    aClip.name = fileFullPath;
                    source.Add(aClip);
                    currentTrack++;
                    fileFullPath =
                        ExtMet.FormatPath(url) + currentTrack.ToString() + ".mp3";
                }
            }
        }
    }

    //
    // ~~~~~~~~~~~~~~ Add Button Files to Playlist ~~~~~~~~~~~~~~
    //
    private void AddButtonFiles()
    {
        // Rebuilds the full path from the directory and the bare file name on the button.
        string curPath = curDirCaption + EventSystem.current.currentSelectedGameObject.GetComponentInChildren<Text>().text;
        AudioClip aClip = new WWW(ExtMet.ToWWWFile(curPath)).GetAudioClip(false, true);
        aClip.name = curPath;
        source.Add(aClip);
        // The button is destroyed so the same file cannot be added twice.
        Destroy(EventSystem.current.currentSelectedGameObject);
    }

    //
    // ~~~~~~~~~~~~~~ Remove Button Files from Playlist ~~~~~~~~~~~~~~
    //
    private void RemoveButtonFiles()
    {
        string curPath = EventSystem.current.currentSelectedGameObject.GetComponentInChildren<Text>().text;
        // Only the first clip whose name equals the button text is removed.
        source.Remove(source.Where(a => a.name == curPath).FirstOrDefault());
        Destroy(EventSystem.current.currentSelectedGameObject);
    }

    private void InitializeMusicList()
    {
        this.gameObject.GetComponents<AudioSource>().ToList().ForEach(delegate(AudioSource a) { a.Stop(); });
        // curAudioSrc is reset before Player toggles it, so the first clip plays on source 1.
        this.LoadMusicList(); curAudioSrc = 0;
        // The initial clip is put at index 0 if missing, so the list is never empty here.
        if (source.Any(a => a.name == initAudioClip.name) == false) { source.Insert(0, initAudioClip); }
        if (source.Count() > 0) { 
            //  Initial Music Setting
            AudioSource curAud = this.Player;
            currentTrack = 0;
            curAud.clip = source[currentTrack];
            // The end time is set here and set again by PlaySong when the clip starts.
            curTime = Time.time + curAud.clip.length;
            this.PlaySong(curAud);
        }

    }

    /// <summary>
    /// Two sources are needed for the alternation in Player and NextPlayer.
    /// </summary>
    void Start()
    {
        //  Initial Player Load
        this.gameObject.AddComponent<AudioSource>();
        this.gameObject.AddComponent<AudioSource>();
        this.InitializeMusicList();
        this.ChangeOption(0);
    }

    public void ShareToFriends() { if (DefItems.GS.MenuShown) { DefItems.GS.ShareWithFriends(DefItems.GS.shareFBDescription, DefItems.GS.shareFBPicture); } }

    private void PlaySong(AudioSource audSrc) { 
        // While the clip is still loading, nothing plays and curTime stays in the past, so Update
        // tries again on the next frame, on the same source.
        if (audSrc.clip.loadState == AudioDataLoadState.Loaded || audSrc.clip.loadState == AudioDataLoadState.Unloaded)
        {
            audSrc.Play(); curTime = Time.time + audSrc.clip.length;
            // Advances with wrap-around; with three clips, index 2 becomes 0, and that clip waits
            // on the other source.
            currentTrack = currentTrack >= source.Count - 1 ? 0 : currentTrack + 1;
            NextPlayer.clip = source[currentTrack];
        }
        else if (audSrc.clip.loadState == AudioDataLoadState.Loading) { curAudioSrc = (curAudioSrc == 0 ? 1 : 0); }
    }

    /// <summary>
    /// Every read flips curAudioSrc, so each call returns the other source than the last call did.
    /// </summary>
    private AudioSource Player {
        get {
            curAudioSrc = (curAudioSrc == 0 ? 1 : 0);
            AudioSource[] sources = this.gameObject.GetComponents<AudioSource>();
            return sources[curAudioSrc];
        }
    }

    /// <summary>
    /// Returns the source that is not current, without changing curAudioSrc.
    /// </summary>
    private AudioSource NextPlayer
    {
        get
        {
            AudioSource[] sources = this.gameObject.GetComponents<AudioSource>();
            return sources[(curAudioSrc == 0 ? 1 : 0)];
        }
    }

    //
    // ~~~~~~~~~~~~~~~~~ Updates Every Frame ~~~~~~~~~~~~~~~~~~
    //

    void Update()
    {
        // Playback advances only while a player character exists.
        if (LstGO.PlayerCharacter != null)
        {
            if (curTime < Time.time) { this.PlaySong(Player); }
        }
        // Keeps the file list from scrolling below y = 0.
        if (fileList.transform.localPosition.y < 0) { fileList.transform.localPosition = 
            new Vector3(fileList.transform.localPosition.x, 0, fileList.transform.localPosition.z); 
        }
    }
}
