/*
 * Reaches the two Nirvana endings: one by answering each of 30 falling elements of the first
 * attack with its key, the other by typing the Konami code in scene 3.
 */
using System.Linq;
using Xunit;

public class NirvanaTests : Play
{
    private static readonly string[] konami = { "UpArrow", "UpArrow", "DownArrow", "DownArrow", "LeftArrow", "RightArrow", "LeftArrow", "RightArrow", "B", "A" };

    public NirvanaTests()
    {
        Profiles(new[] { "Can", "Sco", "Pis" }, new[] { "Sag", "Ari", "Leo" });
    }

    [Fact]
    public void CompletingTrempetteLoadsNirvana()
    {
        string[] keys = { "A", "B", "UpArrow", "DownArrow", "LeftArrow", "RightArrow" };
        ToTheDuelMenu();
        Run("click atk1Bt");
        for (int i = 0; i < 30; i++)
        {
            string lowest = null;
            // Polls every tenth of a second, for at most a second, until a qte_sprites line shows;
            // the first such line is taken as the lowest element.
            for (int tries = 0; lowest == null && tries < 10; tries++)
            {
                lowest = Run("wait 0.1").Split('\n').FirstOrDefault(line => line.Contains("qte_sprites"));
            }
            Assert.NotNull(lowest);
            // The line's last character is a digit that indexes keys: a line ending in 3 sends
            // DownArrow.
            Run("key " + keys[lowest.Last() - '0']);
        }

        string screen = Run("wait 5");
        Assert.Contains("== scene 4", screen);
        Assert.Contains("text: Félicitations!", screen);
        Assert.Contains("En donnant sa chance à celle qui semblait être la plus faible", Next(3));
        Assert.Contains("Bienvenue, Lune. Bienvenue au Nirvaaaaana!", Next(3));
    }

    [Fact]
    public void TheKonamiCodeLoadsItsOwnNirvanaAndAWrongKeyStartsOver()
    {
        Load(3, 3);
        // A B in sixth place, where RightArrow belongs, starts the code over, so the keys after it
        // do not complete it and scene 3 stays.
        foreach (string key in konami.Take(5).Append("B").Concat(konami.Skip(5)))
        {
            Run("key " + key);
        }
        Assert.Contains("== scene 3", Run("wait 1"));

        foreach (string key in konami)
        {
            Run("key " + key);
        }
        Assert.Contains("text: Bravo!", Run("wait 2"));
        Next(3);
        Next(3);
        Assert.Contains("text: Bienvenue, Lune. Bienvenue au Nirvanargh", Next(3));
    }
}
