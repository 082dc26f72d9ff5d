/*
 * Plays the three minigames end to end through Play's typed commands, with a fixed seed per test
 * so the dealt cards, palm lines and voodoo targets repeat. CardsTests flips cards by Id and reads
 * each face from the card's Image sprite. PalmTests drags the pointer along each ChiromancyLine
 * from its start marker to its finish marker. VoodooTests presses pins onto the targets. Each
 * class checks a win, a failing path and the round clock, then checks that the minigame's objects
 * and canvas are gone once the verdict window shows text.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class CardsTests
{
    /// <summary>
    /// Reads the cards live in the scene at call time, so call it right after StartRound; by the
    /// verdict no cards remain.
    /// </summary>
    static GameCard[] Cards() => All("Card(Clone)").Select(g => g.GetComponent<GameCard>()).ToArray();

    static string Face(GameCard card) => card.GetComponent<Image>().sprite.name;

    /// <summary>
    /// Clicks are routed by the card's Id, because every card shares the name Card(Clone).
    /// </summary>
    static void Click(GameCard card) => Run("click Card(Clone) " + card.Id);

    [Fact]
    public void TurningUpEveryPairWinsTheRound()
    {
        Load(5);
        StartRound("PlayCards");
        var cards = Cards();
        // 18 cards make 9 pairs, and every card starts face down.
        Assert.Equal(18, cards.Length);
        Assert.All(cards, card => Assert.Equal("CardBack", Face(card)));
        // Grouping by Number and cutting each group into chunks of two yields matching pairs, even
        // when a number occurs more than twice.
        foreach (var pair in cards.GroupBy(card => card.Number).SelectMany(kind => kind.Chunk(2)))
        {
            Click(pair[0]);
            Click(pair[1]);
            // After the second click of a pair the first card is still face up, so a match is kept
            // at once rather than turned back.
            Assert.NotEqual("CardBack", Face(pair[0]));
        }
        // Clearing the last pair wins: the verdict ends with the reputation reward, and the cards
        // and their canvas are removed.
        WaitForVerdict();
        Assert.EndsWith("Репутации.", Text("DialogWindowText"));
        Assert.Empty(All("Card(Clone)"));
        Assert.Null(GameObject.Find("CanvasCards"));
    }

    [Fact]
    public void MismatchTurnsBackAndMatchedCardsStayUp()
    {
        Load(6);
        StartRound("PlayCards");
        var cards = Cards();
        var first = cards[0];
        var twin = cards.First(card => card != first && card.Number == first.Number);
        var others = cards.Where(card => card.Number != first.Number).ToArray();

        Click(first);
        // A second click on the same card turns it face down again instead of counting as a pair.
        Click(first);
        Assert.Equal("CardBack", Face(first));

        Click(first);
        Click(others[0]);
        // With two cards already up, a third click is ignored, so others[1] stays face down.
        Click(others[1]);
        Assert.NotEqual("CardBack", Face(others[0]));
        Assert.Equal("CardBack", Face(others[1]));
        // The mismatched pair is still visible after 0.3 seconds and is turned back by 0.4
        // seconds.
        Run("wait 0.3");
        Assert.NotEqual("CardBack", Face(first));
        Run("wait 0.1");
        Assert.Equal("CardBack", Face(first));
        Assert.Equal("CardBack", Face(others[0]));

        Click(first);
        Click(twin);
        // A matched pair stays up: clicking first again and waiting 0.5 seconds does not hide it.
        Click(first);
        Run("wait 0.5");
        Assert.NotEqual("CardBack", Face(first));
        Assert.NotEqual("CardBack", Face(twin));
    }

    [Fact]
    public void ClockRunningOutLosesTheRound()
    {
        Load(7);
        StartRound("PlayCards");
        // There is no verdict at 29.5 seconds and there is one by 30.1, so the clock runs out
        // between the two; the lost round shows a single window that mentions the bribe.
        Run("wait 29.5");
        Assert.Null(GameObject.Find("DialogWindow(Clone)"));
        Run("wait 0.6");
        WaitForVerdict();
        Assert.Contains("взятку", Text("DialogWindowText"));
        Assert.Single(All("DialogWindow(Clone)"));
        Assert.Empty(All("Card(Clone)"));
        Assert.Null(GameObject.Find("CanvasCards"));
    }
}

public class PalmTests
{
    /// <summary>
    /// Takes the lines from the head object's line list rather than by name, in the order that list
    /// holds them.
    /// </summary>
    static ChiromancyLine[] Lines() =>
        GameObject.Find("Chiromancy(Clone)").GetComponent<HeadOfChiromancy>().line.Select(line => line.GetComponent<ChiromancyLine>()).ToArray();

    [Fact]
    public void TracingAllSixLinesWins()
    {
        Load(8);
        StartRound("PlayChiromancy");
        Assert.True(GameObject.Find("CanvasChiromancy").GetComponent<Canvas>().enabled);
        var lines = Lines();
        foreach (var line in lines)
        {
            // Press on the start marker, pass over the line itself, then release on the finish
            // marker; each traced line is marked complite.
            MoveTo(line.startPosition);
            Run("down");
            MoveTo(line.gameObject);
            // While the button is held the trail follows the pointer.
            Assert.Equal(line.transform.position.x, line.line.transform.position.x, 2);
            MoveTo(line.finishPosition);
            Run("up");
            Assert.True(line.complite);
        }
        // The first line turns green once traced, and the log holds one Win per line, six in all,
        // plus WinAll.
        Assert.Equal(new Color(0, 1, 0).ToString(), lines[0].GetComponent<SpriteRenderer>().color.ToString());
        Assert.Equal(6, Log.ToString().Split('\n').Count(l => l.Trim() == "Win"));
        Assert.Contains("WinAll", Log.ToString());
        // After the verdict the palm and its lines are gone and the canvas is disabled.
        WaitForVerdict();
        Assert.EndsWith("Репутации.", Text("DialogWindowText"));
        Assert.Null(GameObject.Find("Chiromancy(Clone)"));
        Assert.Empty(All("PalmLine"));
        Assert.False(GameObject.Find("CanvasChiromancy").GetComponent<Canvas>().enabled);
    }

    [Fact]
    public void DragLeavingTheLineForOpenSpaceFinishesNothing()
    {
        Load(9);
        StartRound("PlayChiromancy");
        var line = Lines()[0];
        Vector3 start = line.startPosition.transform.position, finish = line.finishPosition.transform.position, middle = line.transform.position;
        // across is true when the line runs more horizontally than vertically; the 0.7 offset then
        // goes on y, otherwise on x, so the pointer leaves the line sideways.
        var across = Math.Abs(finish.x - start.x) > Math.Abs(finish.y - start.y);
        MoveTo(line.startPosition);
        Run("down");
        MoveTo(line.gameObject);
        Run(FormattableString.Invariant($"move {middle.x + (across ? 0 : 0.7f)} {middle.y + (across ? 0.7f : 0)}"));
        MoveTo(line.gameObject);
        MoveTo(line.finishPosition);
        // Coming back onto the line and releasing on the finish does not rescue the drag: the line
        // stays incomplete and no Win is logged.
        Run("up");
        Assert.False(line.complite);
        Assert.DoesNotContain("Win", Log.ToString());
    }

    [Fact]
    public void ClockRunningOutLoses()
    {
        Load(10);
        StartRound("PlayChiromancy");
        // Lose is logged within 20.5 seconds of the start.
        Run("wait 20.5");
        Assert.Contains("Lose", Log.ToString());
        WaitForVerdict();
        Assert.Single(All("DialogWindow(Clone)"));
        Assert.Null(GameObject.Find("Chiromancy(Clone)"));
        Assert.False(GameObject.Find("CanvasChiromancy").GetComponent<Canvas>().enabled);
    }
}

public class VoodooTests
{
    // Aims the pin's tip (1.65 below the pointer and 0.25 left of it) at the point, lets the pin settle and presses there.
    static void PinAt(Vector3 point) =>
        Run(FormattableString.Invariant($"move {point.x + 0.25f} {point.y + 1.65f}"), "wait 2", "down", "wait 0.2", "up");

    /// <summary>
    /// Counts the pin icons that are still fully opaque, which is how remaining pins are shown; a
    /// round starts with 7.
    /// </summary>
    static int PinImages() => All("PinImage").Count(g => g.GetComponent<Image>().color.a == 1);

    [Fact]
    public void PinningEveryTargetWinsAndTheNextClientComes()
    {
        Load(11);
        // Invite starts the round through the real client flow, so this test can also check the
        // reward and the next client.
        Invite("Voodoo(Clone)");
        Assert.True(GameObject.Find("CanvasVoodoo").GetComponent<Canvas>().enabled);
        var targets = All("Voodu(Clone)").Select(g => g.GetComponent<vooduCircul>()).ToArray();
        Assert.InRange(targets.Length, 2, 5);
        foreach (var target in targets)
            for (var tries = 0; !target.complite && tries < 2; tries++) PinAt(target.transform.position);
        Assert.All(targets, target => Assert.Equal("VooduHit", target.GetComponent<SpriteRenderer>().sprite.name));
        WaitForVerdict();
        Assert.EndsWith("+ 25$ +1 Репутации.", Text("DialogWindowText"));
        // The win offers a single button, and 0.1 seconds later the targets, stuck pins and canvas
        // are gone.
        Assert.Null(GameObject.Find("DialogWindowButtonNo"));
        Run("wait 0.1");
        Assert.Empty(All("Voodu(Clone)"));
        Assert.Empty(All("StuckIgla(Clone)"));
        Assert.False(GameObject.Find("CanvasVoodoo").GetComponent<Canvas>().enabled);

        // Accepting adds 25 to the starting 50 and one reputation point to 10, and the next client
        // is the palm client.
        Run("click DialogWindowButtonYes");
        Assert.Equal("$ 75", Text("MoneyCount"));
        Assert.Equal(11f, Parlour.Reputation);
        Assert.Null(GameObject.Find("BackgroundWithHero"));
        Invite("Chiromancy(Clone)");
        Assert.Equal("PalmClient", GameObject.Find("BackgroundWithHero").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void PressesOffTheTargetsUseUpThePinsAndLose()
    {
        Load(12);
        StartRound("PlayVoodoo");
        Assert.Equal(7, PinImages());
        // On the doll's edge, away from every zone: a pin sticks there but hits nothing.
        PinAt(new Vector3(2, -0.8f, 0));
        // A pin pressed on the doll uses up one pin and leaves one StuckIgla.
        Assert.Equal(6, PinImages());
        Assert.Single(All("StuckIgla(Clone)"));
        // Pressing at (8, 4), beside the doll, still uses up a pin but leaves no stuck pin.
        Run("move 8 4", "down", "up");
        Assert.Equal(5, PinImages());
        Assert.Single(All("StuckIgla(Clone)"));
        // Five more presses spend the last five pins, 7 in all, and the round is lost.
        for (int i = 0; i < 5; i++) Run("down", "up");
        Assert.Contains("Lose", Log.ToString());
        WaitForVerdict();
        Assert.Empty(All("StuckIgla(Clone)"));
        Assert.Empty(All("Voodu(Clone)"));
    }

    [Fact]
    public void ClockRunningOutLoses()
    {
        Load(13);
        StartRound("PlayVoodoo");
        // Lose is logged within 15.5 seconds of the start.
        Run("wait 15.5");
        Assert.Contains("Lose", Log.ToString());
        WaitForVerdict();
        Assert.Single(All("DialogWindow(Clone)"));
        Assert.Null(GameObject.Find("Voodoo(Clone)"));
    }
}
