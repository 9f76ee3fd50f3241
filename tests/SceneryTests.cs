/*
 * Each test builds bare GameObjects carrying a single scenery or effect script, then advances the
 * Engine. One step is 0.02 s, as MovementsTest's log shows. The tests then check transforms,
 * particle and material colours, textures and the log the script leaves.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.SceneUtils;
using Xunit;

/// <summary>Scripts that work on their own, each in a small scene of its own.</summary>
public class SceneryTests : GameTest
{
    [Fact]
    public void MoveObjectGoesBackAndForthBetweenItsLimitsTurningAndRecolouringParticles()
    {
        var go = new GameObject("Lift");
        var particles = go.AddComponent<ParticleSystem>();
        var move = go.AddComponent<MoveObject>();
        // Axis 1 moves along y in steps of 0.25 between 0 and 1, and the object also turns.
        move.MinVal = 0; move.MaxVal = 1; move.incrementalVal = 0.25f; move.MovementX0Y1Z2 = 1; move.isRotate = true;

        var heights = new List<float>();
        var colours = new HashSet<string>();
        for (int i = 0; i < 12; i++) { Engine.Step(); heights.Add(go.transform.localPosition.y); colours.Add(particles.startColor.ToString()); }

        // The object overshoots each limit by one step before turning back: up to 1.25, down to
        // -0.25.
        Assert.Equal(new[] { 0.25f, 0.5f, 0.75f, 1f, 1.25f, 1f, 0.75f, 0.5f, 0.25f, 0f, -0.25f, 0f }, heights);
        // Every step gives the particles a different start colour.
        Assert.Equal(12, colours.Count);
        // Twelve steps turn the object by 12 degrees about z, one degree a step.
        Assert.Equal(12, go.transform.localEulerAngles.z, 1);
    }

    [Fact]
    public void TorqueTurnsItsDegreesASecondAboutItsAxis()
    {
        var go = new GameObject("Wheel");
        var torque = go.AddComponent<TorqueTheObject>();
        // Axis 1 turns about y at 90 degrees a second.
        torque.torqueSpeed = 90; torque.Forwar0Up1Down2Left3 = 1;

        Engine.Run(1f);

        // One second at 90 degrees a second gives 90.
        Assert.Equal(90, go.transform.localEulerAngles.y, 1);
    }

    [Fact]
    public void MarqueeScrollsBetweenItsPointsAndThePanelKeepsItsPlace()
    {
        var marquee = new GameObject("Marquee");
        marquee.transform.position = new Vector3(1, 3, 5);
        marquee.AddComponent<Rigidbody>();
        var parent = marquee.AddComponent<MarqueeParent>();
        parent.minPoint = 0; parent.maxPoint = 8; parent.increments = 2;
        var panel = new GameObject("Panel");
        var rect = panel.AddComponent<RectTransform>();
        var keep = panel.AddComponent<RemainConstantPosition>();
        // The rect's x, y, width and height become the panel's anchored position and size.
        keep.obj = panel; keep.pst = new Rect { x = 1, y = 2, width = 3, height = 4 };

        var z = new List<float>();
        for (int i = 0; i < 8; i++) { Engine.Step(); z.Add(marquee.transform.position.z); }

        // z climbs by 2 up to 10, one step past maxPoint 8, then wraps to minPoint 0.
        Assert.Equal(new[] { 2f, 4f, 6f, 8f, 10f, 0f, 2f, 4f }, z);
        // x and y keep their starting 1 and 3.
        Assert.Equal(new Vector3(1, 3, 4), marquee.transform.position);
        Assert.Equal((1f, 2f, 3f, 4f), (rect.anchoredPosition.x, rect.anchoredPosition.y, rect.sizeDelta.x, rect.sizeDelta.y));
        Assert.Empty(Engine.Log);
    }

    [Fact]
    public void RandomColorGivesItsRendererAndTextANewColourEachSecond()
    {
        var go = new GameObject("Sign");
        var renderer = go.AddComponent<Renderer>();
        var text = go.AddComponent<Text>();
        go.AddComponent<RandomColor>();

        Engine.Step();
        var first = (renderer.material.color, text.color);
        Engine.Run(0.9f);
        // No change happens within the first second.
        Assert.Equal(first, (renderer.material.color, text.color));
        Engine.Run(0.2f);
        Assert.NotEqual(first.Item1, renderer.material.color);
        // By about 1.1 s both the material and the text have new colours.
        Assert.NotEqual(first.Item2, text.color);
    }

    [Fact]
    public void InitializeRandomColorColoursEveryTaggedObjectOnce()
    {
        // One object for each tag, each with a renderer to colour.
        var tagged = new[] { "Floor", "HumanClothes" }.Select(t => { var g = new GameObject(t) { tag = t }; return g.AddComponent<Renderer>(); }).ToList();
        new GameObject("Painter").AddComponent<InitializeRandomColor>();

        Engine.Step();
        var colours = tagged.Select(r => r.material.color).ToList();
        Engine.Run(1f);

        // None of the renderers is left white.
        Assert.DoesNotContain(new Color(1, 1, 1, 1), colours);
        // A second later the colours are unchanged, so the painting happens once.
        Assert.Equal(colours, tagged.Select(r => r.material.color));
    }

    [Fact]
    public void GifPlayerShowsItsFramesEachTenthOfASecondThenWaitsFiveSeconds()
    {
        var go = new GameObject("Gif");
        var renderer = go.AddComponent<Renderer>();
        var gif = go.AddComponent<GifPlayer>();
        gif.fileName = "Gif/frame"; gif.startFrame = 1; gif.endFrame = 3;

        var shown = new List<(string, float)>();
        // 300 steps is 6 s, long enough for three 0.1 s frames and the 5 s pause.
        for (int i = 0; i < 300; i++)
        {
            Engine.Step();
            var name = renderer.material.mainTexture?.name;
            // A texture is recorded only when it differs from the last one, with the time it
            // appeared.
            if (name != null && (shown.Count == 0 || shown.Last().Item1 != name)) { shown.Add((name, Time.time)); }
        }

        Assert.Equal(new[] { "frame1", "frame2", "frame3", "frame1" }, shown.Take(4).Select(s => s.Item1));
        // 0.1 s between frames, with room for 0.02 s step rounding.
        Assert.InRange(shown[1].Item2 - shown[0].Item2, 0.1f, 0.13f);
        // After the last frame the player waits about 5 s before restarting at frame1.
        Assert.InRange(shown[3].Item2 - shown[2].Item2, 5f, 5.2f);
    }

    [Fact]
    public void EdgeDetectionSetsTheSquaredThresholdAndBlitsEachFrame()
    {
        var go = new GameObject("Camera");
        var camera = go.AddComponent<Camera>();
        camera.backgroundColor = new Color(0.2f, 0.4f, 0.6f, 1);
        camera.targetTexture = new RenderTexture(1, 1, 0);
        var effect = go.AddComponent<EdgeDetectEffect>();
        effect.threshold = 0.3f;

        Engine.Step();

        // The material is private to ImageEffectBase and is read through reflection.
        var material = (Material)typeof(ImageEffectBase).GetProperty("material", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(effect);
        // The threshold is squared: 0.3 * 0.3 = 0.09.
        Assert.Equal(0.09f, material.GetFloat("_Treshold"), 5);
        // The blit fills the 1 by 1 target with the camera's background colour.
        Assert.Equal(camera.backgroundColor, camera.targetTexture.color);
    }

    [Fact]
    public void FollowCameraKeepsItsOffsetAndLooksAtTheTargetCirclingItWithOrbitry()
    {
        var target = new GameObject("Target");
        var go = new GameObject("Follower");
        go.transform.position = new Vector3(0, 5, -10);
        var follow = go.AddComponent<FollowCamera>();
        follow.target = target;
        Engine.Step();

        target.transform.position = new Vector3(20, 0, 30);
        Engine.Run(0.04f);
        // The starting offset of (0, 5, -10) is kept: (20, 0, 30) + (0, 5, -10) = (20, 5, 20).
        Assert.Equal(new Vector3(20, 5, 20), go.transform.position);
        // A near-zero cross product shows the camera faces the target.
        Assert.True(Vector3.Cross(go.transform.forward, (target.transform.position - go.transform.position).normalized).magnitude < 1e-4f);

        follow.orbitry = true;
        Engine.Run(1f);
        var offset = go.transform.position - target.transform.position;
        // The offset's bearing moves from 180 to -165 degrees, 15 degrees of orbit in one second.
        Assert.Equal(-165, System.Math.Atan2(offset.x, offset.z) * 180 / System.Math.PI, 0);
        Assert.Equal(5, offset.y, 3);
        // Height 5 and radius 10 stay as they were while orbiting.
        Assert.Equal(10, new Vector3(offset.x, 0, offset.z).magnitude, 3);
    }

    /// <summary>
    /// PlaceTargetWithMouse cannot know this nested type, so the target reaches it through the
    /// method name SetTarget.
    /// </summary>
    class Receiver : MonoBehaviour
    {
        public Transform target;
        void SetTarget(Transform t) => target = t;
    }

    [Fact]
    public void PlaceTargetWithMouseMovesToTheClickedSurfaceAndTellsItsReceiver()
    {
        var camera = new GameObject("MainCamera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 10, 0);
        // Pitched 90 degrees, the camera looks straight down, so a ray from the screen centre
        // falls vertically.
        camera.transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));
        var ground = new GameObject("Ground");
        ground.AddComponent<Collider>().size = new Vector3(100, 1, 100);
        var marker = new GameObject("Marker");
        var place = marker.AddComponent<PlaceTargetWithMouse>();
        place.setTargetOn = new GameObject("Receiver");
        var receiver = place.setTargetOn.AddComponent<Receiver>();
        Engine.Step();

        Engine.MouseDown(new Vector3(Screen.width / 2, Screen.height / 2, 0));
        Engine.Step();

        // The ray hits the ground's top at y 0.5, half of its height of 1, and the marker is set
        // 1.5 above that.
        Assert.Equal(new Vector3(0, 0.5f + 1.5f, 0), marker.transform.position);
        Assert.Same(marker.transform, receiver.target);
    }

    [Fact]
    public void MovementsTestLogsItsPositionEachFrame()
    {
        var go = new GameObject("Walker");
        go.transform.position = new Vector3(1, 2, 3);
        go.AddComponent<MovementsTest>();

        Engine.Run(0.04f);

        // Two steps of 0.02 s give two lines, each with the step time and the position.
        Assert.Equal(new[] { "Name=0.02, x=1, y=2, z=3", "Name=0.02, x=1, y=2, z=3" }, Engine.Log);
    }
}
