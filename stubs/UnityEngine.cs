// A plain stand-in for the UnityEngine members that src/ calls; Unity itself can't run here.
// Nothing is rendered: each control that a window's OnGUI draws prints one line of text, and
// buttons are numbered from 1 in each draw so that a pressed number can be given.
using System;
using StbImageSharp;

namespace UnityEngine
{
    #region Objects and Textures

    public enum HideFlags
    {
        HideAndDontSave
    }

    public class Object
    {
        public HideFlags hideFlags;
    }

    public class ScriptableObject : Object
    {
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public enum TextureFormat
    {
        ARGB32
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Decodes PNG or other image data and takes its size; false for data that isn't an image.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                ImageResult image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
                width = image.Width;
                height = image.Height;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    #endregion

    #region Values

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        public static Color black
        {
            get { return new Color(0f, 0f, 0f); }
        }

        public static Color operator *(Color left, Color right)
        {
            return new Color(left.r * right.r, left.g * right.g, left.b * right.b);
        }
    }

    public class RectOffset
    {
        public RectOffset(int left, int right, int top, int bottom)
        {
        }
    }

    #endregion

    #region Styles and Content

    public enum ImagePosition
    {
        ImageLeft
    }

    public struct GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public GUIStyleState normal;
        public GUIStyleState hover;
        public GUIStyleState active;
        public GUIStyleState focused;
        public bool stretchWidth;
        public bool wordWrap;
        public bool richText;
        public RectOffset padding;
        public RectOffset border;
        public ImagePosition imagePosition;
        public float fixedWidth;
        public float fixedHeight;

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
        }

        /// <summary>
        /// A style of the editor's skin, named by a string such as "Button".
        /// </summary>
        public GUIStyle(string styleName)
        {
        }

        /// <summary>
        /// Draws the style's background; nothing is rendered here, so nothing is printed.
        /// </summary>
        public void Draw(Rect position, bool isHover, bool isActive, bool on, bool hasKeyboardFocus)
        {
        }
    }

    public class GUIContent
    {
        public string text;
        public string tooltip;

        public GUIContent(string text, string tooltip)
        {
            this.text = text;
            this.tooltip = tooltip;
        }

        public GUIContent(string text, Texture image)
        {
            this.text = text;
        }
    }

    public class GUILayoutOption
    {
    }

    #endregion

    #region Events

    public enum EventType
    {
        Repaint
    }

    public class Event
    {
        /// <summary>
        /// Each draw here is a repaint.
        /// </summary>
        public static Event current = new Event();

        public EventType type = EventType.Repaint;
    }

    #endregion

    #region GUI

    public static class GUI
    {
        public static Color color = new Color(1f, 1f, 1f);

        private static int buttonCount;
        private static int pressedButton;

        /// <summary>
        /// Starts a draw: buttons count from 1 again, and the one numbered pressed returns true.
        /// </summary>
        internal static void BeginDraw(int pressed)
        {
            buttonCount = 0;
            pressedButton = pressed;
        }

        /// <summary>
        /// Prints a button as "[number] text" and tells whether it is the pressed one.
        /// </summary>
        internal static bool DrawButton(string text)
        {
            buttonCount++;
            Console.WriteLine("[" + buttonCount + "] " + text);
            return buttonCount == pressedButton;
        }

        public static void Box(Rect position, string text, GUIStyle style)
        {
            Console.WriteLine("box " + position.width + "x" + position.height);
        }

        public static bool Button(Rect position, GUIContent content, GUIStyle style)
        {
            return DrawButton(string.IsNullOrEmpty(content.text) ? content.tooltip : content.text);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return DrawButton(text);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            Console.WriteLine("texture " + image.width + "x" + image.height);
        }
    }

    public static class GUILayout
    {
        public static void Space(float pixels)
        {
        }

        public static void FlexibleSpace()
        {
        }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            Console.WriteLine(text);
        }

        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return GUI.DrawButton(text);
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static GUILayoutOption ExpandWidth(bool expand)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption();
        }
    }

    /// <summary>
    /// With no layout pass, each rect is placed at the origin with its smallest size.
    /// </summary>
    public static class GUILayoutUtility
    {
        public static Rect GetRect(float width, float height, params GUILayoutOption[] options)
        {
            return new Rect(0f, 0f, width, height);
        }

        public static Rect GetRect(float minWidth, float maxWidth, float minHeight, float maxHeight, GUIStyle style, params GUILayoutOption[] options)
        {
            return new Rect(0f, 0f, minWidth, minHeight);
        }
    }

    #endregion

    #region Application and Debug

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    #endregion
}
