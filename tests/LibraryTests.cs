/*
 * Exercises the library's helpers one by one: the named particle and icon agents, the line that
 * plays between two points, sounds looked up by name, the animator and vector extension methods,
 * and the cached component lookups of the two base behaviours. Most checks build the library's
 * example scene through StartExample and then run frames with Host.Frames to see how values change
 * over time. The remaining checks build bare objects with AddComponent. HostTest resets the host
 * before each case and fails the case afterwards if project code threw. Because of that, calls
 * with unknown names also check that they do not throw.
 */
using SolriVia;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class LibraryTests : HostTest
{
    /// <summary>
    /// Adds the example scene's builder to the host's scene list, starts on build index 0, and runs
    /// one frame before any check.
    /// </summary>
    static void StartExample()
    {
        Host.scenes.Add(("Library Example", LibraryExample.MakeScene));
        Host.Start(0);
        Host.Frames(1);
    }

    /// <summary>
    /// Array.Find gives null when no component has that name, unlike GameTest.Find, which uses
    /// First and throws.
    /// </summary>
    static T Find<T>(string name) where T : Component => System.Array.Find(Object.FindObjectsOfType<T>(), c => c.name == name);

    [Fact]
    public void SparklerManagerEmitsAndStopsEachKindOfAgentByName()
    {
        StartExample();
        Vector3 at = new Vector3(1, 2, 3);

        GameObject sparkle = SparklerManager.Emit("Sparkle", at);
        Assert.True(sparkle.transform.position == at);
        // A single Sparkle emit is expected to create a burst of 5 to 10 particles at once.
        Assert.InRange(sparkle.GetComponent<ParticleSystem>().particleCount, 5, 10);

        ParticleSystem fountain = SparklerManager.Emit("Fountain", at).GetComponent<ParticleSystem>();
        Host.Frames(50);
        int emitted = fountain.particleCount;
        // After 50 frames the Fountain is expected to have more than 10 particles, so it keeps
        // emitting rather than bursting once.
        Assert.True(emitted > 10, "the looper emits again and again");
        SparklerManager.Stop("Fountain");
        Host.Frames(50);
        // Once stopped, the count stays the same over the next 50 frames and isStopped is set.
        Assert.Equal(emitted, fountain.particleCount);
        Assert.True(fountain.isStopped);
        // Stop ends every emission, so each new one starts within one step's variance.
        for (int i = 0; i < 10; i++)
        {
            SparklerManager.Emit("Fountain", at);
            Host.Frames(3);
            // Each re-emit must raise the count within 3 frames, compared with the count after the
            // previous round.
            Assert.True(fountain.particleCount > emitted);
            emitted = fountain.particleCount;
            SparklerManager.Stop("Fountain");
        }

        Transform icon = SparklerManager.Emit("Icon", at).transform;
        Host.Frames(100);
        // The same Icon transform is read again after each later Emit, so that agent reuses one
        // object instead of making new ones.
        Assert.True(icon.position == at);
        Assert.InRange(icon.localScale.x, 0.99f, 1);
        SparklerManager.Stop("Icon");
        Host.Frames(100);
        // Stop shrinks the icon from about 1 to about 0 within 100 frames. The overloads that take
        // a direction or a number then grow it back.
        Assert.InRange(icon.localScale.x, 0, 0.01f);
        SparklerManager.Emit("Icon", at, Vector3.forward);
        SparklerManager.Emit("Icon", at, 2);
        Host.Frames(100);
        Assert.InRange(icon.localScale.x, 0.99f, 1);

        GameObject copy = SparklerManager.Emit("Instantiator", at, 3);
        // The Instantiator agent returns a clone of its prefab placed at the given point. The
        // scene is then expected to hold four Rigidbody components.
        Assert.Equal("Confetti(Clone)", copy.name);
        Assert.True(copy.transform.position == at);
        Assert.Equal(4, Object.FindObjectsOfType<Rigidbody>().Length);

        // An unknown agent name gives null from both Emit and Stop rather than throwing.
        Assert.Null(SparklerManager.Emit("Nothing", at));
        Assert.Null(SparklerManager.Stop("Nothing"));
    }

    [Fact]
    public void TwineRendererPlaysFromStartToEndThenFadesAndSwitchesOff()
    {
        StartExample();
        LineRenderer line = Object.FindObjectOfType<LineRenderer>(false);
        TwineRenderer twine = line.GetComponent<TwineRenderer>();
        // The line starts switched off, and Play switches it on.
        Assert.False(line.enabled);

        TwineRenderer.Play("Twine", Vector3.zero, new Vector3(4, 0, 0));
        Assert.True(line.enabled);
        Assert.InRange(line.positionCount, twine.minPoints, twine.maxPoints);
        // The first and last points are the exact start and end passed to Play. The number of
        // points in between stays within the renderer's minPoints..maxPoints.
        Assert.True(line.GetPosition(0) == Vector3.zero && line.GetPosition(line.positionCount - 1) == new Vector3(4, 0, 0));
        Assert.InRange(line.startWidth, twine.minWidth, twine.maxWidth);
        float width = line.startWidth;

        Host.Frames(10);
        // After 10 frames the width has shrunk below its starting value but is still above 0.01.
        Assert.InRange(line.startWidth, 0.01f, width - 0.01f);
        Host.Frames(100);
        // After 110 frames in all, the line is off and both end colours have faded to an alpha
        // under 0.05.
        Assert.False(line.enabled);
        Assert.True(line.startColor.a < 0.05f && line.endColor.a < 0.05f);

        // An unknown twine name must not throw, which HostTest's Dispose checks through
        // Host.exceptions.
        TwineRenderer.Play("No twine", Vector3.zero, Vector3.one);
    }

    [Fact]
    public void GlobalSoundsPlaysTheSourceOfThatNameInTheLoadedScene()
    {
        StartExample();
        GlobalSounds.PlayGlobal("Pop");
        // An unknown sound name is ignored, and the other source named Splash stays silent.
        GlobalSounds.PlayGlobal("Nothing");
        Assert.True(Find<AudioSource>("Pop").isPlaying);
        Assert.False(Find<AudioSource>("Splash").isPlaying);

        // The next scene's sounds replace those of the scene that was destroyed.
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        // Two frames let the scene load finish before the new scene's sources are looked up.
        Host.Frames(2);
        GlobalSounds.PlayGlobal("Splash");
        Assert.True(Find<AudioSource>("Splash").isPlaying);
    }

    [Fact]
    public void ExtensionMethodRules()
    {
        Animator anim = new GameObject().AddComponent<Animator>();
        Host.Frames(1);

        // Angles wrap into 0..360 along the shortest way; inside it they move damped.
        anim.SetFloat("Aim", 350);
        // From 350 the value reaches 10 by going 20 degrees across 0, not 340 degrees back. Going
        // from 10 to 350 is the same 20 degrees the other way.
        anim.SetFloatAngle("Aim", 10, 0.1f);
        Assert.Equal(10, anim.GetFloat("Aim"), 3);
        anim.SetFloatAngle("Aim", 350, 0.1f);
        Assert.Equal(350, anim.GetFloat("Aim"), 3);
        anim.SetFloat("Aim", 100);
        anim.SetFloatAngle("Aim", 200, 0.1f);
        // From 100 to 200 there is no wrap, so one damped call ends strictly between the two
        // values.
        Assert.InRange(anim.GetFloat("Aim"), 100.1f, 199.9f);

        // Steps are per second, clamped at the target.
        Assert.Equal(0.2f, 0f.Step(1, 10), 4);
        Assert.Equal(1f, 0.9f.Step(1, 10), 4);
        anim.StepLayerWeight(1, 1, 10);
        Assert.Equal(0.2f, anim.GetLayerWeight(1), 4);
        Assert.True(Vector3.zero.Step(new Vector3(3, 0, 4), 1) == new Vector3(0.6f, 0, 0.8f));

        Vector3 v = new Vector3(1, 2, 3);
        // v is a local struct, so these setters can only change it if the extension takes its
        // Vector3 by ref. A copy would leave v at (1,2,3).
        v.SetX(7);
        v.SetY(8);
        v.SetZ(9);
        Assert.True(v == new Vector3(7, 8, 9));

        for (int i = 0; i < 20; i++)
        {
            // RandTo is sampled 20 times: red must stay within 0.2..0.4, and blue, which is 1 at
            // both ends, must stay at 1.
            Color c = new Color(0.2f, 0, 1).RandTo(new Color(0.4f, 0, 1));
            Assert.InRange(c.r, 0.2f, 0.4f);
            Assert.Equal(1, c.b);
        }
    }

    /// <summary>
    /// Only republishes SuperBehaviour's cached Renderer and its static helpers so the checks below
    /// can call them.
    /// </summary>
    class SuperProbe : SuperBehaviour
    {
        public Renderer Ren => ren;
        public static Vector3 DoFlatten(Vector3 a) => Flatten(a);
        public static Vector3 DoStraighten(Vector3 a) => Straighten(a);
        public static float DoAngleSigned(Vector3 a, Vector3 b, Vector3 n) => AngleSignedDeg(a, b, n);
        public static int DoBitmaskToDecimal(int bitmask) => BitmaskToDecimal(bitmask);
    }

    /// <summary>
    /// Does the same for UGUIBehaviour's cached Text and its Flatten.
    /// </summary>
    class UGUIProbe : UGUIBehaviour
    {
        public Text Text => text;
        public static Vector3 DoFlatten(Vector3 a) => Flatten(a);
    }

    [Fact]
    public void BaseBehavioursSearchOnceAndKeepANullResult()
    {
        GameObject go = new GameObject();
        SuperProbe super = go.AddComponent<SuperProbe>();
        UGUIProbe ugui = go.AddComponent<UGUIProbe>();
        Assert.Null(super.Ren);
        Assert.Null(ugui.Text);
        go.AddComponent<Renderer>();
        go.AddComponent<Text>();
        // The first lookup found nothing, and that null is kept even after a Renderer and a Text
        // are added.
        Assert.Null(super.Ren);
        Assert.Null(ugui.Text);

        GameObject other = new GameObject();
        Renderer first = new GameObject().AddComponent<Renderer>();
        first.transform.SetParent(other.transform);
        SuperProbe found = other.AddComponent<SuperProbe>();
        // The Renderer on the child is found through the child search. After a Renderer is added
        // to the object itself, the cached child result is still returned.
        Assert.Same(first, found.Ren);
        other.AddComponent<Renderer>();
        Assert.Same(first, found.Ren);

        // Flatten zeroes y, and Straighten keeps only y: (3,4,5) becomes (3,0,5) and (0,4,0).
        Assert.True(SuperProbe.DoFlatten(new Vector3(3, 4, 5)) == new Vector3(3, 0, 5));
        Assert.True(UGUIProbe.DoFlatten(new Vector3(3, 4, 5)) == new Vector3(3, 0, 5));
        Assert.True(SuperProbe.DoStraighten(new Vector3(3, 4, 5)) == new Vector3(0, 4, 0));
        // The signed angle around up is +90 from forward to right and -90 the other way.
        Assert.Equal(90, SuperProbe.DoAngleSigned(Vector3.forward, Vector3.right, Vector3.up), 3);
        Assert.Equal(-90, SuperProbe.DoAngleSigned(Vector3.right, Vector3.forward, Vector3.up), 3);
        // The bitmask becomes the index of its set bit: 1 gives 0, 2 gives 1, and 1<<26 gives 26.
        Assert.Equal(0, SuperProbe.DoBitmaskToDecimal(1));
        Assert.Equal(1, SuperProbe.DoBitmaskToDecimal(2));
        Assert.Equal(26, SuperProbe.DoBitmaskToDecimal(1 << 26));
    }
}
