using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the host's scenes and commands, from a new game state.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        typeof(Infos).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Scenes.Register();
    }

    protected static string Load(int scene, double seconds)
    {
        SceneManager.LoadScene(scene);
        return Run("wait " + seconds);
    }

    /// <summary>
    /// Runs the commands and returns what the last one printed; a click that does nothing fails.
    /// </summary>
    protected static string Run(params string[] commands)
    {
        string output = "";
        foreach (string command in commands)
        {
            output = Player.Run(command);
            Assert.DoesNotContain("hidden or disabled", output);
        }
        return output;
    }

    protected static string Next(double seconds = 3)
    {
        return Run("click nextBt", "wait " + seconds);
    }

    protected static string[] Texts(string screen)
    {
        return screen.Split('\n').Where(line => line.StartsWith("text: ")).ToArray();
    }

    /// <summary>
    /// Plays scene 0 from its start up to the "Merci, NAME." screen that ends the questions.
    /// </summary>
    protected static string Questionnaire(string name, string date, string city, string country, string time, bool idkPlace = false)
    {
        string[] dayMonthYear = date.Split('/');
        string[] hourMinute = time.Split(':');
        Load(0, 3);
        Next(2);
        Next(2);
        Next(2);
        Run("type nameInputField " + name, "wait 0.1");
        Next(2);
        Next(4);
        Run("type dayInputField " + dayMonthYear[0], "type monthInputField " + dayMonthYear[1], "type yearInputField " + dayMonthYear[2], "wait 0.1");
        Next(2);
        if (Next(4).Contains("anniversaire"))
        {
            Next(4);
        }
        if (idkPlace)
        {
            // A double click moves on once.
            Run("click idkBt");
            Player.Run("click idkBt");
            Run("wait 4");
        }
        Run("type cityInputField " + city, "type countryInputField " + country, "wait 0.1");
        Next(2);
        Next(4);
        Run("type hourInputField " + hourMinute[0], "type minutesInputField " + hourMinute[1], "wait 0.1");
        return Next(2);
    }

    /// <summary>
    /// The player's and the master's signs: sun, moon, ascendant.
    /// </summary>
    protected static void Profiles(string[] player, string[] master)
    {
        Infos.GetInstance().userInfos = new UserInfos { name = "Lune", day = 14, month = 7, year = 1990, hour = 8, minute = 30, city = "Lausanne", country = "CH" };
        Infos.GetInstance().astrologyInfos = new AstrologyInfos { sun = player[0], moon = player[1], first_house = player[2], chinese_sign = "Tiger" };
        Infos.GetInstance().astrologyQui = new AstrologyInfos { sun = master[0], moon = master[1], first_house = master[2], chinese_sign = "Rabbit" };
    }

    /// <summary>
    /// From the duel's start to its attack menu, the first creatures sent.
    /// </summary>
    protected static string ToTheDuelMenu()
    {
        Load(3, 3);
        Next(3);
        string sent = Next(3);
        Next(2);
        return sent;
    }

    protected static T Manager<T>() where T : class
    {
        return SceneManager.GetActiveScene().GetRootGameObjects().Select(o => o.GetComponent<T>()).First(c => c != null);
    }

    protected static int Field(object target, string name)
    {
        return (int)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    protected static void SetField(object target, string name, int value)
    {
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
