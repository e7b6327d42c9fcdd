using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// A scene as Unity loads it, with the events that its controls and flowchart send.
public abstract class Scene
{
    // Sends the event of one word, taking its numbers from words; null for an unknown word or number.
    public abstract string Do(string word, Queue<string> words);

    public abstract string Show();

    public static bool Number(Queue<string> words, out float number)
    {
        number = 0;
        return words.Count > 0 && float.TryParse(words.Dequeue(), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
    }

    public static GameObject Make(string name, float x = 0, float y = 0)
    {
        GameObject made = new GameObject(name);
        made.transform.position = new Vector3(x, y, 0);
        return made;
    }
}

// The start: plays Unity's part, one frame and one line of what the player sees after each word.
public static class Program
{
    const string usage = "usage: battle [click | attack N | fact | menu | hit | wait S]...\n" +
        "       debate [start | score P O | interrupt | say player|enemy | ask | answer TEXT | choices | close | over | wait S]...";

    public static int Main(string[] args)
    {
        Queue<string> words = new Queue<string>(args);
        string name = words.Count > 0 ? words.Dequeue() : "";
        Scene scene = name == "battle" ? new BattleScene() : name == "debate" ? new DebateScene() : null;
        if (scene == null)
        {
            Console.WriteLine(usage);
            return 1;
        }
        Console.WriteLine("loaded: " + scene.Show());
        while (words.Count > 0)
        {
            string word = words.Dequeue();
            float seconds = 0;
            string said = word == "wait" ? (Scene.Number(words, out seconds) ? "" : null) : scene.Do(word, words);
            if (said == null)
            {
                Console.WriteLine(usage);
                return 1;
            }
            Host.Play(seconds);
            Console.WriteLine(word + ": " + said + scene.Show());
        }
        return 0;
    }
}
