// A plain stand-in for the UnityEditor members that src/ calls; the Unity editor can't run here.
// The example program plays the editor's part: it runs [InitializeOnLoad] classes, calls
// [MenuItem] methods, and draws and closes the open windows through EditorWindow.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace UnityEditor
{
    #region Attributes

    /// <summary>
    /// The editor runs the static constructor of each class that has this when it loads.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class InitializeOnLoadAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class MenuItemAttribute : Attribute
    {
        public string menuItem;

        public MenuItemAttribute(string itemName, bool isValidateFunction, int priority)
        {
            menuItem = itemName;
        }
    }

    #endregion

    #region Windows

    public class EditorWindow : ScriptableObject
    {
        /// <summary>
        /// The windows open now, in the order they opened.
        /// </summary>
        public static readonly List<EditorWindow> openWindows = new List<EditorWindow>();

        public Vector2 minSize;
        public Vector2 maxSize;

        private string title;

        /// <summary>
        /// Gives the open window of type T, or opens a new one and sends it OnEnable.
        /// </summary>
        public static T GetWindow<T>(bool utility, string title) where T : EditorWindow
        {
            foreach (EditorWindow open in openWindows)
            {
                if (open is T found)
                    return found;
            }

            T window = (T)Activator.CreateInstance(typeof(T), true);
            window.title = title;
            openWindows.Add(window);
            window.Send("OnEnable");
            return window;
        }

        /// <summary>
        /// Stand-in only, the editor's repaint: prints the title line with the size limits, then
        /// sends OnGUI, in which button number pressedButton (from 1; 0 for none) is pressed.
        /// </summary>
        public void Draw(int pressedButton)
        {
            Console.WriteLine("# " + title + " (min " + minSize.x + "x" + minSize.y + ", max " + maxSize.x + "x" + maxSize.y + ")");
            GUI.BeginDraw(pressedButton);
            Send("OnGUI");
        }

        public void Close()
        {
            openWindows.Remove(this);
            Send("OnDisable");
        }

        /// <summary>
        /// Calls the window's own method of that name, as the editor does with its messages.
        /// </summary>
        private void Send(string message)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                method.Invoke(this, null);
        }
    }

    public static class EditorApplication
    {
        /// <summary>
        /// Called by the editor on each update.
        /// </summary>
        public static Action update;
    }

    #endregion

    #region Preferences and Assets

    /// <summary>
    /// Kept per user in a file of "key=value" lines in the home folder, so values last from one
    /// start to the next.
    /// </summary>
    public static class EditorPrefs
    {
        private static string FilePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".editorprefs"); }
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            string value;
            return Load().TryGetValue(key, out value) ? bool.Parse(value) : defaultValue;
        }

        public static void SetBool(string key, bool value)
        {
            Dictionary<string, string> prefs = Load();
            prefs[key] = value.ToString();

            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pref in prefs)
            {
                lines.Add(pref.Key + "=" + pref.Value);
            }
            File.WriteAllLines(FilePath, lines);
        }

        private static Dictionary<string, string> Load()
        {
            Dictionary<string, string> prefs = new Dictionary<string, string>();
            if (File.Exists(FilePath))
            {
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int equals = line.IndexOf('=');
                    prefs[line.Substring(0, equals)] = line.Substring(equals + 1);
                }
            }
            return prefs;
        }
    }

    public static class AssetDatabase
    {
        /// <summary>
        /// Loads the image file at that path in the project's folder, the current folder, or gives
        /// null.
        /// </summary>
        public static UnityEngine.Object LoadAssetAtPath(string assetPath, Type type)
        {
            if (!File.Exists(assetPath))
                return null;

            Texture2D texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
            return texture.LoadImage(File.ReadAllBytes(assetPath)) ? texture : null;
        }
    }

    #endregion

    #region GUI

    public static class EditorGUIUtility
    {
        public static readonly Texture2D whiteTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);

        public static bool isProSkin
        {
            get { return false; }
        }
    }

    public static class EditorStyles
    {
        public static readonly GUIStyle label = new GUIStyle("label");
        public static readonly GUIStyle largeLabel = new GUIStyle("largeLabel");
        public static readonly GUIStyle miniLabel = new GUIStyle("miniLabel");
        public static readonly GUIStyle miniButton = new GUIStyle("miniButton");
    }

    public static class EditorGUILayout
    {
        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void LabelField(GUIContent label, GUIStyle style, params GUILayoutOption[] options)
        {
            Console.WriteLine(label.text);
        }
    }

    #endregion
}
