/*
 * Provides shared editor helpers: it reads resources embedded in the running assembly into
 * textures or UTF-8 text, lazily builds GUI styles and an icon and caches them in static fields,
 * and draws thin horizontal lines and separators in layout-reserved rects. Every resource name is
 * prefixed with the welcome window's ResourcesPath before lookup, and ReadToEnd closes each stream
 * it reads. Each style is created on first access and reused until a domain reload resets the
 * static fields.
 */
using UnityEngine;
using UnityEditor;
using System;
using System.IO;
using System.Reflection;

namespace RenveNor
{
    /// <summary>
    /// LANVODOR Assets common tools  (v1.1)
    /// </summary>
    public class Tools
    {
        private static GUIStyle _LineStyle;
        private static GUIStyle _RichTextLabel;
        private static GUIStyle _RichTextLabelLarge;
        private static GUIStyle _RichTextButton;
        private static GUIStyle _RoundBoxStyle;
        private static GUIStyle _RichTextHelpBox;

        private static Texture2D _HelpIcon;
        

        #region Embedded Resources
        /// <summary>
        /// Loads the embedded Dll texture resource at the specified path.
        /// </summary>
        public static Texture2D LoadDllTexture(string resourceName, int width, int height)
        {
            // Returns null without creating a texture when the resource is missing;
            // LoadDllResource has already logged the error.
            var resourceStream = LoadDllResource(resourceName);
            if (resourceStream == null)
                return null;

            // Width and height only size the initial texture, because LoadImage replaces them with
            // the decoded image's own dimensions.
            var tex = new Texture2D(width, height, TextureFormat.ARGB32, false);
            tex.LoadImage(ReadToEnd(resourceStream));
            if (tex == null)
            {
                Debug.LogError("Couldn't load texture for Dll resource: " + resourceName);
            }
            else
            {
                // HideAndDontSave keeps the texture out of the hierarchy and out of saved scenes,
                // and Unity does not unload it as unused, so it lives until destroyed or the
                // domain reloads.
                tex.hideFlags = HideFlags.HideAndDontSave;

            }

            return tex;
        }

        /// <summary>
        /// Loads the embedded Dll text resource at the specified path.
        /// </summary>
        public static string LoadDllText(string resourceName)
        {
            var resourceStream = LoadDllResource(resourceName);
            if (resourceStream == null)
                return null;
            

            // The whole stream is read into memory and then decoded as UTF-8; ReadToEnd closes the
            // stream.
            var file = ReadToEnd(resourceStream);
            var text = System.Text.Encoding.UTF8.GetString(file);

            if (text == null)
                Debug.LogError("Couldn't load text for Dll resource: " + resourceName);

            return text;
        }


        private static Stream LoadDllResource(string resourceName)
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            // The lookup uses the assembly containing this class, and the full manifest name is
            // ResourcesPath followed by resourceName, so callers pass only the file part such as
            // "ui_helpicon.png".
            Stream resourceStream = asm.GetManifestResourceStream(WelcomeWindow_CartoonFXFree.ResourcesPath + resourceName);
            if (resourceStream == null)
                Debug.LogError("Invalid Dll Resource Name: " + resourceName);

            return resourceStream;
        }

        /// <summary>
        /// Helper to read the stream to end (we can't depend on other assemblies).
        /// </summary>
        private static byte[] ReadToEnd(Stream stream)
        {
            // The position is saved and reset to 0 so reading starts at the beginning regardless
            // of earlier reads; this needs a seekable stream.
            long originalPosition = stream.Position;
            stream.Position = 0;

            try
            {
                // Starts with 4096 bytes and grows by doubling; each Read fills only the unused
                // tail of the buffer.
                byte[] readBuffer = new byte[4096];

                int totalBytesRead = 0;
                int bytesRead;

                while ((bytesRead = stream.Read(readBuffer, totalBytesRead, readBuffer.Length - totalBytesRead)) > 0)
                {
                    totalBytesRead += bytesRead;

                    // A full buffer may mean the stream ended exactly at that size, so one byte is
                    // probed before growing. Example: with 5000 bytes the first 4096 fill the
                    // buffer, the probe returns a byte, the buffer doubles to 8192 holding 4097,
                    // and later reads add the remaining 903.
                    if (totalBytesRead == readBuffer.Length)
                    {
                        int nextByte = stream.ReadByte();
                        // If the probe returns -1 the buffer stays full, the next Read asks for
                        // zero bytes and returns 0, and the loop ends.
                        if (nextByte != -1)
                        {
                            byte[] temp = new byte[readBuffer.Length * 2];
                            Buffer.BlockCopy(readBuffer, 0, temp, 0, readBuffer.Length);
                            Buffer.SetByte(temp, totalBytesRead, (byte)nextByte);
                            readBuffer = temp;
                            totalBytesRead++;
                        }
                    }
                }

                byte[] buffer = readBuffer;
                // The result is trimmed to the exact byte count unless the buffer is exactly full;
                // an empty stream yields a zero-length array.
                if (readBuffer.Length != totalBytesRead)
                {
                    buffer = new byte[totalBytesRead];
                    Buffer.BlockCopy(readBuffer, 0, buffer, 0, totalBytesRead);
                }
                return buffer;
            }
            finally
            {
                // The finally block restores the position and closes the stream even when reading
                // throws, so the caller must not use the stream afterwards.
                stream.Position = originalPosition;
                stream.Close();
            }
        }

        #endregion

        #region Draw

        public static GUIStyle LineStyle
        {
            get
            {
                if (_LineStyle == null)
                {
                    _LineStyle = new GUIStyle();
                    // A white background lets GUILine give the line any colour through GUI.color
                    // multiplication.
                    _LineStyle.normal.background = EditorGUIUtility.whiteTexture;
                    _LineStyle.stretchWidth = false;
                }
                return _LineStyle;
            }
        }

        public static GUIStyle RichTextLabel
        {
            get
            {
                // Each style property builds its style once on first access and caches it, so
                // every caller gets the same instance and any change to it affects all of them.
                if (_RichTextLabel == null)
                {
                    _RichTextLabel = new GUIStyle(EditorStyles.label);
                    _RichTextLabel.wordWrap = true;
                    _RichTextLabel.richText = true;
                    _RichTextLabel.padding = new RectOffset(2, 2, 1, 0);
                }
                return _RichTextLabel;
            }
        }

        public static GUIStyle RichTextLabelLarge
        {
            get
            {
                if (_RichTextLabelLarge == null)
                {
                    _RichTextLabelLarge = new GUIStyle(EditorStyles.largeLabel);
                    _RichTextLabelLarge.wordWrap = true;
                    _RichTextLabelLarge.richText = true;
                    _RichTextLabelLarge.stretchWidth = false;
                }
                return _RichTextLabelLarge;
            }
        }

        public static GUIStyle RichTextButton
        {
            get
            {
                if (_RichTextButton == null)
                {
                    // The string converts to the style of that name in the current GUI skin, so
                    // first access should happen during GUI drawing.
                    _RichTextButton = new GUIStyle("Button");
                    _RichTextButton.wordWrap = true;
                    _RichTextButton.richText = true;
                }
                return _RichTextButton;
            }
        }

        public static GUIStyle RoundBoxStyle
        {
            get
            {
                if (_RoundBoxStyle == null)
                {
                    _RoundBoxStyle = new GUIStyle("Box");

                    Texture2D background = LoadDllTexture("ui_boxbackground.png", 16, 16);
                    _RoundBoxStyle.normal.background = background;
                    // The 6-pixel border keeps the background's corners unscaled while its middle
                    // stretches to fit the box.
                    _RoundBoxStyle.border = new RectOffset(6, 6, 6, 6);
                }

                return _RoundBoxStyle;
            }
        }

        public static GUIStyle RichTextHelpBox
        {
            get
            {
                if (_RichTextHelpBox == null)
                {
                    _RichTextHelpBox = new GUIStyle("helpBox");
                    _RichTextHelpBox.imagePosition = ImagePosition.ImageLeft;
                    _RichTextHelpBox.padding = new RectOffset(6, 6, 6, 6);
                    _RichTextHelpBox.richText = true;
                }
                return _RichTextHelpBox;
            }
        }

        public static Texture2D HelpIcon
        {
            get
            {
                if (_HelpIcon == null)
                {
                    // If the resource is missing this stays null, and the load is attempted again
                    // on the next access.
                    _HelpIcon = Tools.LoadDllTexture("ui_helpicon.png", 25, 25);
                }
                return _HelpIcon;
            }
        }

        #endregion

        #region GUI

        public static void Separator(float spaceBefore = 0, float spaceAfter = 4)
        {
            if (spaceBefore > 0)
            {
                GUILayout.Space(spaceBefore);
            }

            // Two 1-pixel lines, a darker one above a lighter one, form the separator, with shades
            // chosen for the dark or the light editor skin.
            if (EditorGUIUtility.isProSkin)
            {
                Tools.GUILine(new Color(0.11f, 0.11f, 0.11f), 1, float.MaxValue);
                Tools.GUILine(new Color(0.33f, 0.33f, 0.33f), 1, float.MaxValue);
            }
            else // Personal Skin
            {
                Tools.GUILine(new Color(0.44f, 0.44f, 0.44f), 1, float.MaxValue);
                Tools.GUILine(new Color(0.88f, 0.88f, 0.88f), 1, float.MaxValue);
            }

            if (spaceAfter > 0)
            {
                GUILayout.Space(spaceAfter);
            }
        }

        public static void GUILine(float height = 2f, float width = float.MaxValue)
        {
            GUILine(Color.black, height, width);
        }

        public static void GUILine(Color color, float height = 2f, float width = float.MaxValue)
        {
            // A width of float.MaxValue becomes a minimum of 0 and an unlimited maximum, so the
            // rect stretches across the available width; any other width is used as both minimum
            // and maximum. The height is always fixed.
            Rect position = GUILayoutUtility.GetRect(width == float.MaxValue ? 0 : width, width, height, height, Tools.LineStyle);

            // The rect is reserved in every event so the layout stays consistent, but drawing
            // happens only during Repaint.
            if (Event.current.type == EventType.Repaint)
            {
                Color orgColor = GUI.color;
                // The white style texture multiplied by the current GUI.color and the requested
                // colour gives the final tint, and restoring the original colour keeps later
                // controls untinted.
                GUI.color = orgColor * color;
                Tools.LineStyle.Draw(position, false, false, false, false);
                GUI.color = orgColor;
            }
        }


        #endregion
    }
}
