// Stand-in for Unity's engine (UnityEngine): orthographic Camera, Screen, a plain Animator state machine,
// and the renderer and sound parts, which only keep what is set on them (plays are printed). Texture2D
// encodes a real PNG.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    // Orthographic, not rotated; screen (0, 0) is the bottom left corner.
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main =>
            EngineHost.comps.OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.gameObject.tag == "MainCamera");

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * orthographicSize * aspect,
                c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3(((w.x - c.x) / (orthographicSize * aspect) + 1) / 2 * Screen.width,
                ((w.y - c.y) / orthographicSize + 1) / 2 * Screen.height, w.z - c.z);
        }
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public sealed class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    // RGBA pixels, all blank (nothing is rendered here).
    public sealed class Texture2D : Texture
    {
        byte[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new MemoryStream();
            Int(header, (uint)width);
            Int(header, (uint)height);
            header.Write(new byte[] { 8, 6, 0, 0, 0 });
            Chunk(png, "IHDR", header.ToArray());
            var data = new MemoryStream();
            using (var z = new ZLibStream(data, CompressionLevel.Optimal, true))
                for (int y = 0; y < height; y++)
                {
                    z.WriteByte(0);
                    z.Write(pixels, y * width * 4, width * 4);
                }
            Chunk(png, "IDAT", data.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Int(Stream s, uint v) => s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] body = type.Select(ch => (byte)ch).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            Int(s, (uint)data.Length);
            s.Write(body);
            Int(s, ~crc);
        }
    }

    public class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;

        public void Play() => Console.WriteLine($"[Audio] {name} plays {clip?.name} (volume {volume:0.##}, pitch {pitch:0.##})");

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) =>
            Console.WriteLine($"[Audio] one shot {clip?.name} (volume {volume:0.##})");
    }

    public sealed class ParticleSystem : Component
    {
        public void Play() => Console.WriteLine($"[Particles] {name} plays");
        public void Emit(int count) => Console.WriteLine($"[Particles] {name} emits {count}");
    }

    // Plays the states its controller declares (State, Transition; the first is the default), else only
    // keeps its parameters. A state runs for its length and sends its events (a method name at a time)
    // to the object's components, as SendMessage does; at its end it goes to its next state, or plays
    // again. A transition on a bool or a trigger (used up when taken) goes at once, or atEnd only at
    // the state's end. CrossFade jumps to a state; disabling returns to defaultState. A copy
    // (Instantiate) plays the same states. No curves, blending or layers.
    public sealed class Animator : Behaviour
    {
        public string defaultState, state, lastTrigger;
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public List<string> triggers = new List<string>();
        public List<(string name, float length, string next, (float time, string function)[] events)> states = new List<(string, float, string, (float, string)[])>();
        public List<(string from, string to, string parameter, bool value, bool atEnd)> transitions = new List<(string, string, string, bool, bool)>();
        public float stateTime;

        public Animator State(string name, float length, string next = null, params (float time, string function)[] events)
        {
            states.Add((name, length, next, events));
            defaultState ??= name;
            return this;
        }

        public Animator Transition(string from, string to, string parameter, bool value = true, bool atEnd = false)
        {
            transitions.Add((from, to, parameter, value, atEnd));
            return this;
        }

        public void SetTrigger(string name) { lastTrigger = name; if (!triggers.Contains(name)) triggers.Add(name); }
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void CrossFade(string stateName, float normalizedTransitionDuration) { state = stateName; stateTime = 0; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = state ?? defaultState };

        void Update()
        {
            string name = state ?? defaultState;
            var s = states.Find(x => x.name == name);
            if (s.name == null) return;
            float from = stateTime;
            stateTime += Time.deltaTime;
            foreach (var e in s.events)
                if (e.time > from && e.time <= stateTime)
                    foreach (Component c in gameObject.components.ToArray())
                        if (c is MonoBehaviour) EngineHost.Send(c, e.function);
            bool end = stateTime >= s.length;
            foreach (var t in transitions)
                if (t.from == name && (end || !t.atEnd) && (triggers.Contains(t.parameter) || GetBool(t.parameter)) == t.value)
                {
                    triggers.Remove(t.parameter);
                    CrossFade(t.to, 0);
                    return;
                }
            if (end && s.next != null) CrossFade(s.next, 0);
            else if (end) stateTime -= s.length;
        }

        void OnDisable() => CrossFade(null, 0);
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public bool IsName(string name) => this.name == name;
    }
}
