using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part: registers the two scenes that Unity would load, loads "Loading" and runs the
/// player in real time on the commands typed on standard input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Loading");
        Player.Run(Console.In);
    }
}
