/*
 * Tests the welcome window end to end by running the example program as a child process and
 * matching what it prints. Title lines show a drawn window, "[N] text" lines number the buttons,
 * "box" lines mark tiles and "OpenURL:" lines show what a click opened. A test reads a button
 * number from one run's output, then starts another run that presses it. Loading textures and text
 * from the assembly is tested in this process instead, with standard error captured.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using RenveNor;
using UnityEditor;
using UnityEngine;
using Xunit;

namespace ZalnoVex.Tests
{
    /// <summary>
    /// Each start runs the example program, which plays the editor's part, in its own process with
    /// its own home folder, so that the window's static constructor and EditorPrefs start afresh.
    /// </summary>
    public class WelcomeWindowTests
    {
        /// <summary>
        /// Both values are read from the window class by reflection, so the tests follow a changed
        /// menu path or title; GetRawConstantValue needs WindowTitle to be a const field.
        /// </summary>
        private static readonly string MenuPath = typeof(WelcomeWindow_CartoonFXFree).GetMethod("OpenWelcomeScreen").GetCustomAttribute<MenuItemAttribute>().menuItem;
        private static readonly string TitleLine = "# " + typeof(WelcomeWindow_CartoonFXFree).GetField("WindowTitle", BindingFlags.NonPublic | BindingFlags.Static).GetRawConstantValue();

        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own empty folder, shared
        /// by every start within that test.
        /// </summary>
        private readonly string home = Directory.CreateTempSubdirectory().FullName;

        private string Start(params string[] args)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, WorkingDirectory = home };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "example.dll"));
            foreach (string arg in args)
            {
                start.ArgumentList.Add(arg);
            }
            // EditorPrefs keeps its file under the user's home folder, so each test starts with no
            // saved prefs.
            start.Environment["HOME"] = home;

            using (Process process = Process.Start(start))
            {
                // Reading all output before WaitForExit keeps the child from blocking on a full
                // pipe.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // An exception in the child gives a nonzero exit code and fails the test here.
                Assert.Equal(0, process.ExitCode);
                return output;
            }
        }

        private static int CountOf(string text, string part)
        {
            return Regex.Matches(text, Regex.Escape(part)).Count;
        }

        [Fact]
        public void OpensByItselfOnceWithoutTheMenu()
        {
            // The second start shares the first start's home folder, and whatever the first one
            // saved keeps the window from opening, so no title line is printed at all.
            Assert.Equal(1, CountOf(Start(), TitleLine));
            Assert.DoesNotContain("# ", Start());
        }

        [Fact]
        public void MenuItemCalledTwiceLeavesOneFixedSizeWindow()
        {
            // GetWindow returns the window already open, so two menu calls still draw one title
            // line, and equal min and max mean a fixed size.
            string output = Start("--menu", MenuPath, "--menu", MenuPath);

            Assert.Equal(1, CountOf(output, TitleLine + " (min 501x540, max 501x540)"));
            // An unknown path is only printed, so the run still exits with 0.
            Assert.Contains("No menu item: Window/None", Start("--menu", "Window/None"));
        }

        [Fact]
        public void LinkButtonsOpenTheirAddresses()
        {
            string drawn = Start("--menu", MenuPath);
            // Each button's text, as a pattern after its number, and the address it opens.
            string[,] links =
            {
                { "LANVODOR Assets\n", "http://www.effects-author.example/unity?ref=welcome" },
                { ".*Assets FAQ", "http://www.effects-author.example/faq/?ref=welcome" },
                { ".*E-Mail me", "mailto:author+unity@effects-author.example?body=" },
                { ".*Rate/Review", "com.unity3d.kharma:content/109565" },
                { "more assets on", "http://www.effects-author.example/unity?ref=welcome" }
            };

            for (int i = 0; i < links.GetLength(0); i++)
            {
                // Takes the first button, in draw order, whose text matches; the first pattern
                // ends in a newline so that it matches only a button with exactly that text.
                string number = Regex.Match(drawn, @"\[(\d+)\] " + links[i, 0]).Groups[1].Value;
                string clicked = Start("--menu", MenuPath, "--click", number);

                // With a click, each window is drawn twice, once unpressed and once pressed, so
                // one OpenURL line means only the pressed button opened anything.
                Assert.Equal(1, CountOf(clicked, "OpenURL: "));
                Assert.Contains("OpenURL: " + links[i, 1], clicked);
            }
        }

        [Fact]
        public void GridDrawsAnIconTileForEachAssetBlockOfTheEmbeddedList()
        {
            string list = Tools.LoadDllText("LANVODOR_OtherAssets.txt");
            string drawn = Start("--menu", MenuPath);

            // The list's first line is a comment, which makes no tile; each tile starts with its icon.
            int blocks = Regex.Matches(list, "(?m)^#ASSET$").Count;
            Assert.StartsWith("# ", list);
            Assert.Equal(blocks, CountOf(drawn, "box 81x115"));
            // Each tile prints its box and then its first button, which must not be a "Web Demo"
            // button.
            Assert.Equal(blocks, Regex.Matches(drawn, @"box 81x115\n\[\d+\] (?!Web Demo)").Count);

            // A '|' in a tooltip is drawn as a line break.
            string tooltip = Regex.Match(list, @"tooltip: *(.*\|.*)").Groups[1].Value.Trim();
            Assert.Contains(tooltip.Replace("|", "\n"), drawn);
        }

        [Fact]
        public void TileButtonsOpenTheirAddresses()
        {
            string list = Tools.LoadDllText("LANVODOR_OtherAssets.txt");
            // The first button after the first tile's box is that tile's icon.
            int icon = int.Parse(Regex.Match(Start("--menu", MenuPath), @"box 81x115\n\[(\d+)\] ").Groups[1].Value);

            Assert.Contains("OpenURL: " + Regex.Match(list, @"demo: *(\S+)").Groups[1].Value + "?ref=welcome\n", Start("--menu", MenuPath, "--click", icon.ToString()));
            // Two buttons after the icon is the first tile's link button.
            Assert.Contains("OpenURL: " + Regex.Match(list, @"link: *(\S+)").Groups[1].Value + "?ref=welcome\n", Start("--menu", MenuPath, "--click", (icon + 2).ToString()));
        }

        [Fact]
        public void ToolsLoadsEmbeddedTexturesAndLogsMissingNames()
        {
            Texture2D header = Tools.LoadDllTexture("header_cfxfree.png", 1, 1);
            Assert.Equal(501, header.width);
            Assert.Equal(56, header.height);

            StringWriter errors = new StringWriter();
            TextWriter standardError = Console.Error;
            // Debug.LogError writes to Console.Error, so swapping the writer captures its
            // messages; the finally block restores it even when an assert fails.
            Console.SetError(errors);
            try
            {
                Assert.Null(Tools.LoadDllTexture("missing.png", 1, 1));
                Assert.Null(Tools.LoadDllText("missing.txt"));
            }
            finally
            {
                Console.SetError(standardError);
            }
            Assert.Contains("Invalid Dll Resource Name: missing.png", errors.ToString());
        }
    }
}
