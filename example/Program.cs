// The example host: plays Unity's part for the game in src/. It starts the game, then reads one
// command a line from standard input (wait S, tap X Y, drag X1 Y1 X2 Y2, click NAME, screen, quit).
using System;
using System.Globalization;
using System.Linq;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            var host = new Host(true);
            host.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : 0).ToArray();
                switch (words.FirstOrDefault())
                {
                    case null:
                        break;
                    case "wait":
                        host.Wait(numbers[0]);
                        break;
                    case "tap":
                        host.Tap(numbers[0], numbers[1]);
                        break;
                    case "drag":
                        host.Drag(numbers[0], numbers[1], numbers[2], numbers[3]);
                        break;
                    case "click":
                        string name = string.Join(" ", words.Skip(1));
                        if (!host.Click(name))
                        {
                            Console.WriteLine("no button " + name);
                        }
                        break;
                    case "screen":
                        Console.Write(host.Screen());
                        break;
                    case "quit":
                        host.Quit();
                        return;
                    default:
                        Console.WriteLine("unknown command " + words[0]);
                        break;
                }
            }
            host.Quit();
        }
    }
}
