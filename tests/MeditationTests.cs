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

        string reaction = Run("click noBt", "wait 4");
        Assert.Contains("text: Ce n'est pas un problème. Chacun à son rythme. Recommençons", reaction);
        Assert.DoesNotContain("button", reaction);
        Assert.Contains("button yesBt [Oui]", Run("wait 160"));

        Assert.Contains("== scene 2", Run("click yesBt", "wait 0.1"));
    }
}
