/*
 * Static helpers the tests import with using static, so Level, Frames, Find, Get, Player and Scene
 * read as plain calls.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>Drives the example's scenes: load, feed input, run frames, read the outcome.</summary>
static class Play
{
    public static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    public static int Scene => SceneManager.GetActiveScene().buildIndex;

    public static void Level(float playerX = 0)
    {
        Scenes.Register();
        (Input.horizontal, Input.mouseButton, Input.mousePosition) = (0, false, new Vector3(100, 0.5f, 0));
        Engine.Load(1);
        // Placed after the load, so it overrides wherever the scene put the player.
        Player.transform.position = new Vector3(playerX, 0.5f, 0);
    }

    public static void Frames(float seconds)
    {
        // The frame count is seconds / Time.deltaTime rounded, so a span under half a frame runs
        // no frame at all.
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Engine.Frame();
    }

    /// <summary>
    /// Gives null when no object has the name, and Get then fails on that null.
    /// </summary>
    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name);
    public static T Get<T>(string name) where T : Component => Find(name).GetComponent<T>();
}
