/*
 * These tests load a scene and check the parts each player rig brings with it: VR or touch
 * placement of the controls, head-driven turning, ad calls, the cloned menu and its scene and URL
 * loader, level reset, camera switching, and repositioning of the cloned menus. GS flags are set
 * before Load so that the scene starts from them.
 */
using System.Linq;
using admob;
using DefItems;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>What every scene's player rig carries: the VR rig, the ads and the menus.</summary>
public class RigTests : GameTest
{
    [Fact]
    public void VRModePlacesControlsOnOneEyeDropsTouchControlsAndTurnsWithTheHead()
    {
        GS.IsVRModeEnabled = true;
        Load(Scenes.City);
        var head = GameObject.Find("Head");
        // The head is turned so the next step can show the body and the spine following it.
        head.transform.localRotation = Quaternion.Euler(new Vector3(10, 20, 0));

        Engine.Step();

        Assert.True(Cardboard.SDK.VRModeEnabled);
        // At a quarter of the screen width the controls sit in the left eye's half.
        Assert.Equal(Screen.width / 4, GameObject.Find("ControlsToBind").transform.position.x);
        Assert.Equal(CrossPlatformInputManager.ActiveInputMethod.Keyboard, CrossPlatformInputManager.activeInputMethod);
        Assert.Null(GameObject.Find("MobileSingleStickControl"));
        Assert.Null(GameObject.Find("BackCamera"));
        // A non-zero y on the rotation shows the character turned after the head.
        Assert.NotEqual(0f, GameObject.Find("MainCharacter").transform.rotation.y);
        Assert.Equal(head.transform.localEulerAngles, GameObject.Find("Spine").transform.localEulerAngles);

        GS.ResetPosition(0);
        // The rotations are compared as strings, which rounds away tiny float differences.
        Assert.Equal(Quaternion.identity.ToString(), head.transform.localRotation.ToString());
        // Nothing was logged during the run.
        Assert.Empty(Engine.Log);
    }

    [Fact]
    public void OutsideVRModeControlsAreCentredWithTouchAndTheBackCamera()
    {
        GS.IsTouchScreen = true;
        Load(Scenes.City);

        Engine.Run(0.1f);

        // Outside VR the controls sit at half the width, centred on screen.
        Assert.Equal(Screen.width / 2, GameObject.Find("ControlsToBind").transform.position.x);
        Assert.Equal(CrossPlatformInputManager.ActiveInputMethod.Touch, CrossPlatformInputManager.activeInputMethod);
        Assert.NotNull(GameObject.Find("MobileSingleStickControl"));
        Assert.NotNull(GameObject.Find("BackCamera"));
    }

    [Fact]
    public void ClubRecentresTheMusicMenuWhileAMenuIsShown()
    {
        GS.IsVRModeEnabled = true;
        Load(Scenes.DanceClub);
        Engine.Step();
        // The menu flag is set on the user control; GS.MenuShown then reflects it after a step.
        GameObject.Find("MainCharacter").GetComponent<ThirdPersonUserControl>().MenuShown = true;

        Engine.Step();

        Assert.True(GS.MenuShown);
        // While the menu shows, the music menu is moved to a quarter width, the same as in VR.
        Assert.Equal(Screen.width / 4, GameObject.Find("MusicMenu").transform.position.x);
    }

    [Fact]
    public void AdsShowTheBannerAtStartThenShowLoadedInterstitialsAndRewardedVideos()
    {
        Load(Scenes.City);
        Engine.Run(0.1f);
        var calls = Admob.Instance().Calls;
        Assert.Contains("show banner", calls);
        Assert.Contains(calls, c => c.StartsWith("init "));

        var ads = GameObject.Find("MainCamera").GetComponent<ShowAds>();
        ads.LoadInterstitial();
        ads.LoadRewardedVideo();
        // Loading alone shows nothing.
        Assert.DoesNotContain("show interstitial", calls);
        Engine.Step();

        // Both ads are shown on the next step after they were loaded.
        Assert.Contains("show interstitial", calls);
        Assert.Contains("show rewarded video", calls);
    }

    [Fact]
    public void MenuIsMadeOnceAndItsLoaderLoadsScenesAndAddresses()
    {
        Load(Scenes.City);
        Engine.Run(0.1f);
        // Assert.Single checks that only one cloned menu exists.
        var menu = Assert.Single(GameObject.FindGameObjectsWithTag("MenuCollectionCloned"));

        menu.GetComponent<SceneAndURLLoader>().LoadURL("http://www.app-news.example/");
        Assert.Equal(new[] { "http://www.app-news.example/" }, Engine.OpenedURLs);
        var pause = menu.GetComponentInChildren<PauseMenu>();
        menu.GetComponent<SceneAndURLLoader>().SceneLoad(Scenes.DanceClub);

        // Loading a scene turns the pause menu off.
        Assert.False(pause.m_MenuOn);

        Assert.Equal(Scenes.DanceClub, GS.GetCurrentScene);
        Assert.NotNull(GameObject.Find("DanceClub"));
    }

    [Fact]
    public void LevelResetReloadsTheSceneOnAClickAndMeleeHitsTheNewZombies()
    {
        Load(Scenes.City);
        StopSpawners();
        GameObject.Find("Zombies").transform.position = new Vector3(0, 200, 30);
        Engine.Run(0.1f);
        var player = GameObject.Find("MainCharacter");

        Engine.Click(GameObject.Find("btnReset"));

        // The click destroys the old player, and the reloaded scene brings a new one.
        Assert.True(player == null);
        Assert.NotNull(GameObject.Find("MainCharacter"));
        // At 39 the zombie is just inside melee reach, so any loss of life shows the new player's
        // melee reaches the new zombie.
        MeleeZombieAt(39);
        Engine.Run(0.04f);
        Assert.True(Anim("Zombies").GetInteger("CurrentLife") < 1000);
    }

    [Fact]
    public void CameraSwitchShowsTheNextObjectAndItsName()
    {
        Load(Scenes.City);
        Engine.Step();
        var cameras = GameObject.Find("Viewpoints").GetComponent<CameraSwitch>();
        Assert.Equal("StreetCamera", cameras.text.text);

        cameras.NextCamera();
        // NextCamera activates the next object and shows its name.
        Assert.Equal(("SkyCamera", false, true), (cameras.text.text, cameras.objects[0].activeSelf, cameras.objects[1].activeSelf));
        cameras.NextCamera();
        // A second call wraps back to the first object.
        Assert.Equal(("StreetCamera", true, false), (cameras.text.text, cameras.objects[0].activeSelf, cameras.objects[1].activeSelf));
    }

    [Fact]
    public void ClonedMenusMoveUnderTheControlsWithTheRotationButtonHiddenAndTheProfileLabelsShown()
    {
        Load(Scenes.DanceClub);
        Engine.Step();
        Assert.False(GS.MenuShown);

        // The menus are repositioned with no menu shown.
        GS.RepositionClonedMenuCollection();

        var menu = GameObject.FindGameObjectWithTag("MenuCollectionCloned");
        Assert.Same(GameObject.Find("ControlsToBind").transform, menu.transform.parent);
        Assert.Equal(new Vector3(Screen.width / 2, 0, 0), menu.transform.localPosition);
        var rotation = menu.transform.FindChild("btnLockRotation").gameObject;
        // The rotation button is hidden three ways: alpha 0, disabled, and no text.
        Assert.Equal((0f, false, ""), (rotation.GetComponent<CanvasRenderer>().GetAlpha(), rotation.GetComponent<Button>().enabled, rotation.GetComponentInChildren<Text>().text));
        var label = GameObject.FindGameObjectWithTag("CurrentProfileLabels");
        Assert.Equal((1f, true), (label.GetComponent<CanvasRenderer>().GetAlpha(), label.GetComponent<Text>().enabled));
        var music = GameObject.FindGameObjectWithTag("MusicCollectionCloned");
        Assert.Same(GameObject.Find("MusicMenu").transform, music.transform.parent);
        // The music collection sits at half width and 40 below its parent's origin.
        Assert.Equal(new Vector3(Screen.width / 2, -40, 0), music.transform.localPosition);
    }
}
