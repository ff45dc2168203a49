/*
 * Shows an editor welcome window that opens itself once after the editor loads and can be reopened
 * from a menu item. The static constructor, run at load through InitializeOnLoad, reads a "seen"
 * flag from EditorPrefs and, if the flag is false, defers opening to the first editor update;
 * disabling the window sets the flag and saves it. Each time the window is enabled, it parses an
 * embedded text resource into a static list of AssetData entries and loads each entry's icons.
 * OnGUI then draws fixed text, link buttons and a grid of those entries, using textures, text and
 * styles from Tools.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEditor;
using System;

namespace RenveNor
{
    /// <summary>
    /// Welcome Window - Cartoon FX Free (v1.1)
    /// </summary>
    [InitializeOnLoad]
    public class WelcomeWindow_CartoonFXFree : EditorWindow
    {
        #region Constants

        private const string WindowTitle = "LANVODOR Assets: Welcome to Cartoon FX Free";
        private const string WindowPath = "Window/LANVODOR Assets/Welcome Screens/Cartoon FX Free";

        /// <summary>
        /// Public so Tools can prepend it to every embedded resource name; it has to match the
        /// manifest name prefix of the resources compiled into the assembly.
        /// </summary>
        public const string ResourcesPath = "ZalnoVex.Resources.";

        #endregion

        #region Window Data

        /// <summary>
        /// One tile of the asset grid: the text fields come from the parsed resource, while icon,
        /// iconHover and iconStyle are filled by LoadIcon.
        /// </summary>
        private class AssetData
        {
            public string name;
            public string tooltip;
            public string iconAsset;
            public string iconHoverAsset;

            public string assetStoreLink;
            public string webDemoLink;

            public Texture2D icon;
            public Texture2D iconHover;
            public GUIStyle iconStyle;

            public void LoadIcon()
            {
                // When no icon name was given nothing is loaded, iconStyle stays null, and
                // DrawAssetGUI draws no icon button.
                if (string.IsNullOrEmpty(iconAsset))
                    return;

                if (!string.IsNullOrEmpty(iconAsset))
                {
                    icon = Tools.LoadDllTexture(iconAsset, 75, 75);
                }

                if (!string.IsNullOrEmpty(iconHoverAsset))
                {
                    iconHover = Tools.LoadDllTexture(iconHoverAsset, 75, 75);
                }

                // Each image is looked up first as an embedded resource and, if that fails, as a
                // project asset under a fixed folder; a failed embedded lookup also logs an error.
                if (icon == null)
                {
                    icon = AssetDatabase.LoadAssetAtPath("Assets/LANVODOR Assets/Internal/" + iconAsset, typeof(Texture2D)) as Texture2D;
                }

                if (iconHover == null)
                {
                    iconHover = AssetDatabase.LoadAssetAtPath("Assets/LANVODOR Assets/Internal/" + iconHoverAsset, typeof(Texture2D)) as Texture2D;
                }

                // iconStyle is built only when the normal icon was found.
                if (icon != null)
                {
                    iconStyle = new GUIStyle();
                    iconStyle.normal.background = icon;
                    // Normal shows the icon; the hover image appears while the pointer is over the
                    // tile, and while pressed or focused.
                    iconStyle.hover.background = iconHover;
                    iconStyle.active.background = iconHover;
                    iconStyle.focused.background = iconHover;
                    // The fixed 75x75 size matches the rect DrawAssetGUI gives the icon button.
                    iconStyle.fixedWidth = 75;
                    iconStyle.fixedHeight = 75;
                }
            }

            public void DrawAssetGUI()
            {
                // The tile reserves 81 pixels of width (75 for the icon plus 3 of padding on each
                // side) and 115 of height: 3 + 75 icon + 3 + 14 button + 3 + 14 button, leaving 3
                // below.
                Rect boxPos = GUILayoutUtility.GetRect(75 + 6, 75 + 6 + 17 + 17);
                Color orgColor = GUI.color;
                // The box is tinted to suit the dark or light skin, and GUI.color is restored
                // right after so the buttons keep their normal colours.
                GUI.color = EditorGUIUtility.isProSkin ? new Color(0.24f, 0.24f, 0.24f) : new Color(0.84f, 0.84f, 0.84f);
                GUI.Box(boxPos, "", Tools.RoundBoxStyle);
                GUI.color = orgColor;

                Rect iconPos = new Rect(boxPos.x + 3, boxPos.y + 03, 75, 75);
                if (iconStyle != null &&
                    GUI.Button(iconPos, new GUIContent("", tooltip), iconStyle)
                    )
                {
                    // Clicking the icon opens the demo link when there is one and the store link
                    // otherwise, with the same query suffix appended in both cases.
                    Application.OpenURL((string.IsNullOrEmpty(webDemoLink) ? assetStoreLink : webDemoLink) + "?ref=welcome");
                }

                iconPos = new Rect(boxPos.x + 3, boxPos.y + 03 + 75 + 3, 75, 14);
                if (GUI.Button(iconPos, "Web Demo", EditorStyles.miniButton))
                {
                    Application.OpenURL(webDemoLink + "?ref=welcome");
                }

                // The height (14) is read from the previous button's rect, which puts this button
                // 3 pixels below the first.
                iconPos = new Rect(boxPos.x + 3, boxPos.y + 03 + 75 + 3 + iconPos.height + 3, 75, 14);
                if (GUI.Button(iconPos, "Asset Store", EditorStyles.miniButton))
                {
                    Application.OpenURL(assetStoreLink + "?ref=welcome");
                }
            }
        }

        /// <summary>
        /// Static, so the list is shared by every window instance and refilled on each OnEnable.
        /// </summary>
        private static List<AssetData> assetsDataList = new List<AssetData>();
        
        #endregion

        #region Window Init

        [MenuItem(WindowPath, false, 1100)]
        public static void OpenWelcomeScreen()
        {
            // GetWindow with utility set to true opens a floating utility window or returns the
            // one already open; equal minimum and maximum sizes fix it at 501x540.
            WelcomeWindow_CartoonFXFree window = EditorWindow.GetWindow<WelcomeWindow_CartoonFXFree>(true, WindowTitle);
            window.minSize = new Vector2(501f, 540f);
            window.maxSize = new Vector2(501f, 540f);
        }

        #endregion

        #region Auto-Welcome Screen EditorPrefs

        /// <summary>
        /// EditorPrefs are stored per user on the machine rather than in the project, so the flag
        /// is shared by every project that uses the same key.
        /// </summary>
        private const string EdPref_ScreenSeenKey = "ZalnoVexSeen";

        private static bool _EdPref_ScreenSeen;

        static WelcomeWindow_CartoonFXFree()
        {
            LoadEditorPrefs();

            if (!EdPref_ScreenSeen)
            {
                EditorApplication.update += ShowWelcomeScreen;
            }
        }

        private static void LoadEditorPrefs()
        {
            EdPref_ScreenSeen = EditorPrefs.GetBool(EdPref_ScreenSeenKey, false);
        }

        private static void SaveEditorPrefs()
        {
            EditorPrefs.SetBool(EdPref_ScreenSeenKey, EdPref_ScreenSeen);
        }

        private static bool EdPref_ScreenSeen
        {
            get
            {
                return _EdPref_ScreenSeen;
            }
            set
            {
                _EdPref_ScreenSeen = value;
            }
        }


        private static void ShowWelcomeScreen()
        {
            // The handler removes itself before opening, so it runs once per subscription even if
            // opening fails.
            EditorApplication.update -= ShowWelcomeScreen;

            OpenWelcomeScreen();
        }

        #endregion

        #region GUI

        void OnEnable()
        {
            // Rebuilding the list here means each newly enabled window shows freshly parsed data.
            LoadAndProcessOtherAssetsData();
        }

        void OnDisable()
        {
            // Any disable, including closing the window, marks the screen as seen and saves the
            // flag, which stops the automatic opening on later loads.
            EdPref_ScreenSeen = true;
            SaveEditorPrefs();
        }

        void OnGUI()
        {
            // Header
            EditorGUILayout.BeginHorizontal();
            GUILayout.Label("WELCOME TO", EditorStyles.miniLabel);

            GUILayout.FlexibleSpace();

            if (GUILayout.Button("LANVODOR Assets", EditorStyles.miniButton, GUILayout.ExpandWidth(false)))
            {
                Application.OpenURL("http://www.effects-author.example/unity?ref=welcome");
            }
            EditorGUILayout.EndHorizontal();

            // The header is read from the embedded resource on each OnGUI call, and its rect uses
            // the decoded image's own size; if loading fails nothing is drawn.
            Texture2D header = Tools.LoadDllTexture("header_cfxfree.png", 501, 56);
            if (header != null)
            {
                Rect rect = GUILayoutUtility.GetRect(header.width, header.height);
                GUI.DrawTexture(rect, header);
            }

            Tools.Separator(4, 4);

            // The colour tag differs between the dark and light skins, and it only takes effect
            // because RichTextLabelLarge has richText enabled.
            GUILayout.Label((EditorGUIUtility.isProSkin ? "<color=#27abff>" : "<color=#256397>") + "<b>Quick Start:</b></color>", Tools.RichTextLabelLarge);
            GUILayout.Space(6);
            GUILayout.Label("This is a free collection of effects from Cartoon FX Packs 1,2,3 and 4.", Tools.RichTextLabel);
            GUILayout.Space(10);
            GUILayout.Label("Find the effect prefabs in '<b>LANVODOR Assets/Cartoon FX/CFX* Prefabs/</b>'", Tools.RichTextLabel);
            GUILayout.Label("(* = number of the pack the effects are taken from)", Tools.RichTextLabel);
            GUILayout.Space(4);
            GUILayout.Label("Open the Demo Scene to see a preview of <b>all</b> the effects included!", Tools.RichTextLabel);
            GUILayout.Label("=> <b>LANVODOR Assets/Cartoon FX/Demo/CFX Free Demo.unity</b>", Tools.RichTextLabel);

            GUILayout.Space(10);

            GUILayout.Label("See the <i>Readme</i> file for more information!", Tools.RichTextLabel);

            GUILayout.Space(10);

            GUILayout.BeginHorizontal();

            GUILayout.Space(8);
            if (GUILayout.Button((EditorGUIUtility.isProSkin ? "<color=#27abff>" : "<color=#256397>") + "<b>LANVODOR Assets FAQ</b>" + "</color>" + "\neffects-author.example/faq", Tools.RichTextButton, GUILayout.Height(34)))
            {
                Application.OpenURL("http://www.effects-author.example/faq/?ref=welcome");
            }

            GUILayout.Space(8);
            if (GUILayout.Button((EditorGUIUtility.isProSkin ? "<color=#27abff>" : "<color=#256397>") + "<b>E-Mail me</b>" + "</color>" + "\nauthor@effects-author.example", Tools.RichTextButton, GUILayout.Height(34)))
            {
                Application.OpenURL("mailto:author+unity@effects-author.example?body=Send me an email if you need help with the asset, or if you want to say hi!  Make sure you have read the asset readme file and seen the FAQ first! :)");
            }

            GUILayout.Space(8);
            if (GUILayout.Button((EditorGUIUtility.isProSkin ? "<color=#27abff>" : "<color=#256397>") + "<b>Rate/Review</b>" + "</color>" + "\nOn the Asset Store", Tools.RichTextButton, GUILayout.Height(34)))
            {
                Application.OpenURL("com.unity3d.kharma:content/109565");
            }

            GUILayout.Space(8);
            GUILayout.EndHorizontal();

            GUILayout.Space(8);


            Tools.Separator(4, 4);

            GUILayout.Label("<b>Other LANVODOR Assets:</b>", Tools.RichTextLabelLarge);
            GUILayout.Space(4);

            int assetCounter = 0;

            GUILayout.BeginHorizontal();
            GUILayout.Space(3);
            foreach (var item in assetsDataList)
            {
                if (item == null)
                    continue;

                item.DrawAssetGUI();
                
                GUILayout.Space(2);

                assetCounter++;
                // Tiles are laid out in rows of six: after every sixth tile the current horizontal
                // group is closed and a new one is opened. With 8 entries, six fill the first row
                // and two go in the second; the EndHorizontal after the loop closes whichever row
                // is open, even an empty one when the count is a multiple of six.
                if (assetCounter >= 6)
                {
                    assetCounter = 0;

                    GUILayout.FlexibleSpace();
                    GUILayout.EndHorizontal();

                    GUILayout.Space(4);

                    GUILayout.BeginHorizontal();
                    GUILayout.FlexibleSpace();
                }
            }
            GUILayout.EndHorizontal();

            EditorGUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            // The rich-text label style makes this button look like a line of link text.
            if (
                GUILayout.Button
                (
                                    "more assets on " +  
                                    ( EditorGUIUtility.isProSkin ? "<color=#27abff>" : "<color=#0040dd>" ) +
                                    "<b>www.effects-author.example/unity</b></color>"
                                    , Tools.RichTextLabel, GUILayout.ExpandWidth(false)
                )
            )
            {
                Application.OpenURL("http://www.effects-author.example/unity?ref=welcome");
            }

            EditorGUILayout.EndHorizontal();

            GUILayout.Space(4);

            EditorGUILayout.LabelField(
                    new GUIContent(
                    "   Please consider <b>leaving a review</b> or just <b>rating the assets</b> if you find them useful!" + "\n" +  
                    "   <b>Thanks!</b> :)" + "\n\n" + 
                    "   <i>This screen will only be automatically shown once, you can find it back in the <b>Window</b> menu!</i>", Tools.HelpIcon), 
                    Tools.RichTextHelpBox);
            

        }

        #endregion

        #region Data


        private void LoadAndProcessOtherAssetsData()
        {
            // Clearing first stops entries from piling up in the static list when the window is
            // enabled again.
            assetsDataList.Clear();

            string dllText = Tools.LoadDllText("LANVODOR_OtherAssets.txt");
            // A missing or empty resource leaves the list empty, so the grid shows no tiles.
            if (string.IsNullOrEmpty(dllText))
                return;

            // Blank lines are dropped, and both CRLF and LF line endings are accepted.
            string[] allAssets = dllText.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < allAssets.Length; i++)
            {
                // Lines starting with "#" are headers, and only an exact "#ASSET" starts an entry;
                // other headers, and plain lines outside an entry, are skipped.
                if (allAssets[i].StartsWith("#"))
                {
                    if (allAssets[i] != "#ASSET")
                        continue;

                    AssetData newData = new AssetData();

                    i++;
                    // Property lines run until the next header or the end of the text, and each of
                    // them must contain a colon.
                    while (i < allAssets.Length && !allAssets[i].StartsWith("#"))
                    {
                        // Get identifier for key
                        string key = allAssets[i].Substring(0, allAssets[i].IndexOf(':')).Trim().ToLower();
                        // The value is everything after the first colon, so any later colons stay
                        // in it.
                        string value = allAssets[i].Substring(allAssets[i].IndexOf(':') + 1).Trim();

                        // Set data
                        switch (key)
                        {
                            // Keys are matched after trimming and lowercasing, unknown keys are
                            // ignored, and a repeated key keeps its last value.
                            case "name":
                                newData.name = value;
                                break;
                            case "tooltip":
                                // A "|" in a tooltip becomes a line break.
                                newData.tooltip = value.Replace("|", "\n");
                                break;

                            case "link":
                                newData.assetStoreLink = value;
                                break;
                            case "demo":
                                newData.webDemoLink = value;
                                break;

                            case "icon":
                                newData.iconAsset = value;
                                break;
                            case "iconhover":
                                newData.iconHoverAsset = value;
                                break;
                        }

                        i++;
                    }

                    // Icons are loaded as soon as each entry is complete, so all textures are
                    // ready before OnGUI first draws the grid.
                    newData.LoadIcon();
                    assetsDataList.Add(newData);

                    // Stepping back makes the outer loop's increment land on the header that ended
                    // this entry. Example: with lines "#ASSET", "name: A", "#ASSET", the inner
                    // loop stops at index 2, i-- makes it 1, and the outer i++ returns to 2 to
                    // start the next entry.
                    i--;
                }
            }
        }
        #endregion
    }
}
