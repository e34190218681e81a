// The start program: does the engine's part that the stand-in in stubs/UnityEngine leaves open.
// It loads the menu, runs frames in real time, hands them the terminal's keys and draws every text
// and slider of the scene in the terminal, until Ctrl+C.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
    const int Width = 80, Height = 24;

    public static void Main() {
        Application.dataPath = Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory);
        Scenes.Register();
        SceneManager.LoadScene(0);
        Console.CursorVisible = false;
        Console.CancelKeyPress += (sender, e) => Console.CursorVisible = true;
        Console.Clear();
        var clock = Stopwatch.StartNew();
        double last = 0, drawn = 0;
        while (true) {
            double now = clock.Elapsed.TotalSeconds;
            // One key a frame, so that two quick letters are not taken as one.
            Player.Frame((float)(now - last), Console.KeyAvailable ? new[] { Key(Console.ReadKey(true).Key) } : new KeyCode[0]);
            last = now;
            if (now - drawn > 0.2) {
                Draw();
                drawn = now;
            }
            Thread.Sleep(33);
        }
    }

    static KeyCode Key(ConsoleKey key) {
        return key switch {
            >= ConsoleKey.A and <= ConsoleKey.Z => KeyCode.A + (key - ConsoleKey.A),
            >= ConsoleKey.D0 and <= ConsoleKey.D9 => KeyCode.Alpha0 + (key - ConsoleKey.D0),
            ConsoleKey.Enter => KeyCode.Return,
            ConsoleKey.Escape => KeyCode.Escape,
            ConsoleKey.Backspace => KeyCode.Backspace,
            _ => KeyCode.None,
        };
    }

    /// <summary>The renderer's stand-in: texts and sliders placed by their x and y.</summary>
    static void Draw() {
        var screen = Enumerable.Range(0, Height).Select(i => new string(' ', Width).ToCharArray()).ToArray();
        foreach (var text in UnityEngine.Object.FindObjectsOfType<TextMesh>().Where(t => t.text != null && t.color.a > 0)) {
            var lines = text.text.Split('\n');
            for (int i = 0; i < lines.Length; i++) {
                Put(screen, text.transform.position, i, lines[i]);
            }
        }
        foreach (var slider in UnityEngine.Object.FindObjectsOfType<Slider>()) {
            int filled = (int)(Math.Clamp(slider.value, 0, 1) * 10);
            Put(screen, slider.transform.position, 0, "[" + new string('#', filled) + new string('-', 10 - filled) + "]");
        }
        Console.SetCursorPosition(0, 0);
        Console.Write(string.Join("\n", screen.Select(row => new string(row))));
    }

    static void Put(char[][] screen, Vector3 position, int line, string text) {
        int row = (int)(12.5f - position.y * 2.5f) + line, column = (int)(40 + position.x * 4);
        for (int i = 0; i < text.Length; i++) {
            if (row >= 0 && row < Height && column + i >= 0 && column + i < Width) {
                screen[row][column + i] = text[i];
            }
        }
    }
}
