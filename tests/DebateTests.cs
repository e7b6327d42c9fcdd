/*
 * Checks the debate scene: the graph's two lines, the mood icon bands, the interruption, where
 * speech boxes are placed, how answers fill pending choices, and the choice screen's open and
 * close cycle with its command. A new instance per test builds a fresh DebateScene. Words go
 * through Say, and time is stepped with Host.Play so that the Graph and PlayAnim updates driven by
 * the flowchart's variables get to run.
 */
using AbstractSpeechBox;
using System.Linq;
using UnityEngine;
using Xunit;

public class DebateTests
{
    DebateScene debate = new DebateScene();

    LineRenderer Line(bool player = true)
    {
        return (player ? debate.graph.playerGraphObject : debate.graph.opponentGraphObject).GetComponent<LineRenderer>();
    }

    float Last(LineRenderer line)
    {
        // Height of a line's newest point; a line with no points would throw here.
        return line.GetPosition(line.positionCount - 1).y;
    }

    [Fact]
    public void TheGraphStartsWithTheFlowchartAndJumpsByTheScoresChange()
    {
        // Three seconds without "start" add no points, because the graph waits for the flowchart's
        // flag.
        Host.Play(3);
        Assert.Equal(0, Line().positionCount);
        debate.Say("start");
        Host.Play(1);
        float player = Last(Line());
        float opponent = Last(Line(false));
        // A score change moves each line's newest point by exactly that change, here +7 and -3, to
        // within three decimals.
        debate.Say("score", "7", "-3");
        Host.Play(1);
        Assert.Equal(3, Line().positionCount);
        Assert.Equal(player + 7, Last(Line()), 3);
        Assert.Equal(opponent - 3, Last(Line(false)), 3);
    }

    [Fact]
    public void NoiseAlternatesLinesScrollPastTheirLengthAndStopAfterGameOver()
    {
        debate.Say("start");
        float height = 0;
        for (int tick = 0; tick < 4; tick++)
        {
            Host.Play(1);
            // Even ticks move the player's line up or keep it level, and odd ticks move it down or
            // keep it level.
            Assert.True(tick % 2 == 0 ? Last(Line()) >= height : Last(Line()) <= height);
            height = Last(Line());
        }
        Host.Play(26);
        // After more than 20 points the lines keep 21 points and scroll, so the last one stays at
        // x = 10, the graph's length.
        Assert.Equal(21, Line(false).positionCount);
        Host.Play(3);
        Assert.Equal(21, Line().positionCount);
        Assert.Equal(10, Line().GetPosition(20).x, 3);
        debate.Say("over");
        height = Last(Line());
        // Once the game is over, a score of 60 no longer moves the line.
        debate.Say("score", "60", "0");
        Host.Play(2);
        Assert.Equal(height, Last(Line()));
        Assert.Equal("smiley", debate.Icon());
    }

    [Fact]
    public void TheMoodIconFollowsThePlayersScoreBands()
    {
        debate.Say("start");
        // Each entry pairs a player score with the expected icon: 50 and above smiley, 30 to 49
        // medSmile, -14 to 29 neutral, -44 to -15 medFrown, and -45 and below frowny.
        string[] bands = { "50 smiley", "49 medSmile", "30 medSmile", "29 neutral", "-14 neutral", "-15 medFrown", "-44 medFrown", "-45 frowny" };
        foreach (string band in bands)
        {
            debate.Say("score", band.Split(' ')[0], "0");
            Host.Play(1);
            Assert.Equal(band.Split(' ')[1], debate.Icon());
        }
    }

    [Fact]
    public void TheInterruptionPlaysOnce()
    {
        Host.Play(1);
        Assert.Empty(debate.playAnim.anim.played);
        debate.Say("interrupt");
        Host.Play(1);
        Assert.Equal(new[] { "InterruptionAnim" }, debate.playAnim.anim.played);
    }

    [Fact]
    public void SpeechBoxesArePlacedAtTheMouths()
    {
        // The player's box sits at the player's mouth unturned; the enemy's box sits at the
        // enemy's mouth, turned 180 degrees about y.
        debate.Say("say", "player");
        debate.Say("say", "enemy");
        Assert.Contains("boxes [(-5.0, 1.0, 0.0) turned (0.0, 0.0, 0.0), (5.0, 1.0, 0.0) turned (0.0, 180.0, 0.0)]", debate.Show());
        Assert.Same(debate.controller.enemyMouth, debate.controller.getMouth(CharacterType.ENEMY));
    }

    [Fact]
    public void AnAnswerFillsThePendingChoiceOnce()
    {
        // A choice added without "ask" is not pending, so the answer "ignored" leaves it null.
        debate.controller.choices.Add(new Choice());
        debate.Say("answer", "ignored");
        debate.Say("ask");
        debate.Say("answer", "first");
        debate.Say("answer", "second");
        Assert.Equal(new[] { null, "first" }, debate.controller.choices.Select(c => c.playerChoice));
    }

    [Fact]
    public void TheChoiceHistoryShowsOnePanelPerChoiceUntilClosed()
    {
        debate.Say("ask");
        debate.Say("answer", "A");
        debate.Say("choices");
        Assert.EndsWith("screen shown [A] | command waiting", debate.Show());
        // Closing hides the screen and continues the command. Reopening shows one panel for every
        // choice recorded so far.
        debate.Say("close");
        Assert.EndsWith("screen hidden | command continued", debate.Show());
        debate.Say("ask");
        debate.Say("answer", "B");
        debate.Say("choices");
        Assert.EndsWith("screen shown [A, B] | command waiting", debate.Show());
    }
}
