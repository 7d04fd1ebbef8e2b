// Plain stand-in for the Unity engine (not Unity): input set by the host, plain holders, attributes, events, UI,
// tilemaps and scene loading. Nothing here renders or plays sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Space, Return, B }

    public static class Input
    {
        // Set by the host before a frame; keys count as pressed for that one frame.
        public static float horizontal;
        public static bool mouseButton;
        public static Vector3 mousePosition;
        public static readonly HashSet<KeyCode> keys = new();

        public static float GetAxis(string axis) => axis == "Horizontal" ? horizontal : 0;
        public static bool GetMouseButton(int button) => button == 0 && mouseButton;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool anyKeyDown => keys.Count > 0;
    }

    public class Camera : Behaviour
    {
        public static Camera main { get; } = new();
        // The stand-in's screen is the world, 1:1.
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class ParticleSystem : Component { }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> parameters = new();
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters[name] = false;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.GetValueOrDefault(name);
    }

    public class LineRenderer : Component
    {
        private Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) => this.type = type;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : Object { }

    /// <summary>Cells one unit wide, counted from the tilemap's position.</summary>
    public class Tilemap : Component
    {
        private readonly Dictionary<Vector3Int, TileBase> tiles = new();

        public Vector3Int WorldToCell(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3Int((int)MathF.Floor(d.x), (int)MathF.Floor(d.y), (int)MathF.Floor(d.z));
        }

        public bool HasTile(Vector3Int cell) => tiles.ContainsKey(cell);
        public TileBase GetTile(Vector3Int cell) => tiles.GetValueOrDefault(cell);

        public void SetTile(Vector3Int cell, TileBase tile)
        {
            if (tile == null) tiles.Remove(cell);
            else tiles[cell] = tile;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new() { buildIndex = Engine.scene };
        // Takes effect at the end of the frame, with the builder the host registered in Engine.scenes.
        public static void LoadScene(int sceneBuildIndex) => Engine.next = sceneBuildIndex;
    }
}
