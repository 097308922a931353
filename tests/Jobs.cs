/*
 * Each test plays one scenario from start to end. It starts with Fresh, or with Begin for the
 * intro, then drives the host with Do commands (goto, press, hold, release, axis, unlock and
 * wait). It then asserts on live objects that Game's All and Get find by name. Fresh reuses a
 * running level 1 and restarts it with Backspace. So the tests depend on that restart clearing the
 * static SetupScript counters, which one of these tests checks. Every test shares the same program
 * state.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

// One test a job of the design, each from a fresh level.
public class Jobs
{
    [Fact]
    public void IntroLoopsLocalMoviesWhileStreamsLoadAndAClickLoadsTheForest()
    {
        // Begin with no site polls until LOADER reports its streams ready, which is why isReady
        // can be asserted right after.
        Begin();
        Assert.All(Get<Renderer>("screen").materials.Select(m => (MovieTexture)m.mainTexture), movie => Assert.True(movie.loop && movie.isPlaying));
        var loader = GameObject.Find("LOADER");
        Assert.True(Get<Streamer>("LOADER").isReady);
        Do("press mouse0");
        Assert.Equal(1, Application.loadedLevel);
        // The loader is the same object after level 1 loads, so the loaded streams carry over. The
        // intro object is gone.
        Assert.Same(loader, GameObject.Find("LOADER"));
        Assert.Null(GameObject.Find("intro"));
    }

    [Fact]
    public void CrystalsAreScatteredInTheBandAboveGroundWithIndexAndSound()
    {
        Fresh();
        // The loop relies on All returning the clones in the order that matches the kristal
        // objects. Get counts from 1, hence i + 1.
        var crystals = All("crystal(Clone)");
        Assert.Equal(5, crystals.Length);
        for (var i = 0; i < 5; i++)
        {
            var at = crystals[i].transform.position;
            // The height is ignored, so only the horizontal distance from the origin must fall in
            // 50 to 120.
            Assert.InRange(new Vector3(at.x, 0, at.z).magnitude, 50f, 120f);
            Assert.Equal(1.5f, at.y, 3);
            Assert.Equal(i, ((Elevate)crystals[i].GetComponent(typeof(Elevate))).crystalID);
            Assert.Equal("crystal" + i, Get<CrystalScript>("kristal", i + 1).audio.clip.name);
        }
    }

    [Fact]
    public void AClickRaisesTheCrystalWithDustGlowAndColour()
    {
        Fresh();
        Do("goto kristal");
        // Aiming at the first crystal before any click shows the texture named memory5.
        Assert.Equal("memory5", Aim);
        var crystal = Get<Elevate>("crystal(Clone)");
        var y = crystal.transform.position.y;
        Do("press mouse0", "wait 0.3");
        Assert.True(Get<ParticleEmitter>("dust").emit);
        Do("wait 10");
        // The rise ends exactly meters above the start height. The new tag disabledKristal is what
        // the Rules test relies on when it checks that a crystal rises only once.
        Assert.Equal(y + crystal.meters, crystal.transform.position.y, 3);
        Assert.Equal("disabledKristal", Get<CrystalScript>("kristal").tag);
        Assert.Equal(1, SetupScript.crystalsActivated);
        Assert.Equal(Color.white, Get<Light>("glow").color);
        Assert.Equal(Color.white, Get<Renderer>("kristal").material.color);
    }

    [Fact]
    public void AnArrivedCrystalsScreenAndHologramPlayItsStream()
    {
        Fresh();
        // Waiting 10.1 s after the click goes past the ten seconds of rise timed above, so the
        // crystal has arrived.
        Do("goto kristal", "press mouse0", "wait 10.1");
        // The first crystal's stream is element 0 of the loader's movieTexture array. The same
        // texture object feeds both the screen and hologram_1.
        var movie = Get<Streamer>("LOADER").movieTexture[0];
        Assert.Same(movie, Get<Renderer>("ekrani").materials[0].mainTexture);
        Assert.Same(movie, Get<Renderer>("hologram_1").material.mainTexture);
        Assert.True(movie.loop && movie.isPlaying);
        Assert.True(Get<ScreenScript>("holoCollider_1").isActive);
    }

    [Fact]
    public void ClickingAnActiveScreenTogglesItsHologram()
    {
        Fresh();
        Do("goto kristal", "press mouse0", "wait 10.1", "goto holoCollider_1");
        var hologram = Get<Renderer>("hologram_1");
        Assert.Equal("play", Aim);
        Do("press mouse0");
        Assert.True(hologram.enabled);
        Assert.Equal("stop", Aim);
        // The 0.02 s wait puts a frame between the two presses, as in the Rules click test.
        Do("wait 0.02", "press mouse0");
        Assert.False(hologram.enabled);
    }

    [Fact]
    public void ArrivalsLowerTheNoiseAndTheFifthLightsTheBeams()
    {
        Fresh();
        var noise = Get<VolumeAdapt>("zvucnik_noise");
        Do("goto kristal", "press mouse0", "wait 10.1");
        // One arrival brings the noise ceiling down to 0.22. After all five it reaches 0 below.
        Assert.Equal(0.22f, noise.maxVol);
        Click(2, 5);
        Assert.True(Get<Renderer>("idaOn").enabled);
        Assert.False(Get<Renderer>("idaOff").enabled);
        Do("wait 10.1");
        Assert.Equal(0f, noise.maxVol);
        Assert.True(Get<AudioSource>("zvucnik_stablo").isPlaying && Get<AudioSource>("zvucnik_beam").isPlaying);
        Assert.True(Get<TwirlEffect>("Main Camera").enabled);
        var target = new Vector3(0, 5, 0);
        foreach (var beam in All("beam").Select(b => b.transform))
        {
            Assert.True(beam.renderer.enabled);
            // The far end of a beam is its position plus its forward direction times its z scale.
            // Every end must land within 0.01 of (0, 5, 0).
            var end = beam.position + beam.TransformDirection(Vector3.forward) * beam.localScale.z;
            Assert.True(Vector3.Distance(end, target) < 0.01f);
        }
        Do("wait 1");
        Assert.False(Get<TwirlEffect>("Main Camera").enabled);
        // A non-zero x offset on _MainTex shows that the beam texture has started to scroll.
        Assert.NotEqual(0f, Get<Renderer>("beam").material.textureOffsets["_MainTex"].x);
    }

    [Fact]
    public void TheFigureRunsTheFinaleAndTheOutroClickRestarts()
    {
        Fresh();
        Click(1, 5);
        // The finale is timed from the click on the figure: beams are off and crystals show the
        // fake material by 0.8 s, and the force field texture moves 0.5 s later.
        Do("wait 10.1", "goto androida", "press mouse0", "wait 0.8");
        Assert.All(All("beam"), beam => Assert.False(beam.renderer.enabled));
        Assert.All(All("kristal"), crystal => Assert.Equal("fake", crystal.renderer.material.name));
        var field = Get<ForceField>("forceField");
        Do("wait 0.5");
        Assert.NotEqual(0f, field.renderer.material.textureOffsets["_MainTex"].x);
        Assert.Equal(1000f, Get<Camera>("Main Camera").farClipPlane);
        Assert.True(Get<Animation>("omphalosXfer").isPlaying && Get<AudioSource>("omphalos").enabled);
        Assert.True(Get<AudioSource>("zvucnik_sumska").isPlaying && !Get<AudioSource>("zvucnik_ambient").isPlaying);
        // Thirty seconds in, the masking is fully transparent and the tractor light is on. The
        // next second lifts the player more than 0.1.
        Do("wait 30");
        Assert.Equal(0f, Get<Renderer>("omphalos_masking").material.color.a);
        Assert.True(Get<Light>("tractor_light").enabled);
        var player = Get<FPSWalker>("First Person Controller").transform;
        var y = player.position.y;
        Do("wait 1");
        Assert.True(player.position.y > y + 0.1f);
        // Twenty-one seconds later the outro screen shows and the player object no longer exists.
        // A click then rebuilds it with both counters at zero.
        Do("wait 21");
        Assert.True(Get<GUITexture>("outroScreen").enabled);
        Assert.Null(GameObject.Find("First Person Controller"));
        Do("press mouse0");
        Assert.Equal(0, SetupScript.crystalsActivated + SetupScript.crystalsInPlace);
        Assert.False(Get<GUITexture>("outroScreen").enabled);
        Assert.NotNull(GameObject.Find("First Person Controller"));
    }

    [Fact]
    public void KeysSetTheResolutionToggleTheAimAndRestart()
    {
        Fresh();
        Do("press m");
        // The m key switches to 2560 by 1600 full screen.
        Assert.True(Screen.width == 2560 && Screen.height == 1600 && Screen.fullScreen);
        Do("press h");
        Assert.Null(GameObject.Find("aim"));
        Do("press h");
        Assert.NotNull(GameObject.Find("aim"));
        Do("goto kristal", "press mouse0", "wait 10.1");
        var setup = GameObject.Find("Setup");
        Do("press backspace");
        Assert.Equal(0, SetupScript.crystalsActivated + SetupScript.crystalsInPlace);
        // Backspace after an arrival makes a new Setup object rather than reusing the old one.
        Assert.NotSame(setup, GameObject.Find("Setup"));
    }

    [Fact]
    public void FreeingTheCursorPausesAndAClickResumes()
    {
        Fresh();
        Do("unlock");
        // Unlocking the cursor pauses time to 0 and swaps the view for blur, sepia and the splash
        // screen. Both look scripts stop.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Get<BlurEffect>("Main Camera").enabled && Get<SepiaToneEffect>("Main Camera").enabled);
        Assert.True(Get<GUITexture>("splash").enabled);
        Assert.False(Get<GUITexture>("aim").enabled);
        Assert.False(Get<MouseLook>("First Person Controller").enabled || Get<MouseLook>("Main Camera").enabled);
        Do("press mouse0");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Screen.lockCursor);
        Assert.False(Get<BlurEffect>("Main Camera").enabled || Get<GUITexture>("splash").enabled);
        Assert.True(Get<MouseLook>("First Person Controller").enabled && Get<MouseLook>("Main Camera").enabled);
    }

    [Fact]
    public void TheFpsCounterShowsTheRateZeroWhilePausedAndHidesOnTheZeroKey()
    {
        Fresh();
        Do("wait 1.1");
        var counter = Get<GUIText>("FPS");
        // After 1.1 s the counter reads about 50 per second, parsed with the invariant culture so
        // the decimal point is read the same everywhere.
        Assert.InRange(float.Parse(counter.text, System.Globalization.CultureInfo.InvariantCulture), 49f, 51f);
        Do("unlock");
        // While paused it shows 0. The 0 key blanks it and a second press shows a rate starting
        // with 5 again.
        Assert.Equal("0", counter.text);
        Do("press mouse0", "press 0");
        Assert.Equal("", counter.text);
        Do("press 0");
        Assert.StartsWith("5", counter.text);
    }

    [Fact]
    public void TheWalkerWalksRunsTurnsLooksFallsAndSteps()
    {
        Fresh();
        var walker = Get<FPSWalker>("First Person Controller");
        var body = walker.transform;
        var x = body.position.x;
        Do("axis Horizontal 1", "wait 1");
        // 4.08 m is 1.02 s at the walkSpeed of 4 checked below. Holding shift doubles it to 8.16.
        Assert.Equal(4.08f, body.position.x - x, 0.01f);
        Assert.Contains(walker.audio.clip.name, new[] { "step0", "step1", "step2", "step3" });
        Assert.Equal(4f, walker.walkSpeed);
        x = body.position.x;
        Do("hold leftshift", "wait 1");
        Assert.True(walker.isRunning);
        Assert.Equal(8.16f, body.position.x - x, 0.01f);
        Do("release leftshift", "axis Horizontal 0", "axis Mouse X 1", "axis Mouse X 0", "axis Mouse Y 10", "axis Mouse Y 0");
        Assert.True(body.TransformDirection(Vector3.forward).x > 0.25f);
        // One unit of Mouse Y 10 pitches the camera so its forward y equals sin 60°.
        Assert.Equal(Mathf.Sin(60 * 3.14159265f / 180), Get<Camera>("Main Camera").transform.TransformDirection(Vector3.forward).y, 3);
        // Lifting the body 5 m shows that it falls back to stand at y = 1 within a second.
        body.position = body.position + Vector3.up * 5;
        Do("wait 1");
        Assert.Equal(1f, body.position.y, 3);
    }

    [Fact]
    public void AmbienceFadesInFallsOffWithDistancePulsesAndCrystalsTurn()
    {
        Fresh();
        var ambient = Get<AudioSource>("zvucnik_ambient");
        var noise = Get<AudioSource>("zvucnik_noise");
        var light = Get<Light>("glow");
        var crystal = Get<Transform>("kristal");
        var (intensity, turn, y) = (light.intensity, crystal.rotation, crystal.position.y);
        Assert.Equal(0f, ambient.volume);
        // Within 3.1 s the ambience fades from 0 to 0.5. The distant noise source stays silent,
        // and the glow, crystal rotation and crystal height all change.
        Do("wait 3.1");
        Assert.Equal(0.5f, ambient.volume);
        Assert.Equal(0f, noise.volume);
        Assert.NotEqual(intensity, light.intensity);
        Assert.NotEqual(turn, crystal.rotation);
        Assert.NotEqual(y, crystal.position.y);
        Do("goto zvucnik_noise");
        // Standing at the noise source gives a volume between 0.35 and 0.4.
        Assert.InRange(noise.volume, 0.35f, 0.4f);
    }
}
