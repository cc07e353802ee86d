// ホスト（Unity の代わり）: シーンを組み立て、標準入力の「フレーム数 キー...」の行ごとにフレームを回し、シーンの様子を一行出す
using System;
using System.Linq;
using UnityEngine;

bool quit = false;
// Quitting ends the loop, even partway through a line's frames.
Application.quitting += () => quit = true;
Scenes.Load(args.Length > 0 ? args[0] : "Menu");
int frame = 0;
string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    // Keys after the count are held through every frame of that line; a bare count releases all
    // keys.
    Input.held = words.Skip(1).Select(Key).ToHashSet();
    // A count of zero or less runs no frames but still prints the status line.
    for (int count = int.Parse(words[0]); count > 0 && !quit; count--, frame++)
    {
        Engine.Frame();
    }
    Console.WriteLine($"frame {frame} {Scenes.current}: {Scenes.Status()}");
}
if (quit)
{
    Console.WriteLine("Application.Quit");
}

// left, right, space, z, x
static KeyCode Key(string word) => Enum.Parse<KeyCode>(word == "left" || word == "right" ? word + "Arrow" : word, true);
