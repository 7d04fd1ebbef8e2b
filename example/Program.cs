using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the host's part for the engine stand-in. Registers the scenes, loads scene 0 and plays
/// frames of 0.02 s in real time from commands read one a line (see README).
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.Load(0);
        for (string line; (line = Console.ReadLine()) != null;)
        {
            string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "show")
            {
                Show(string.Join(" ", words.Skip(1)));
                continue;
            }
            try { Command(words); }
            catch (Exception e) when (e is FormatException or IndexOutOfRangeException or ArgumentException)
            {
                Console.WriteLine("unknown command: " + line.Trim());
                continue;
            }
            var player = GameObject.FindGameObjectWithTag("Player");
            Console.WriteLine($"t={Time.time:0.00} scene={SceneManager.GetActiveScene().buildIndex}"
                + (player ? $" player={player.transform.position} health={player.GetComponent<Health>().CurrentHealth:0.##}" : ""));
        }
    }

    private static void Command(string[] words)
    {
        if (words[0] == "mouse")
        {
            Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
            return;
        }
        if (words[0] == "key")
        {
            Input.keys.Add(Enum.Parse<KeyCode>(words[1], true));
            Play(1);
            return;
        }
        string[] actions = words[..^1];
        if (actions.Length == 0 || actions.Except(new[] { "right", "left", "shoot", "wait" }).Any()) throw new FormatException();
        Input.horizontal = actions.Contains("right") ? 1 : actions.Contains("left") ? -1 : 0;
        Input.mouseButton = actions.Contains("shoot");
        Play((int)Math.Round(Number(words[^1]) / Time.deltaTime));
        Input.horizontal = 0;
        Input.mouseButton = false;
    }

    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    private static void Play(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
            Thread.Sleep(20);
        }
    }

    // Prints the object, active or not, and its components' plain fields; collections as their count.
    private static void Show(string name)
    {
        var g = Engine.objects.FirstOrDefault(o => o.name == name);
        if (!g)
        {
            Console.WriteLine("no object " + name);
            return;
        }
        Console.WriteLine($"{g.name}: active={g.activeInHierarchy} position={g.transform.position}");
        foreach (var c in g.GetComponents<Component>().Skip(1))
        {
            var values = new List<string>();
            if (c is Behaviour b) values.Add($"enabled={b.enabled}");
            for (var t = c.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    string text = f.GetValue(c) switch
                    {
                        float v => v.ToString("0.###", CultureInfo.InvariantCulture),
                        string or ValueType => f.GetValue(c).ToString(),
                        IEnumerable e => $"[{e.Cast<object>().Count()}]",
                        _ => null,
                    };
                    if (text != null) values.Add($"{f.Name.Trim('<').Split('>')[0]}={text}");
                }
            Console.WriteLine($"  {c.GetType().Name}: {string.Join(", ", values)}");
        }
    }
}
