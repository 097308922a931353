/*
 * Each test checks one rule or error path that the scenarios in Jobs depend on. They use the same
 * Game helpers and restart through Fresh. Some tests set shared static state such as the platform,
 * and must put it back so later tests start as before.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

// The rules and error paths that the jobs rest on, each once.
public class Rules
{
    [Fact]
    public void Placement_KeepsCrystalsOutOfObstacleColumnsAndApart()
    {
        // Placement is random, so five fresh levels are checked.
        for (var run = 0; run < 5; run++)
        {
            Fresh();
            var crystals = All("crystal(Clone)").Select(c => c.transform.position).ToArray();
            foreach (var obstacle in All("obstacle"))
            {
                // Each obstacle blocks a square column: half its collider width plus 0.5. A width
                // of 4, for example, keeps crystals at least 2.5 away on both x and z.
                var half = ((Collider)obstacle.GetComponent(typeof(Collider))).size.x / 2 + 0.5f;
                var at = obstacle.transform.position;
                Assert.All(crystals, c => Assert.False(Math.Abs(c.x - at.x) < half && Math.Abs(c.z - at.z) < half));
            }
            for (var i = 0; i < crystals.Length; i++)
                for (var j = i + 1; j < crystals.Length; j++)
                    Assert.True(Vector3.Distance(crystals[i], crystals[j]) >= 40f);
        }
    }

    [Fact]
    public void Click_APressDraggedOntoACrystalDoesNotFireAndACrystalRisesOnce()
    {
        Fresh();
        // A press that starts off a crystal and is released on it does not count. The later two
        // presses a frame apart raise the count only to 1.
        Do("hold mouse0", "goto kristal", "release mouse0");
        Assert.Equal(0, SetupScript.crystalsActivated);
        Do("press mouse0", "wait 0.02", "press mouse0");
        Assert.Equal(1, SetupScript.crystalsActivated);
    }

    [Fact]
    public void StreamsNotReady_TheScreenShowsTheErrorAndItsHologramStaysOff()
    {
        // A site that differs from the last one makes Fresh call Begin again. With a site given,
        // Begin does not wait for the streams.
        Fresh("file:///nonexistent/");
        Do("goto kristal", "press mouse0", "wait 10.1", "goto holoCollider_1");
        Assert.Equal("TransmissionError", Get<Renderer>("ekrani").materials[0].mainTexture.name);
        var screen = Get<ScreenScript>("holoCollider_1");
        Assert.True(screen.isError && screen.isActive);
        // In the error state the screen is active and shows TransmissionError, but the aim keeps
        // its plain texture. A click leaves the hologram off.
        Assert.Equal("aim", Aim);
        Do("press mouse0");
        Assert.False(Get<Renderer>("hologram_1").enabled);
    }

    [Fact]
    public void Figure_ShowsTheClickCountAndWaitsForFiveCrystalsInPlace()
    {
        Fresh();
        Click(1, 4);
        Do("goto androida");
        // After four clicks the figure's aim shows memory4.
        Assert.Equal("memory4", Aim);
        Click(5, 5);
        // One second after the fifth click the crystals have not yet arrived. The figure keeps its
        // tag and no forceField is found.
        Do("goto androida", "press mouse0", "wait 1");
        Assert.Equal("androida", GameObject.Find("androida").tag);
        Assert.Null(GameObject.Find("forceField"));
    }

    [Fact]
    public void Steps_WaterUsesItsClipsAndSpeedAndTheForceFieldSoundDoesNotOverlap()
    {
        Fresh();
        var walker = Get<FPSWalker>("First Person Controller");
        // Walking in the pond uses clips step5 to step8 at speed 2.
        Do("goto pond", "axis Vertical 1", "wait 1");
        Assert.Contains(walker.audio.clip.name, new[] { "step5", "step6", "step7", "step8" });
        Assert.Equal(2f, walker.walkSpeed);
        var field = Get<AndroidaScript>("androida").forceField;
        field.active = true;
        Do("goto androida", "wait 0.3");
        Assert.True(field.audio.isPlaying);
        field.audio.Stop();
        // Once stopped, the force field sound stays silent for 1 s and restarts within the next
        // 0.6 s.
        Do("wait 1");
        Assert.False(field.audio.isPlaying);
        Do("wait 0.6");
        Assert.True(field.audio.isPlaying);
    }

    [Fact]
    public void WebPlayer_StartsPausedUntilAClick()
    {
        // The platform and cursor lock are static, shared by every test. The finally block
        // restores LinuxPlayer whatever the outcome.
        Application.platform = RuntimePlatform.WindowsWebPlayer;
        Screen.lockCursor = false;
        try
        {
            Fresh();
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Get<GUITexture>("splash").enabled);
            Do("press mouse0");
            Assert.Equal(1f, Time.timeScale);
        }
        finally
        {
            Application.platform = RuntimePlatform.LinuxPlayer;
        }
    }
}
