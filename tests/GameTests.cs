using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// One class: the engine's world is one, so these run one at a time, each from a fresh start.
public class GameTests
{
    readonly StringWriter output = new();

    /// <summary>
    /// xUnit builds a new instance per test, so each test gets its own captured console and a fresh
    /// Game.Start.
    /// </summary>
    public GameTests()
    {
        Console.SetOut(output);
        Game.Start();
    }

    /// <summary>
    /// Select is lazy, and Last on a projected array can run only the final selector, so ToList
    /// makes every command run in order; only the last reply is returned.
    /// </summary>
    static string Run(params string[] commands) => commands.Select(Game.Run).ToList().Last();
    /// <summary>
    /// The true argument includes inactive objects; First throws when no component has that name.
    /// </summary>
    static T Find<T>(string name) where T : Component => Object.FindObjectsOfType<T>(true).First(c => c.name == name);
    static float Water() => Find<Transform>("Water").position.y;
    /// <summary>
    /// Single throws unless exactly one hole is open.
    /// </summary>
    static Hole OpenHole() => Object.FindObjectsOfType<Hole>().Single(h => h.isOpen);
    /// <summary>
    /// Aims at the west plank's starting spot, which APlankTouchingTheSeaGoesBack confirms as (-2,
    /// 0.6, -2).
    /// </summary>
    const string PickUpWestPlank = "aim -2 0.6 -2";

    [Fact]
    public void PlayLoadsTheLevel()
    {
        Assert.StartsWith("scene 1 ", Run("click Play"));
        Assert.StartsWith("commands: ", Run("wait 2x"));
    }

    [Fact]
    public void ExitQuits()
    {
        Assert.Equal("quit", Run("click Exit"));
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void HolesBreakOpenOverTime()
    {
        Assert.Contains("open holes 0", Run("click Play", "wait 2.9"));
        // The first hole opens between 2.9 and 5.2 seconds after Play.
        Assert.Contains("open holes 1", Run("wait 2.3"));
        Assert.Equal(Color.black, OpenHole().GetComponent<MeshRenderer>().material.color);
        Assert.True(OpenHole().transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void WaterMovesAtOpenHolesTimesSpeed()
    {
        Run("click Play", "wait 2.9");
        Assert.Equal(0, Water());
        Run("wait 2.3");
        float before = Water();
        Run("wait 1");
        // One open hole lowers the water by 0.1 per second, checked to 3 decimal places.
        Assert.Equal(0.1, before - Water(), 3);
    }

    [Fact]
    public void RightClickPicksUpAPlankAndDropsIt()
    {
        Assert.Contains("held Plank West", Run("click Play", PickUpWestPlank, "right"));
        var plank = Find<Rigidbody>("Plank West");
        Assert.False(plank.useGravity);
        Assert.True(Find<LineRenderer>("Player Camera").enabled);
        Run("aim 3 1 0", "wait 0.02");
        Assert.Equal(Find<Transform>("Pick Up Point").position, plank.transform.position);
        Assert.Contains("held nothing", Run("right"));
        Assert.True(plank.useGravity);
        Assert.Contains("held nothing", Run("aim 0 1 4", "right"));
    }

    [Fact]
    public void LeftClickNailsAHeldPlankToTheWall()
    {
        Assert.Contains("held nothing", Run("click Play", PickUpWestPlank, "right", "aim -1 1 4", "left"));
        Assert.True(Find<ParticleSystem>("Smoke A").isPlaying);
        Assert.Contains("Sound: Repair\nSound: Shoot", output.ToString());
        var plank = Find<AttachableObject>("Plank West");
        Assert.Equal("Nail(Clone)", plank.transform.GetChild(0).name);
        var attachment = Assert.Single(plank.attachments);
        Assert.Equal(0.05, attachment.nails[0].joint.anchor.z, 3);
        Run("aim -1.2 1.2 4", "left");
        Assert.Equal(2, attachment.nails.Count);
        // Each nail adds 20, so two nails give 40.
        Assert.Equal(40, attachment.breakThreshold);
        Assert.NotEqual(attachment.nails[0].joint.connectedAnchor, attachment.nails[1].joint.connectedAnchor);
        Assert.Equal("North Wall", attachment.nails[1].nailPoint.parent.name);
        Run("right");
        Assert.Null(plank.gameObject.GetComponent<AttachableObject>());
        Assert.Null(plank.gameObject.GetComponent<FixedJoint>());
    }

    [Fact]
    public void ANailHangsOnAFixedWallsRootOrOnAnyOtherObject()
    {
        Run("click Play", "aim 0 2 4", "left");
        Assert.Equal("Boat", Find<Transform>("Nail(Clone)").parent.name);
        Assert.Null(Find<Transform>("North Wall").GetComponent<AttachableObject>());
        // Once untagged, the south wall is no longer fixed, so the nail is parented to the wall
        // itself, not the boat.
        Find<Transform>("South Wall").gameObject.tag = "Untagged";
        Run("aim 0 2 -4", "left");
        Assert.Equal("Nail(Clone)", Find<Transform>("South Wall").GetChild(0).name);
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void AnAttachmentBreaksOnlyOverItsThreshold()
    {
        Run("click Play", PickUpWestPlank, "right", "aim -1 1 4", "left");
        var plank = Find<AttachableObject>("Plank West");
        var attachment = plank.attachments[0];
        attachment.ForceOnAttachment(20);
        Assert.Single(plank.attachments);
        // A force of exactly 20 leaves one nail holding, and 20.5 breaks it.
        attachment.ForceOnAttachment(20.5f);
        Assert.Empty(plank.attachments);
        Assert.Null(plank.GetComponent<FixedJoint>());
    }

    [Fact]
    public void APlankOverAnOpenHoleClosesIt()
    {
        Run("click Play", PickUpWestPlank, "right", "wait 5.2");
        var rushingWater = OpenHole().transform.GetChild(0).gameObject;
        // The plank is aimed at whichever side the open hole is on.
        Assert.Contains("open holes 0", Run(OpenHole().transform.position.x < 0 ? "aim -1 1 4" : "aim 1 1 4", "wait 0.1"));
        Assert.False(rushingWater.activeSelf);
        float level = Water();
        Run("wait 0.5");
        Assert.Equal(level, Water());
        // Moving the plank away opens the hole again.
        Assert.Contains("open holes 1", Run("aim 0 1 -4", "wait 0.1"));
    }

    [Fact]
    public void APlankTouchingTheSeaGoesBack()
    {
        // Aims far below the deck so the plank touches the sea.
        Run("click Play", PickUpWestPlank, "right", "aim 0 -10 0", "wait 0.02");
        Assert.Contains("Hit!", output.ToString());
        Assert.Equal(new Vector3(-2, 0.6f, -2), Find<Transform>("Plank West").position);
    }

    [Fact]
    public void AudioManagerPlaysSoundsByNameAndSongsInTurn()
    {
        Run("click Play", "wait 36");
        AudioManager.instance.Play("Shoot");
        Assert.Matches(@"Sound: Storm\s+Sound: Sea Shanty\s+Sound: Storm\s+Sound: Shoot", output.ToString());
    }

    [Fact]
    public void ColliderBoundsLogsTheDeckAtStart()
    {
        Run("click Play", "wait 0.02");
        Assert.Contains("Collider Center : (0.00, -0.25, 0.00)\nCollider Size : (8.00, 0.50, 8.00)\nCollider bound Minimum : (-4.00, -0.50, -4.00)\nCollider bound Maximum : (4.00, 0.00, 4.00)", output.ToString());
    }

    [Fact]
    public void TheFailScreenShowsWhenTheWaterReachesItsLowestLevel()
    {
        // The lowest level is reached between 9 and 13 seconds, and Restart and Menu can't be
        // clicked before then.
        Assert.Contains("fail UI hidden", Run("click Play", "wait 9"));
        Assert.StartsWith("hidden, can't be clicked: Restart\n", Run("click Restart"));
        Assert.StartsWith("hidden, can't be clicked: Menu\n", Run("click Menu"));
        Assert.Contains("fail UI shown", Run("wait 4"));
    }

    const string FreshLevel = "| water 0.000 | open holes 0 | held nothing | fail UI hidden";

    [Fact]
    public void RestartGivesAFreshLevelThatCanBeLostAgain()
    {
        Run("click Play", "wait 13");
        Assert.EndsWith(FreshLevel, Run("click Restart"));
        // Restarting must not duplicate audio sources.
        Assert.Equal(3, Object.FindObjectsOfType<AudioSource>().Length);
        Assert.Contains("fail UI shown", Run("wait 13"));
    }

    [Fact]
    public void MenuLeadsToTheMainMenuAndPlayToAFreshLevel()
    {
        Assert.StartsWith("scene 0 ", Run("click Play", "wait 13", "click Menu"));
        Assert.EndsWith(FreshLevel, Run("click Play"));
        Assert.Contains("fail UI shown", Run("wait 13"));
    }
}
