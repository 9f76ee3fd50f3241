/*
 * Drives the DanceClub scene through the harness. It covers the streaming music player against a
 * local HTTP server, the file browser and playlist switched by the drpOption dropdown, playlist
 * saving to Dance.dat, points for sharing, the speaker radius, and the current-action label, which
 * is also checked in RockClub. The helpers find buttons by the FileButtons tag and their Text.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using DefItems;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class ClubTests : GameTest
{
    public ClubTests() => Load(Scenes.DanceClub);

    /// <summary>Silent MPEG audio of about a second.</summary>
    static byte[] Mp3()
    {
        // A 417-byte frame with its first three bytes set and the rest zero, repeated 38 times.
        var frame = new byte[417];
        frame[0] = 0xFF; frame[1] = 0xFB; frame[2] = 0x90;
        return Enumerable.Repeat(frame, 38).SelectMany(f => f).ToArray();
    }

    static GameObject[] FileButtons => GameObject.FindGameObjectsWithTag("FileButtons");
    /// <summary>
    /// Single fails unless exactly one button carries the text.
    /// </summary>
    static GameObject FileButton(string text) => FileButtons.Single(b => b.GetComponentInChildren<Text>().text == text);
    /// <summary>
    /// The texts are sorted so that comparisons ignore button order.
    /// </summary>
    static string[] Listed => FileButtons.Select(b => b.GetComponentInChildren<Text>().text).OrderBy(t => t).ToArray();
    /// <summary>
    /// The value is set through Engine.AsDevice, then one frame is stepped so the scene reacts
    /// before the caller looks.
    /// </summary>
    static void Option(int value) { Engine.AsDevice(() => GameObject.Find("drpOption").GetComponent<Dropdown>().value = value); Engine.Step(); }
    static AudioSource[] MusicSources => GameObject.Find("MusicPlayer").GetComponents<AudioSource>();
    static bool Playing(string clip) => MusicSources.Any(s => s.isPlaying && s.clip.name == clip);

    [Fact]
    public void MusicPlayerPlaysTheIntroThenNumberedTracksFromItsUrlOnTwoSourcesInTurn()
    {
        // Port 0 lets the system pick a free port. The TcpListener is stopped so the HttpListener
        // can take that port.
        using var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        string url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/music/";
        listener.Stop();
        using var library = new HttpListener();
        library.Prefixes.Add(url);
        library.Start();
        Task.Run(() =>
        {
            while (library.IsListening)
            {
                var context = library.GetContext();
                string track = context.Request.Url.Segments.Last();
                // Only 1.mp3 and 2.mp3 are served, and any other name gets 404. A HEAD request
                // gets the length without a body.
                if (track == "1.mp3" || track == "2.mp3")
                {
                    var data = Mp3();
                    context.Response.ContentLength64 = data.Length;
                    if (context.Request.HttpMethod == "GET") { context.Response.OutputStream.Write(data); }
                }
                else { context.Response.StatusCode = 404; }
                context.Response.Close();
            }
        });
        GameObject.Find("MusicPlayer").GetComponent<PlayAudio>().url = url;

        var played = new System.Collections.Generic.List<string>();
        for (int i = 0; i < 200; i++)
        {
            Engine.Step();
            var sources = MusicSources;
            var playing = Enumerable.Range(0, sources.Length).Where(s => sources[s].isPlaying).Select(s => s + ":" + sources[s].clip.name);
            // Each frame adds "sourceIndex:clipName" for every source that is playing, skipping a
            // repeat of the last entry, so played records the changes.
            played.AddRange(playing.Where(p => played.LastOrDefault() != p));
        }

        // The intro plays on source 1 and then on source 0. Numbered tracks then alternate in the
        // same way, named by their full URL.
        Assert.Equal(new[] { "1:intro", "0:intro", "1:" + url + "1.mp3", "0:" + url + "2.mp3" }, played.Take(4));
    }

    [Fact]
    public void BrowsingListsTheDataFolderAndAClickedFileJoinsThePlaylistOnce()
    {
        Directory.CreateDirectory(Path.Combine(DataPath, "Albums"));
        File.WriteAllBytes(Path.Combine(DataPath, "Albums", "c.mp3"), Mp3());
        File.WriteAllBytes(Path.Combine(DataPath, "a.mp3"), Mp3());
        // notes.txt is not music and must stay out of the listing.
        File.WriteAllText(Path.Combine(DataPath, "notes.txt"), "");
        Engine.Step();

        Option(1);

        string folder = ExtMet.FormatPath(DataPath);
        // The parent folder shows red and the subfolder shows yellow with a trailing slash. Both
        // use ExtMet.FormatPath.
        Assert.Equal(Color.red, FileButton(ExtMet.FormatPath(Directory.GetParent(DataPath).FullName)).GetComponentInChildren<Text>().color);
        Assert.Equal(Color.yellow, FileButton(folder + "Albums/").GetComponentInChildren<Text>().color);
        Assert.Contains("a.mp3", Listed);
        Assert.DoesNotContain("notes.txt", Listed);

        Engine.Click(FileButton("a.mp3"));
        Option(0);
        Option(1);
        // Once a.mp3 is picked it no longer appears in the browser, so it can't join twice.
        Assert.DoesNotContain("a.mp3", Listed);
        Engine.Click(FileButton(folder + "Albums/"));
        Engine.Step();
        Engine.Click(FileButton("c.mp3"));
        Option(0);

        // The playlist view lists full paths for the top file and the subfolder file.
        Assert.Equal(new[] { folder + "a.mp3", folder + "Albums/c.mp3" }, Listed);
    }

    [Fact]
    public void SavedPlaylistLoadsBackWithoutFilesThatAreGoneKeepsPlayingAndARemoveButtonDropsATrack()
    {
        foreach (var name in new[] { "a.mp3", "b.mp3", "c.mp3" }) { File.WriteAllBytes(Path.Combine(DataPath, name), Mp3()); }
        Engine.Step();
        Option(1);
        foreach (var name in new[] { "a.mp3", "b.mp3", "c.mp3" }) { Engine.Click(FileButton(name)); }
        var player = GameObject.Find("MainCharacter");
        player.GetComponent<ThirdPersonUserControl>().MenuShown = true;
        // The menu is shown and the player stands at y=200.4.
        player.transform.position = new Vector3(3, 200.4f, 5);

        Engine.Click(GameObject.Find("btnSave"));

        string folder = ExtMet.FormatPath(DataPath);
        Assert.Equal(new[] { "a.mp3", "b.mp3", "c.mp3" }.Select(n => folder + n), File.ReadAllLines(Path.Combine(DataPath, "Dance.dat")));
        Assert.True(File.Exists(Path.Combine(DataPath, ".dat")));
        Assert.False(GS.MenuShown);
        // Saving writes one full path per line, closes the menu and moves the player to y=201 with
        // x and z unchanged.
        Assert.Equal(new Vector3(3, 201, 5), player.transform.position);

        // The test waits up to 300 frames for b.mp3, deletes it, then closes and waits for a.mp3.
        for (int i = 0; i < 300 && !Playing(folder + "b.mp3"); i++) { Engine.Step(); }
        File.Delete(Path.Combine(DataPath, "b.mp3"));
        Engine.Click(GameObject.Find("btnClose"));
        for (int i = 0; i < 100 && !Playing(folder + "a.mp3"); i++) { Engine.Step(); }
        Assert.True(Playing(folder + "a.mp3"));
        Assert.Empty(Engine.Log);
        Option(0);
        Assert.Equal(new[] { folder + "a.mp3", folder + "c.mp3" }, Listed);
        // Clicking an entry in the playlist view drops that track.
        Engine.Click(FileButton(folder + "a.mp3"));
        Option(1);
        Option(0);
        Assert.Equal(new[] { folder + "c.mp3" }, Listed);

        // With every saved file gone, Close keeps the list and the music goes on.
        foreach (var name in new[] { "a.mp3", "c.mp3" }) { File.Delete(Path.Combine(DataPath, name)); }
        Engine.Click(GameObject.Find("btnClose"));
        Engine.Run(3f);
        for (int i = 0; i < 100 && !Playing(folder + "c.mp3"); i++) { Engine.Step(); }
        Assert.True(Playing(folder + "c.mp3"));
        Assert.Empty(Engine.Log);
    }

    [Fact]
    public void ShareWhileAMenuIsShownEarnsFivePoints()
    {
        Engine.Step();
        // With no menu shown, a share click earns nothing.
        Engine.Click(GameObject.Find("btnShareToFB"));
        Assert.Equal("Points Earned: 0", Hud("PointsRemaining"));

        GameObject.Find("MainCharacter").GetComponent<ThirdPersonUserControl>().MenuShown = true;
        Engine.Click(GameObject.Find("btnShareToFB"));

        Assert.Equal("Points Earned: 5", Hud("PointsRemaining"));
    }

    [Fact]
    public void SpeechesPlayWithinTheRadiusAndPauseOutside()
    {
        var speaker = GameObject.Find("Speaker").GetComponent<AudioSource>();
        Engine.Step();
        Assert.True(speaker.isPlaying);
        // The speaker plays a clip named "1" or "2" from the start position.
        Assert.Matches("^[12]$", speaker.clip.name);

        // At z=100 the player is outside the radius and the speaker stops.
        GameObject.Find("MainCharacter").transform.position = new Vector3(0, 200, 100);
        Engine.Step();
        Assert.False(speaker.isPlaying);
    }

    [Fact]
    public void ActionLabelNamesTheClubsActionWhileThePlayerActs()
    {
        Engine.Step();
        var label = GameObject.Find("CurrentAction").GetComponent<TextMesh>();
        Assert.Equal("", label.text);
        Anim("MainCharacter").SetInteger("Action", (int)cs.Dancing);
        Engine.Step();
        // The label shows the name of the cs member, both here and in RockClub.
        Assert.Equal("Dancing", label.text);

        Engine.LoadScene(Scenes.RockClub);
        Engine.Step();
        Anim("MainCharacter").SetInteger("Action", (int)cs.Cheering);
        Engine.Step();
        Assert.Equal("Cheering", GameObject.Find("CurrentAction").GetComponent<TextMesh>().text);
    }
}
