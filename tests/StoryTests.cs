/*
 * Walks through the story of scene 2 by clicking buttons, each followed by four seconds, and
 * checks the characters, choices and scene reached.
 */
using System.Linq;
using Xunit;

public class StoryTests : Play
{
    public StoryTests()
    {
        Profiles(new[] { "Can", "Sco", "Pis" }, new[] { "Sag", "Ari", "Leo" });
    }

    /// <summary>
    /// Returns only the screen after the last click; with no buttons it returns an empty string.
    /// </summary>
    private static string Steps(params string[] buttons)
    {
        string screen = "";
        foreach (string button in buttons)
        {
            screen = Run("click " + button, "wait 4");
        }
        return screen;
    }

    private static string Nexts(int count)
    {
        return Steps(Enumerable.Repeat("nextBt", count).ToArray());
    }

    /// <summary>
    /// From the first character to the second one's question.
    /// </summary>
    private static string ToTheSecondQuestion()
    {
        // The player's image must come from the chineseSigns sprites; seven screens and the first
        // choice lead to the second character.
        Assert.Contains("image playerImg: chineseSigns 2", Load(2, 3));
        Nexts(7);
        Steps("bt1");
        return Nexts(4);
    }

    [Fact]
    public void HelpingTheSecondCharacterOpensVirgalierreAndTheGuideLoadsTheDuel()
    {
        Assert.Contains("button bt1 [Je vais vous aider]", ToTheSecondQuestion());
        Steps("bt1", "nextBt", "bt1", "nextBt");
        string virgalierre = Nexts(1);
        Assert.Contains("text: LAISSEZ-MOI TRANQUILLE!", virgalierre);
        Assert.Contains("image otherImg: zodiacSigns 2", virgalierre);
        Nexts(5);
        Steps("bt1", "nextBt");
        Nexts(8);
        Assert.Contains("Tu en es à la dernière étape", Steps("bt1", "nextBt"));
        Nexts(7);
        Assert.Contains("== scene 3", Nexts(1));
    }

    [Fact]
    public void TheShortAnswerShowsTheThirdCharactersScreensOneAtATime()
    {
        ToTheSecondQuestion();
        // The short answer, bt2, shows each of the third character's texts alone on its screen.
        string first = Steps("bt2", "nextBt");
        Assert.Equal(new[] { "text: Oah! C'est beau!! Si j'avais meilleure vue, peut-être que j'arriverais à voir ma maison d'ici! " }, Texts(first));
        Assert.Equal(new[] { "text: Et ben moi, ma maison, je la porte toujours avec moi! " }, Texts(Nexts(1)));
    }
}
