/*
 * Plays the duel through text commands and checks both the returned screen text and fields read
 * from the PkmnManager. Each test reaches the duel menu from the profiles set in the constructor,
 * then alternates the player's action and the master's turn with Attack and ToTheMenu. Fields are
 * overwritten between turns to force a heal, a chosen attack or a K.O. without playing every turn.
 */
using System;
using System.IO;
using Xunit;

public class DuelTests : Play
{
    public DuelTests()
    {
        // Eau against Feu: the player's attacks deal twice their damage.
        Profiles(new[] { "Can", "Sco", "Pis" }, new[] { "Sag", "Ari", "Leo" });
    }

    /// <summary>
    /// Picks an attack at the menu and presses its keys once all its elements are falling.
    /// </summary>
    private static string Attack(string button, params string[] keys)
    {
        Run("click " + button, "wait 2.05");
        foreach (string key in keys)
        {
            Run("key " + key);
        }
        return Run("wait 4");
    }

    /// <summary>
    /// From the result of the player's action, through the master's, to the menu.
    /// </summary>
    private static string ToTheMenu()
    {
        Next(4);
        return Next(3);
    }

    [Fact]
    public void ChallengesScaleTheDamageAndBreathingHealsUpTo100()
    {
        string sent = ToTheDuelMenu();
        Assert.Contains("text: Sagibraise", sent);
        Assert.Contains("image quiImg: pkmnsFront 3", sent);
        Assert.Contains("text: Torrentcer", sent);
        Assert.Contains("image playerImg: pkmnsBack 0", sent);
        PkmnManager manager = Manager<PkmnManager>();

        // A key pressed before the first element has spawned is not counted, and throws nothing.
        TextWriter stderr = Console.Error;
        // Standard error is captured during the early key and restored before the assertion, so
        // later output still reaches the console.
        StringWriter errors = new StringWriter();
        Console.SetError(errors);
        Run("click atk2Bt", "key B");
        Console.SetError(stderr);
        Assert.Equal("", errors.ToString());
        Run("wait 2.05");
        // Ten correct presses bring the master's points to 80.
        Run("key B", "key B", "key B", "key B", "key B", "key B", "key B", "key B", "key B", "key B", "wait 4");
        Assert.Equal(80, Field(manager, "crtQuiPV"));
        ToTheMenu();
        int before = Field(manager, "crtQuiPV");
        // Ending on A instead of B takes only 10 points off the master.
        Attack("atk2Bt", "B", "B", "B", "B", "B", "A");
        Assert.Equal(before - 10, Field(manager, "crtQuiPV"));
        ToTheMenu();

        // From 50, breathing shows 70, a heal of 20; the master's halved 5 then brings it to 65.
        SetField(manager, "crtPlayerPV", 50);
        Assert.Contains("text: 70 / 100", Attack("breathBt"));
        // The master's second attack: 10, halved by Feu against Eau.
        SetField(manager, "quiChoosedAttack", 2);
        ToTheMenu();
        Assert.Equal(65, Field(manager, "crtPlayerPV"));
        // From 90, the same heal of 20 stops at the 100 cap.
        SetField(manager, "crtPlayerPV", 90);
        Assert.Contains("text: 100 / 100", Attack("breathBt"));
    }

    [Fact]
    public void ALostDuelStartsANewLife()
    {
        UserInfos former = Infos.GetInstance().userInfos;
        ToTheDuelMenu();
        PkmnManager manager = Manager<PkmnManager>();
        string screen = "";
        // Each round ends in a forced K.O. after the master's turn; only the first two take the
        // extra step into the next round, and the third's screen is kept for the assertions.
        for (int ko = 0; ko < 3; ko++)
        {
            Attack("breathBt");
            Next(4);
            SetField(manager, "crtPlayerPV", 0);
            screen = Next(7);
            if (ko < 2)
            {
                Next(2);
            }
        }
        Assert.Contains("text: Ton Poasson est K.O.", screen);
        Assert.Contains("tu pensais que ça allait être facile?", Next(4));
        Next(3);
        Next(3);
        Assert.Contains("text: Ton Essence Cosmique va à nouveau recevoir un Vaisseau Charnel", Next(3));
        Assert.True(Infos.GetInstance().reincarnation);
        // Assert.Same checks that the master now holds the very object the player held before the
        // duel.
        Assert.Same(former, Infos.GetInstance().userQui);

        // The questionnaire is replayed with a new name and birth date, and the place question no
        // longer offers its idk button.
        Next(2);
        Next(2);
        Run("type nameInputField Soleil", "wait 0.1");
        Next(2);
        Next(4);
        Run("type dayInputField 2", "type monthInputField 3", "type yearInputField 1850", "wait 0.1");
        Next(2);
        string place = Next(4);
        Assert.Contains("quel sera ton point de départ?", place);
        Assert.DoesNotContain("idkBt", place);
    }

    [Fact]
    public void AWonDuelEndsOnTheWinnersDialogue()
    {
        UserInfos former = Infos.GetInstance().userInfos;
        ToTheDuelMenu();
        string screen = Run("wait 0");
        // At most 60 steps are taken, so a duel that is never won fails the assertion instead of
        // looping; it attacks when atk3 is offered and advances otherwise.
        for (int turn = 0; turn < 60 && !screen.Contains("Félicitations"); turn++)
        {
            screen = screen.Contains("button atk3Bt") ? Attack("atk3Bt", "A", "B", "A", "B", "A", "B", "A", "B", "A", "B") : Next(8);
        }
        Assert.Contains("text: Félicitations, Lune.", screen);
        Next(3);
        Next(3);
        Assert.Contains("== scene 0", Next(3));
        Assert.True(Infos.GetInstance().reincarnation);
        Assert.Same(former, Infos.GetInstance().userQui);
    }
}
