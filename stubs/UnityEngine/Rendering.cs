// Stand-in for the Unity engine (UnityEngine): what would be drawn. There are no pixels here:
// GUI, GL, Gizmos and debug lines are recorded for the frame, textures keep their pixels, and a
// renderer's bounds come from its object's position and scale.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;

        /// <summary>
        /// A unit box scaled by the object in this stub, while Unity's bounds enclose the actual
        /// mesh in world space.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }

        public bool SetPass(int pass) => true;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
        }

        /// <summary>
        /// Reading outside the texture throws here, whereas Unity clamps or repeats the coordinates
        /// by the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[y * width + x];

        public void SetPixels(Color[] colors, int miplevel) => Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length));

        public void Apply() { }
    }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    public static class GUI
    {
        // What this frame drew, one line a call; the host prints it.
        public static readonly List<string> records = new List<string>();
        public static Color color = Color.white;

        public static void DrawTexture(Rect position, Texture image) =>
            records.Add("texture " + image.width + "x" + image.height + " at " + position + " colour " + color);
    }

    public static class GUILayout
    {
        public static bool Button(GUIContent content)
        {
            GUI.records.Add("button \"" + content.text + "\"");
            // Never reports a click in this stub; Unity's button returns true on the frame it is
            // clicked.
            return false;
        }

        public static void Space(float pixels) => GUI.records.Add("space " + pixels);
    }

    public static class GL
    {
        public const int QUADS = 7;
        static int vertices;
        static UnityEngine.Color current = UnityEngine.Color.white;

        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() => GUI.records.Add("GL ortho");
        public static void Begin(int mode) => vertices = 0;
        public static void Color(UnityEngine.Color c) => current = c;
        public static void Vertex3(float x, float y, float z) => vertices++;
        public static void End() => GUI.records.Add("GL quads " + vertices / 4 + ", colour " + current);
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) => Debug.lines.Add((from, to));
    }

    public static class Debug
    {
        // The lines drawn this frame with DrawLine.
        public static readonly List<(Vector3 from, Vector3 to)> lines = new List<(Vector3, Vector3)>();

        public static void Log(object message) => Host.Print("log: " + message);
        public static void LogError(object message) => Host.Print("error: " + message);
        public static void Break() => Host.Print("log: Debug.Break");
        public static void DrawLine(Vector3 start, Vector3 end) => lines.Add((start, end));
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public Color startColor = Color.white, endColor = Color.white;

        public void SetPosition(int index, Vector3 position) => positions[index] = position;

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }

        internal override Component CloneComponent()
        {
            var c = (LineRenderer)base.CloneComponent();
            c.positions = (Vector3[])positions.Clone();
            return c;
        }

        public override string Describe() => "line to " + positions[1] + " colour " + startColor;
    }

    public class TextMesh : Component
    {
        public string text;

        public override string Describe() => "text \"" + text + "\"";
    }
}
