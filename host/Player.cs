// A player's commands, one a line: click NAME, type NAME TEXT, key KEYCODE, wait SECONDS.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Below this alpha a player sees nothing: the game's fade-outs stop just above 0.
    /// </summary>
    private const float Visible = 0.05f;

    /// <summary>
    /// Runs one command and returns what it prints: the screen after a wait, or why a command did
    /// nothing.
    /// </summary>
    public static string Run(string command)
    {
        string[] words = command.Trim().Split(' ', 3);
        switch (words[0])
        {
            case "click":
                Button button = Shown<Button>(words[1]);
                return button != null && button.Click() ? "" : "click " + words[1] + ": hidden or disabled\n";
            case "type":
                TMP_InputField field = Shown<TMP_InputField>(words[1]);
                if (field == null)
                {
                    return "type " + words[1] + ": no such field shown\n";
                }
                field.text = words.Length > 2 ? words[2] : "";
                return "";
            case "key":
                Input.Press(Enum.Parse<KeyCode>(words[1]));
                Engine.RunFrame();
                return "";
            case "wait":
                double seconds = double.Parse(words[1], CultureInfo.InvariantCulture);
                for (int i = 0; i < Math.Round(seconds / Engine.FrameTime); i++)
                {
                    Engine.RunFrame();
                }
                return Screen();
            case "":
                return "";
            default:
                return "unknown command: " + command + "\n";
        }
    }

    private static T Shown<T>(string name) where T : Component
    {
        return Walk().Where(o => o.name == name).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    /// <summary>
    /// Every shown object of the scene, depth first.
    /// </summary>
    private static IEnumerable<GameObject> Walk()
    {
        Stack<GameObject> todo = new Stack<GameObject>(SceneManager.GetActiveScene().GetRootGameObjects().Reverse());
        while (todo.Count > 0)
        {
            GameObject gameObject = todo.Pop();
            if (!gameObject.activeSelf)
            {
                continue;
            }
            yield return gameObject;
            for (int i = gameObject.transform.childCount - 1; i >= 0; i--)
            {
                todo.Push(gameObject.transform.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// The scene index, then each shown text that is not transparent, each shown, non-transparent
    /// image with its sprite, each shown input field and each shown button.
    /// </summary>
    public static string Screen()
    {
        List<GameObject> shown = Walk().ToList();
        StringBuilder screen = new StringBuilder("== scene " + SceneManager.GetActiveScene().buildIndex + "\n");
        foreach (TextMeshProUGUI text in shown.Select(o => o.GetComponent<TextMeshProUGUI>()))
        {
            if (text != null && text.color.a >= Visible && text.text != "" && text.transform.parent?.GetComponent<Button>() == null)
            {
                screen.Append("text: " + text.text.Replace("\n", "\n      ") + "\n");
            }
        }
        foreach (Image image in shown.Select(o => o.GetComponent<Image>()))
        {
            if (image != null && image.color.a >= Visible && image.sprite != null)
            {
                screen.Append("image " + image.gameObject.name + ": " + image.sprite.name + "\n");
            }
        }
        foreach (TMP_InputField field in shown.Select(o => o.GetComponent<TMP_InputField>()).Where(f => f != null))
        {
            screen.Append("field " + field.gameObject.name + ": " + field.text + "\n");
        }
        foreach (Button button in shown.Select(o => o.GetComponent<Button>()).Where(b => b != null))
        {
            string label = button.GetComponentInChildren<TextMeshProUGUI>().text;
            screen.Append("button " + button.gameObject.name + " [" + label + "]" + (button.interactable ? "" : " (disabled)") + "\n");
        }
        return screen.ToString();
    }
}
