/*
 * Fills in the questionnaire of scene 0 and checks where the answers end up: the user infos, the
 * accepted birth dates and the astrology profile shown afterward.
 */
using Xunit;

public class QuestionnaireTests : Play
{
    [Fact]
    public void TheAnswersReachInfosAndIdkLeadsToTheSameScreen()
    {
        Load(0, 3);
        Next(2);
        Next(2);
        // Before a name is typed, the next button is shown disabled.
        Assert.Contains("button nextBt [Suivant] (disabled)", Next(2));

        string answered = Questionnaire("Lune", "14/07/1990", "Lausanne", "CH", "08:30");
        UserInfos user = Infos.GetInstance().userInfos;
        Assert.Equal(("Lune", 14, 7, 1990, "Lausanne", "CH", 8, 30), (user.name, user.day, user.month, user.year, user.city, user.country, user.hour, user.minute));
        // Answering idk to the place must give exactly the same screen as answering it.
        Assert.Equal(answered, Questionnaire("Lune", "14/07/1990", "Lausanne", "CH", "08:30", idkPlace: true));
        Assert.Contains("text: Merci, Lune.", answered);
    }

    /// <summary>
    /// 2000 is a leap year, being divisible by 400, while 1900 is not; April has 30 days and there
    /// is no month 13.
    /// </summary>
    [Theory]
    [InlineData("29", "02", "2000", true)]
    [InlineData("29", "02", "1900", false)]
    [InlineData("31", "04", "1990", false)]
    [InlineData("12", "13", "1990", false)]
    public void TheBirthDateMustExist(string day, string month, string year, bool accepted)
    {
        Load(0, 3);
        Next(2);
        Next(2);
        Next(2);
        Run("type nameInputField Lune", "wait 0.1");
        Next(2);
        Next(4);
        string screen = Run("type dayInputField " + day, "type monthInputField " + month, "type yearInputField " + year, "wait 0.1");
        // Matching the label followed by a newline tells an enabled button from one marked
        // (disabled).
        Assert.Equal(accepted, screen.Contains("button nextBt [Suivant]\n"));
    }

    [Fact]
    public void TheProfileShowsTheSignsThatTheServiceComputed()
    {
        Questionnaire("Lune", "14/07/1990", "Lausanne", "CH", "08:30");
        Next(9);
        string profile = Next(3);
        Assert.Contains("Lune, voici ton profil céleste:", profile);
        Assert.Contains(" - Signe solaire: Cancer", profile);
        Assert.Contains(" - Signe lunaire:Bélier", profile);
        Assert.Contains(" - Ascendant:Lion", profile);
        AstrologyInfos player = Infos.GetInstance().astrologyInfos;
        // Both the player's and the master's signs are stored, as codes rather than the French
        // names shown on screen.
        AstrologyInfos master = Infos.GetInstance().astrologyQui;
        Assert.Equal(("Can", "Ari", "Leo", "Horse"), (player.sun, player.moon, player.first_house, player.chinese_sign));
        Assert.Equal(("Cap", "Sco", "Pis", "Rabbit"), (master.sun, master.moon, master.first_house, master.chinese_sign));
        Next(3);
        Assert.Contains("== scene 1", Next(3));
    }

    [Fact]
    public void AnUnknownCityKeepsTheProfileInfosHeld()
    {
        // With Atlantis as the city, the infos set before the questionnaire stay in place: the
        // profile shows Lion from held's Leo, and Assert.Same checks the object was not replaced.
        AstrologyInfos held = new AstrologyInfos { sun = "Leo", moon = "Vir", first_house = "Lib", chinese_sign = "Dog" };
        Infos.GetInstance().astrologyInfos = held;
        Questionnaire("Lune", "14/07/1990", "Atlantis", "GR", "08:30");
        Next(9);
        Assert.Contains(" - Signe solaire: Lion", Next(3));
        Assert.Same(held, Infos.GetInstance().astrologyInfos);
    }
}
