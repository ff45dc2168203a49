// Plays the Unity editor's part for the ZalnoVex assembly:
//   dotnet run --project example -- [--menu "<menu path>"] [--click N]
// It loads the assembly as the editor would, gives the first editor update, calls each menu item
// asked for, draws each open window (again with button N pressed for --click N), then closes every
// open window, as the editor does when it quits.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEditor;

namespace ZalnoVex.Example
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            Type[] types = typeof(RenveNor.Tools).Assembly.GetTypes();
            foreach (Type type in types)
            {
                if (type.IsDefined(typeof(InitializeOnLoadAttribute)))
                    RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            }

            if (EditorApplication.update != null)
                EditorApplication.update();

            int click = 0;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--menu")
                    CallMenuItem(types, args[i + 1]);
                else if (args[i] == "--click")
                    click = int.Parse(args[i + 1]);
            }

            List<EditorWindow> windows = new List<EditorWindow>(EditorWindow.openWindows);
            foreach (EditorWindow window in windows)
            {
                window.Draw(0);
                if (click > 0)
                    window.Draw(click);
            }

            foreach (EditorWindow window in windows)
            {
                window.Close();
            }
        }

        private static void CallMenuItem(Type[] types, string path)
        {
            foreach (Type type in types)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    MenuItemAttribute item = method.GetCustomAttribute<MenuItemAttribute>();
                    if (item != null && item.menuItem == path)
                    {
                        method.Invoke(null, null);
                        return;
                    }
                }
            }
            Console.WriteLine("No menu item: " + path);
        }
    }
}
