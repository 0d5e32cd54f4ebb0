// Stand-in for the rest of the engine that src/ calls: Debug, Application, Time, the inspector's
// attributes, Camera, Canvas, Gizmos and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void LogWarningFormat(string format, params object[] args)
        {
            Console.WriteLine("Warning: " + string.Format(format, args));
        }
    }

    public static class Application
    {
        public static bool isPlaying { get; internal set; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped in this stub; Unity shows it above the field in the
        /// inspector.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>
    /// A plain perspective camera looking along +z, with a fixed screen of 800 by 600 pixels.
    /// </summary>
    public class Camera : Behaviour
    {
        private const float Width = 800;
        private const float Height = 600;

        public float fieldOfView = 60;

        /// <summary>
        /// The enabled camera tagged "MainCamera".
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (var gameObject in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var camera = gameObject.GetComponent<Camera>();
                    if (camera != null && camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = transform.InverseTransformPoint(position);
            float pixelsPerUnit = PixelsPerUnit(local.z);
            return new Vector3(Width / 2 + local.x * pixelsPerUnit, Height / 2 + local.y * pixelsPerUnit, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float pixelsPerUnit = PixelsPerUnit(position.z);
            var local = new Vector3((position.x - Width / 2) / pixelsPerUnit, (position.y - Height / 2) / pixelsPerUnit, position.z);
            return transform.position + local;
        }

        private float PixelsPerUnit(float depth)
        {
            return Height / 2 / (depth * (float)Math.Tan(fieldOfView * Math.PI / 360));
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    /// <summary>
    /// A plain stand-in for the editor's renderer: one console line a cube.
    /// </summary>
    public static class Gizmos
    {
        public static Matrix4x4 matrix;
        public static Color color;

        /// <summary>
        /// Both cube calls ignore size here and only print a line; Unity draws a box of that size
        /// in the scene view.
        /// </summary>
        public static void DrawCube(Vector3 center, Vector3 size)
        {
            Draw("solid", center);
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
            Draw("wire", center);
        }

        private static void Draw(string kind, Vector3 center)
        {
            Console.WriteLine("Gizmo: {0} cube at {1} {2}", kind, matrix.MultiplyPoint(center), color);
        }
    }

    /// <summary>
    /// Ints by key, kept in PlayerPrefs.txt in the working folder, so that what one run saves the
    /// next run reads.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        static PlayerPrefs()
        {
            if (File.Exists(FileName))
            {
                foreach (var line in File.ReadAllLines(FileName))
                {
                    int split = line.LastIndexOf('=');
                    values[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
                }
            }
        }

        public static int GetInt(string key)
        {
            int value;
            values.TryGetValue(key, out value);
            return value;
        }

        /// <summary>
        /// Unity also writes the prefs when the application quits; in this stub a value set without
        /// Save is lost at the end of the run.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var pair in values)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(FileName, lines);
        }
    }
}
