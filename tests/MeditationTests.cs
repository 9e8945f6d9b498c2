/*
 * Plays the meditation scene from its captions to the question that ends it, checking which answer
 * repeats the breathing and which loads the next scene.
 */
using System.Collections.Generic;
using Xunit;

public class MeditationTests : Play
{
    [Fact]
    public void CaptionsThenNoReplaysTheBreathingAndYesLoadsTheStory()
    {
        Assert.Contains("text: Avant de commencer, c'est toujours une bonne idée", Load(1, 3));
        Assert.DoesNotContain("button", Run("wait 354"));
        string buttons = Run("wait 9");
        Assert.Contains("Souhaites-tu les suivre, maintenant?", buttons);
        Assert.Contains("button noBt [Non]", buttons);
        Assert.Contains("button yesBt [Oui]", buttons);

        Run("click noBt");
        // A second click right after the first must not add a reaction: exactly one text follows.
        Player.Run("click noBt");
        string reaction = Run("wait 4");
        Assert.Equal(new[] { "text: Ce n'est pas un problème. Chacun à son rythme. Recommençons" }, Texts(reaction));
        Assert.DoesNotContain("button", reaction);
        Assert.Equal(new[] { "text: Nous allons maintenant faire un exercice de respiration. " }, Texts(Run("wait 6")));
        // After the click, 4 seconds of reaction, 6 of caption and 150 more bring the buttons
        // back, the same 160 seconds the next test waits.
        Assert.Contains("button yesBt [Oui]", Run("wait 150"));

        Assert.Contains("== scene 2", Run("click yesBt", "wait 0.1"));
    }

    [Fact]
    public void EachNoHasItsReactionAndTheLastRepeatsFromTheSeventh()
    {
        Load(1, 365);
        List<string> reactions = new List<string>();
        for (int no = 1; no <= 8; no++)
        {
            reactions.AddRange(Texts(Run("click noBt", "wait 4")));
            // These 156 seconds, after the 4 of the reaction, bring the buttons back for the next
            // refusal.
            Run("wait 156");
        }
        Assert.Equal(8, reactions.Count);
        Assert.Equal(7, new HashSet<string>(reactions).Count);
        Assert.Equal("text: Non, là, t'abuses", reactions[6]);
        Assert.Equal(reactions[6], reactions[7]);
    }
}
