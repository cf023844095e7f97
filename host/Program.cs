// The start: does the Unity host's part (scenes, frame loop, player input) and no more.
// Boots the game, then reads standard input line by line: `tap NAME`, `wait SECONDS`, `background SECONDS`,
// `screen`, `quit`.
// The end of the input quits.
using System;
using System.Globalization;

namespace Host {
    public static class Program {
        public static int Main(string[] args) {
            Start.Boot();
            string line;
            while((line = Console.ReadLine()) != null) {
                line = line.Trim();
                if(line.Length == 0) {
                    continue;
                }
                Console.WriteLine("> " + line);
                string[] words = line.Split(new[] { ' ' }, 2);
                string argument = words.Length > 1 ? words[1].Trim() : "";
                float seconds;
                switch(words[0]) {
                case "wait":
                    if(!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
                        Console.WriteLine("wait: SECONDS expected");
                        break;
                    }
                    Start.Wait(seconds);
                    break;
                case "background":
                    if(!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
                        Console.WriteLine("background: SECONDS expected");
                        break;
                    }
                    Start.Background(seconds);
                    break;
                case "tap":
                    if(!Start.Tap(argument)) {
                        Console.WriteLine("tap: no active button, clickable object or GUI button named \"" + argument + "\"");
                    }
                    break;
                case "screen":
                    Console.Write(Start.Screen());
                    break;
                case "quit":
                    Start.Quit();
                    return 0;
                default:
                    Console.WriteLine("unknown input line; expected tap NAME, wait SECONDS, background SECONDS, screen or quit");
                    break;
                }
            }
            Start.Quit();
            return 0;
        }
    }
}
