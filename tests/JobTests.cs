// A test a job of ../shared/JOBS.md, typed into the example, then the rules the jobs rest on. The engine's
// state is static: the tests stay in one class, which xunit runs in turn.
using System.Linq;
using Xunit;
using static Game;

public class JobTests
{
    static string Run(params string[] lines)
    {
        // Start queues the Customization scene again and the first Step("") loads it; as a Single
        // load, it clears the scenes a previous test left. The result is the report after the last
        // line.
        Start();
        return lines.Aggregate(Step(""), (_, line) => Step(line));
    }

    // Picks the Shotgun and the Revolver, then runs the lines in the room.
    static string Room(params string[] lines) => Run(["LoadGame", "ChangeSriptableObject 1", "JoinLobby", "ChangeSriptableObject 1", "JoinLobby", "", .. lines]);

    [Fact]
    public void LaserToggleAndLoadGame()
    {
        Assert.Contains("laser on, Laser True", Run("EnableLaser true"));
        Assert.StartsWith("*Lobby: weapon Rifle", Step("LoadGame"));
    }

    [Fact]
    public void PrimaryPickWraps()
    {
        Assert.Contains("weapon Sniper", Run("LoadGame", "ChangeSriptableObject -1"));
        Assert.Contains("weapon Rifle", Step("ChangeSriptableObject 1"));
        Assert.StartsWith("*SecondarySelect: weapon Pistol", Step("JoinLobby"));
    }

    [Fact]
    public void SecondaryPickWraps()
    {
        Assert.Contains("weapon Revolver", Run("LoadGame", "JoinLobby", "ChangeSriptableObject -1"));
        Assert.Contains("weapon Pistol", Step("ChangeSriptableObject 1"));
        Assert.StartsWith("*Room: ", Step("JoinLobby"));
    }

    [Fact]
    public void MainSceneIsActiveAndHidden()
    {
        Assert.Matches(@"^Room: .* \|\| \*Main: roots shown 0 of 2$", Room());
    }

    [Fact]
    public void LoadoutShowsThePickedPrimaryAlone()
    {
        Assert.Matches(@"local: .* weapon Shotgun\(Clone\) .* camera on canvas on health 50 \| remote: .* weapon Shotgun\(Clone\) .* camera off canvas off health 50", Room());
    }

    [Fact]
    public void WheelSwitchesTheLocalWeaponAndWraps()
    {
        Assert.Matches(@"local: .* weapon Revolver\(Clone\) .* remote: .* weapon Shotgun\(Clone\) ", Room("Mouse_ScrollWheel=1"));
        Assert.Matches(@"local: .* weapon Shotgun\(Clone\) .* remote", Step("Mouse_ScrollWheel=1"));
        Assert.Matches(@"local: .* weapon Revolver\(Clone\) .* remote", Step("Mouse_ScrollWheel=-1"));
    }

    [Fact]
    public void RightMouseAimsDownSights()
    {
        Assert.Contains("fov 60 ADS True", Room("Mouse1"));
        Assert.Contains("fov 80 ADS False", Step(""));
    }

    [Fact]
    public void ClickShootsTheRemoteOncePerPress()
    {
        Assert.Matches(@"health 50 \| remote: .* health 45", Room("Mouse0"));
        // Mouse0 still held counts as no new press, since GetKeyDown also checks the previous
        // frame's keys, so health stays 45.
        Assert.EndsWith("health 45 || *Main: roots shown 0 of 2", Step("Mouse0"));
    }

    [Fact]
    public void ShotAtNoPlayerChangesNothing()
    {
        Assert.Matches(@"health 50 \| remote: .* health 50 ", Room("Mouse_X=0.9", "Mouse0"));
    }

    [Fact]
    public void PlayerAtZeroHealthIsDestroyed()
    {
        // Twenty lines alternate Mouse0 and nothing, giving ten presses; at the 5 per shot seen
        // above, they take 50 to 0.
        Assert.Contains("| remote destroyed ||", Room([.. Enumerable.Range(0, 20).Select(i => i % 2 == 0 ? "Mouse0" : "")]));
    }

    [Fact]
    public void LocalPlayerMovesWhereItFaces()
    {
        // Drag 6 keeps 1 - 6 × 0.02 = 0.88 of the velocity each frame, so 0.528 is a push of 0.6
        // after drag, and it moves the body 0.528 × 0.02 ≈ 0.011 on z.
        Assert.Matches(@"local: position \(0, 1, 0.011\) velocity \(0, 0, 0.528\) drag 6 .* remote: position \(0, 1, 5\) velocity \(0, 0, 0\)", Room("Vertical=1"));
        // Mouse_X=0.9 turns the player to face +x, as the look test shows, and 0.704 is 0.8 ×
        // 0.88.
        Assert.Contains("velocity (0.704, 0, 0)", Room("LeftShift Mouse_X=0.9", "Vertical=1"));
    }

    [Fact]
    public void OnTheSlopeThePushFollowsIt()
    {
        // Pushing +x for 25 frames brings the body onto the Slope, whose top rises at 20° from x =
        // 1, so its velocity gains a positive y.
        Assert.Matches(@"velocity \(3\.\d+, 0\.[1-9]\d*, 0\) drag 6", Room([.. Enumerable.Repeat("Horizontal=1", 25)]));
    }

    [Fact]
    public void JumpOnlyWhenGroundedAndAirPushIsScaled()
    {
        // 4.4 is the jumpForce of 5 times the drag factor 0.88. The next frame, with no new jump,
        // keeps 4.4 × 0.88 = 3.872, as the stub has no gravity.
        Assert.Contains("velocity (0, 4.4, 0) drag 6", Room("Space", "Space"));
        Assert.Contains("velocity (0, 3.872, 0)", Step("Space"));
        Assert.Matches(@"velocity \(0\.\d+, 0\.\d+, 0\.288\) drag 2", Room([.. Enumerable.Repeat("Horizontal=1", 25), "Space", .. Enumerable.Repeat("", 22), "Space Vertical=1"]));
    }

    [Fact]
    public void MouseLooksWithinNinetyAndEscapeFreesTheCursor()
    {
        Assert.StartsWith("Room: cursor Locked visible False", Room());
        Assert.StartsWith("Room: cursor None visible False", Step("Escape"));
        Assert.Matches(@"facing \(1, 0, 0\) looking \(0, -1, 0\) .* remote: .* facing \(0, 0, 1\) looking \(0, 0, 1\)", Room("Mouse_X=0.9 Mouse_Y=-2"));
    }

    [Fact]
    public void WeaponHolderFollowsItsAnchor()
    {
        // With no turn, the anchor's offset (0.3, -0.3, 0.5) is added to the camera at (0, 1.6,
        // 0). Looking straight down turns the offset into (0.3, -0.5, -0.3), which gives (0.3,
        // 1.1, -0.3).
        Assert.Contains("at (0.3, 1.3, 0.5)", Room());
        Assert.Contains("at (0.3, 1.1, -0.3)", Step("Mouse_Y=-0.9"));
    }
}
