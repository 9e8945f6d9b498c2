// The start: registers the scenes, loads scene 0 and plays the commands read from standard input.
using System;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Scenes.Register();
        SceneManager.LoadScene(0);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.Write(Player.Run(line));
        }
    }
}
