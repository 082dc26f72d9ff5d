/*
 * Checks the parlour screen around the minigames. It covers the opening money and reputation, and
 * a client's arrival and typed speech leading into the voodoo round. It also covers what a lost
 * round costs: a bribe while money lasts, sending the client away otherwise, and the closing
 * window once reputation reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class ParlourTests
{
    [Fact]
    public void ParlourOpens()
    {
        Load(1);
        Assert.Equal("$ 50", Text("MoneyCount"));
        Assert.Equal("Репутация: 10%", Text("ReputationInfo"));
        // A reputation of 10% shows as a bar fill of 0.1.
        Assert.Equal(0.1f, GameObject.Find("RaputationBar").GetComponent<Image>().fillAmount, 3);
        Assert.Null(GameObject.Find("SpeachBackground"));
        Assert.Null(GameObject.Find("BackgroundWithHero"));
        Assert.Null(GameObject.Find("CanvasCards"));
    }

    [Fact]
    public void InvitedClientArrivesSpeaksAndStartsTheRitual()
    {
        Load(2);
        Run("click ButtonInvuteClient", "wait 2");
        // The client takes more than 2 seconds to arrive and starts speaking within 4 seconds
        // more.
        Assert.Null(GameObject.Find("SpeachBackground"));
        WaitFor(() => GameObject.Find("SpeachBackground") != null, 4);
        Assert.Equal("RitualClient", GameObject.Find("BackgroundWithHero").GetComponent<Image>().sprite.name);
        // A second invite click while the client speaks neither skips the typing nor brings
        // another client.
        Run("wait 0.5", "click ButtonInvuteClient");
        // The line is typed letter by letter.
        Assert.InRange(Text("SpeachText").Length, 2, 20);
        // xUnit's StartsWith takes the expected start first, so this checks that the partly typed
        // text is a prefix of the full line.
        Assert.StartsWith(Text("SpeachText"), "Я хочу cдать зачет по физике, не могли бы вы");
        WaitFor(() => Text("SpeachText").EndsWith("путем какого-нибудь ритуала?"), 10);
        WaitFor(() => GameObject.Find("Voodoo(Clone)") != null, 3);
        Assert.Null(GameObject.Find("SpeachBackground"));
        // Once the line is done the voodoo round opens with the room shadowed; 8 seconds later
        // there is still one round and no new speech.
        Assert.True(GameObject.Find("Shadow").GetComponent<Image>().color.a > 0.4f);
        Run("wait 8");
        Assert.Single(All("Voodoo(Clone)"));
        Assert.Null(GameObject.Find("SpeachBackground"));
    }

    [Fact]
    public void LostRoundOffersABribeThenWithTooLittleMoneySendsTheClientAway()
    {
        Load(3);
        Invite("Voodoo(Clone)");
        WasteThePins();
        WaitForVerdict();
        Assert.Contains("взятку", Text("DialogWindowText"));
        Assert.Equal("Дать взятку 50$", Text("DialogWindowTextYes"));
        Assert.Equal("Выгнать", Text("DialogWindowTextNo"));
        // The bribe takes the whole 50 and leaves reputation at 10.
        Run("click DialogWindowButtonYes");
        Assert.Null(GameObject.Find("DialogWindow(Clone)"));
        Assert.Null(GameObject.Find("BackgroundWithHero"));
        Assert.Equal("$ 0", Text("MoneyCount"));
        Assert.Equal(10f, Parlour.Reputation);

        // The order moves on only after a win: the ritual client comes again.
        Invite("Voodoo(Clone)");
        Assert.Equal("RitualClient", GameObject.Find("BackgroundWithHero").GetComponent<Image>().sprite.name);
        WasteThePins();
        WaitForVerdict();
        // With no money left only one button remains, and sending the client away takes 2 × 1.3
        // reputation, so 10 becomes 7.4, shown as 7%.
        Assert.Equal("Выгнать недовльца", Text("DialogWindowTextYes"));
        Assert.Null(GameObject.Find("DialogWindowButtonNo"));
        Run("click DialogWindowButtonYes");
        Assert.Null(GameObject.Find("DialogWindow(Clone)"));
        Assert.Equal(10 - 2 * 1.3f, Parlour.Reputation, 3);
        Assert.Equal("Репутация: 7%", Text("ReputationInfo"));
    }

    [Fact]
    public void ReputationAtZeroOpensOneWindowWhoseButtonQuits()
    {
        Load(4);
        var quit = false;
        System.Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        // The first lost round is answered with the No button and the rest with Yes; four lost
        // rounds bring reputation to zero.
        for (int client = 1; client <= 4; client++)
        {
            Invite("Voodoo(Clone)");
            WasteThePins();
            WaitForVerdict();
            Run(client == 1 ? "click DialogWindowButtonNo" : "click DialogWindowButtonYes");
        }
        Assert.Equal(0f, Parlour.Reputation);
        Run("wait 0.1");
        var window = GameObject.Find("DialogWindow(Clone)");
        Assert.StartsWith("Очень жаль, но вы проиграли!", Text("DialogWindowText"));
        Run("wait 1");
        // The game-over window appears once and stays the same object, and its single button
        // raises Application.quitting.
        Assert.Same(window, GameObject.Find("DialogWindow(Clone)"));
        Assert.Single(All("DialogWindow(Clone)"));
        Assert.Equal("Выход", Text("DialogWindowTextYes"));
        Run("click DialogWindowButtonYes");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }
}
