/*
 * Checks the built game end to end by playing timed input through Program.Play and reading what
 * the screen would show: icon sprite names, light letters, the hum, the picture material's floats
 * and the craft positions. Each test gets a fresh scene and one opening frame, then plays spans of
 * seconds. Deal overwrites the dealt orders so that movement results are fixed. A, B, X and Y
 * claim slots 0 to 3 and dpad 1 and -1 claim slots 4 and 5, with a trailing 0 or 1 naming the pad.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MovementCommand;

/// <summary>
/// Each test begins the scene that the start builds and plays it with the pads' input. They share
/// the engine's scene, so they stay in this one class, which xunit runs one test at a time.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xunit makes a new instance for each test, so Build resets the shared scene every time.
    /// </summary>
    CommandSystem cs = Program.Build();

    public GameTests()
    {
        // 0.02 s rounds to one frame, so every Start has run and the first deal is shown before
        // the test begins.
        Program.Play("0.02");
    }

    string Icon(int slot)
    {
        Image image = cs.actionIcons[slot].GetComponent<Image>();
        return image.enabled ? image.sprite.name : "hidden";
    }

    string Icons() => string.Join(" ", Enumerable.Range(0, 6).Select(Icon));
    string Dealt() => string.Join(" ", cs.availableCommands);
    /// <summary>
    /// o is off, r is the interceptor (pad 0) and g is the invader (pad 1).
    /// </summary>
    string Lights() => string.Concat(cs.lights.Select(l => l.GetComponent<Image>().sprite.name[0]));
    AudioSource Hum => cs.GetComponent<Hummer>().sample;
    Material Picture => cs.GetComponent<Hummer>().pp.mat;
    float TimerHeight => UnityEngine.Object.FindObjectOfType<TimerBar>().GetComponent<RectTransform>().rect.height;
    const string Hidden = "hidden hidden hidden hidden hidden hidden";

    /// <summary>
    /// Only the first orders.Length slots are replaced; the rest keep what was dealt.
    /// </summary>
    void Deal(params MovementCommand[] orders)
    {
        for (int i = 0; i < orders.Length; i++)
            cs.availableCommands[i] = orders[i];
    }

    /// <summary>
    /// The interceptor ends with slots 0 to 2 and the invader with 3 to 5. The dpad takes a second
    /// line because one line holds one value per axis.
    /// </summary>
    void ClaimAllSix()
    {
        Program.Play("0.1 A0 B0 X0 Y1 DpadVert1=1");
        Program.Play("0.1 DpadVert1=-1");
    }

    /// <summary>
    /// Steps at most 600 single frames, about ten seconds, until the invader is gone. The winner's
    /// text must then appear between 0.4 and 0.55 s later, while the timer stays frozen.
    /// </summary>
    void AssertWin(TextFadeIn winner, TextFadeIn loser)
    {
        for (int frame = 0; frame < 600 && cs.player1.gameObject.activeSelf; frame++)
            Program.Play("0.0167");
        Assert.False(cs.player0.gameObject.activeSelf);
        Assert.False(cs.player1.gameObject.activeSelf);
        float timer = TimerHeight;
        Program.Play("0.4");
        Assert.False(winner.GetComponent<Text>().enabled);
        Program.Play("0.15");
        Assert.True(winner.GetComponent<Text>().enabled);
        Assert.True(winner.GetComponent<AudioSource>().isPlaying);
        Assert.False(loser.GetComponent<Text>().enabled);
        Assert.True(Picture.GetFloat("_BlackClose") > 1);
        Assert.Equal(Hidden, Icons());
        Assert.All(cs.GetComponents<AudioSource>(), a => Assert.False(a.isPlaying));
        Assert.Equal(0, cs.WarningClip.volume);
        Assert.Equal(timer, TimerHeight);
    }

    [Fact]
    public void FirstDealShowsEachSlotsOrderWithLightsOff()
    {
        Assert.Equal(Dealt(), Icons());
        Assert.Equal("oooooo", Lights());
        Assert.True(Hum.isPlaying);
    }

    [Fact]
    public void ClaimLightsThePlayersColourWithSoundNoiseAndShake()
    {
        Program.Play("0.1 A0 B1");
        Assert.Equal("rgoooo", Lights());
        Assert.True(cs.WarningClip.isPlaying);
        Assert.True(Hum.volume > 0.4f);
        Assert.True(Picture.GetFloat("_NoiseScale") > 0);
        Assert.NotEqual(new Vector3(0, 0, 0), UnityEngine.Object.FindObjectOfType<ScreenShake>().transform.position);
    }

    [Fact]
    public void RoundEndHidesTheDealAndCraftCarryOutTheirClaimsInClaimOrder()
    {
        Deal(RotateLeft, MoveForward);
        Program.Play("0.1 B1");
        Program.Play("0.1 A1");
        // 5.1 s have now passed since the opening frame, which ends the round.
        Program.Play("4.9");
        Assert.Equal(Hidden, Icons());
        Assert.Equal("oooooo", Lights());
        Program.Play("1.2");
        // The invader ran MoveForward, claimed first, then RotateLeft, ending at -8 facing up;
        // running them in slot order would have ended at (-10, 2).
        Assert.Equal(new Vector3(-8, 0, 0), cs.player1.transform.position);
        Assert.Equal(PlayerController.Dir.Up, cs.player1.m_currentDir);
    }

    [Fact]
    public void NextDealWaitsForASecondAndForBothCraftToBeDone()
    {
        Program.Play("5.05");
        // The next deal is still hidden 0.9 s after the round ends and shows 0.1 s later.
        Program.Play("0.9");
        Assert.Equal(Hidden, Icons());
        Program.Play("0.1");
        Assert.Equal(Dealt(), Icons());

        Deal(MoveForward, MoveForward, MoveForward);
        Program.Play("0.1 A0 B0 X0");
        // Three orders keep the interceptor busy past that second, so the deal waits until it is
        // done.
        Program.Play("4.95");
        Program.Play("1.2");
        Assert.Equal(Hidden, Icons());
        Program.Play("0.3");
        Assert.Equal(Dealt(), Icons());
        Assert.Equal("oooooo", Lights());
    }

    [Fact]
    public void InvaderWinsAtTheGoal()
    {
        // Round one's MoveLeft lifts the invader to y 2, so it passes the idle interceptor at (10,
        // 0) without their boxes meeting. At 2 units per order, the rounds take it from x -10 to
        // -6, 0, 6 and then 12.
        foreach (MovementCommand first in new[] { MoveLeft, MoveForward, MoveForward })
        {
            Deal(first, MoveForward, MoveForward);
            Program.Play("0.1 A1 B1 X1");
            Program.Play("6.5");
        }
        Deal(MoveForward, MoveForward, MoveForward);
        Program.Play("0.1 A1 B1 X1");
        AssertWin(cs.invaderWinnerThingy, cs.interceptorWinnerThingy);
    }

    [Fact]
    public void InterceptorWinsByTouchingTheInvader()
    {
        // Round one closes the gap from 20 to 8 units, and round two brings the craft head-on.
        Deal(MoveForward, MoveForward, MoveForward, MoveForward, MoveForward, MoveForward);
        ClaimAllSix();
        Program.Play("1.6");
        Deal(MoveForward, MoveForward, MoveForward, MoveForward, MoveForward, MoveForward);
        ClaimAllSix();
        AssertWin(cs.interceptorWinnerThingy, cs.invaderWinnerThingy);
    }

    [Fact]
    public void SetProgressUpOnlyGrowsTheTimerBar()
    {
        TimerBar bar = UnityEngine.Object.FindObjectOfType<TimerBar>();
        // Half of 300 is 150; a lower SetProgressUp leaves the bar, and 0.75 raises it to 225.
        bar.SetProgress(0.5f);
        bar.SetProgressUp(0.25f);
        Assert.Equal(150, TimerHeight);
        bar.SetProgressUp(0.75f);
        Assert.Equal(225, TimerHeight);
    }

    [Fact]
    public void RestartOpensThePictureAgain()
    {
        PostProcess pp = cs.GetComponent<Hummer>().pp;
        pp.TriggerClose();
        // 0.2 s after TriggerClose the close value is past 1, and one frame after Restart it is 0.
        Program.Play("0.2");
        Assert.True(Picture.GetFloat("_BlackClose") > 1);
        pp.Restart();
        Program.Play("0.02");
        Assert.Equal(0, Picture.GetFloat("_BlackClose"));
    }

    [Fact]
    public void DpadClaimsSlotsFourAndFiveAndAClaimedSlotStaysWithItsFirstPlayer()
    {
        Program.Play("0.1 DpadVert0=1 DpadVert1=-1");
        // The swapped presses change neither slot claimed in the frame before.
        Program.Play("0.1 DpadVert0=-1 DpadVert1=1");
        Assert.Equal("oooorg", Lights());
    }

    [Fact]
    public void SameFrameTieGivesTheSlotToExactlyOnePlayer()
    {
        Deal(MoveForward);
        // The light shown must match the one craft that moves 2 units from its start.
        Program.Play("0.1 A0 A1");
        char light = Lights()[0];
        Program.Play("6");
        bool interceptorMoved = cs.player0.transform.position.x == 8;
        bool invaderMoved = cs.player1.transform.position.x == -8;
        Assert.NotEqual(interceptorMoved, invaderMoved);
        Assert.Equal(interceptorMoved ? 'r' : 'g', light);
    }

    [Fact]
    public void FullPlayerNeitherClaimsNorHumsAndAllSixClaimedEndTheRound()
    {
        Program.Play("0.1 A0 B0 X0");
        Program.Play("0.7");
        // The hum is back at 0.4 by now, so the check below shows the fourth press raised nothing.
        Program.Play("0.1 Y0 DpadVert0=1");
        Assert.Equal("rrrooo", Lights());
        Assert.Equal(0.4f, Hum.volume);
        Assert.Equal(Dealt(), Icons());
        // The invader's three claims fill the last slots and end the round at once.
        Program.Play("0.1 Y1 DpadVert1=1");
        Program.Play("0.1 DpadVert1=-1");
        Assert.Equal(Hidden, Icons());
    }

    [Fact]
    public void MovesAndStrafesFollowTheFacingWithinTheFieldAndTheInterceptorWinsNothingAtTheGoal()
    {
        // The interceptor turns to face up, and its two MoveRight steps stop at the field edge x
        // 12 instead of 14. The invader strafes to y 2, turns up and moves forward to y 4.
        Deal(RotateRight, MoveRight, MoveRight, MoveLeft, RotateLeft, MoveForward);
        ClaimAllSix();
        Program.Play("2");
        Assert.Equal(new Vector3(12, 0, 0), cs.player0.transform.position);
        Assert.Equal(PlayerController.Dir.Up, cs.player0.m_currentDir);
        Assert.Equal(new Vector3(-10, 4, 0), cs.player1.transform.position);
        Assert.Equal(PlayerController.Dir.Up, cs.player1.m_currentDir);
        Assert.True(cs.player0.gameObject.activeSelf);
        // Reaching the goal gives the interceptor no win.
        Assert.False(cs.interceptorWinnerThingy.GetComponent<Text>().enabled);
    }
}
