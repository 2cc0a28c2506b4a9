// The start: does the Unity player's part. It loads MainMenu, then reads typed lines; the words of a line are done
// in one frame, a number runs that many more frames, and a status line follows what the scripts logged.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// Each typed line becomes input state and a frame count, the engine then steps those frames at
// 0.02 seconds each, and output captured meanwhile is replayed with repeated lines folded. The
// loop stops at end of input or once Application.quit is set, which is also checked between
// frames.
Scenes.Register();
SceneManager.LoadScene("MainMenu");
TextWriter console = Console.Out;
string line;
while (!Application.quit && (line = Console.ReadLine()) != null)
{
    var log = new StringWriter();
    Console.SetOut(log);
    // Direction lasts only for its own line; pressed keys are not cleared here.
    Input.horizontal = 0;
    // A line without numbers runs one frame and numbers add to it: "left 9" runs ten, while a sum
    // of zero or below runs none.
    int frames = 1;
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    for (int i = 0; i < words.Length; i++)
    {
        if (words[i] is "left" or "right")
        {
            Input.horizontal = words[i] == "left" ? -1 : 1;
        }
        else if (words[i] == "mouse" && i + 2 < words.Length && float.TryParse(words[i + 1], out float x) && float.TryParse(words[i + 2], out float y))
        {
            // If either value fails to parse, "mouse" falls through to the later checks and the
            // aim is left unchanged.
            Input.mousePosition = new Vector3(x, y);
            i += 2;
        }
        else if (words[i] == "click" && i + 1 < words.Length)
        {
            string[] button = words[++i].Split('.');
            // For each active object only the component GetComponent returns is compared, by its
            // type name.
            var script = Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<MonoBehaviour>()).FirstOrDefault(b => b?.GetType().Name == button[0]);
            var method = script?.GetType().GetMethod(button.Last());
            if (method == null)
            {
                Console.WriteLine($"no button {words[i]} in this scene");
            }
            method?.Invoke(script, null);
        }
        else if (int.TryParse(words[i], out int more))
        {
            frames += more;
        }
        else if (Enum.TryParse(words[i], out KeyCode key))
        {
            Input.pressed.Add(key);
        }
        else
        {
            Console.WriteLine($"unknown word: {words[i]}");
        }
    }
    for (int frame = 0; frame < frames && !Application.quit; frame++)
    {
        Engine.Step(0.02f);
    }
    Console.SetOut(console);
    string previous = null;
    int repeats = 0;
    // SkipLast drops the empty piece after the final newline, and the appended null flushes the
    // last run, so logged lines "a a a b" print "a (x3)" then "b".
    foreach (string logged in log.ToString().Split(Environment.NewLine).SkipLast(1).Append(null))
    {
        if (logged == previous)
        {
            repeats++;
            continue;
        }
        if (previous != null)
        {
            Console.WriteLine(repeats > 1 ? $"{previous} (x{repeats})" : previous);
        }
        (previous, repeats) = (logged, 1);
    }
    Console.WriteLine(Scenes.Status());
}
