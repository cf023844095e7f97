// The start: does the Unity host's part (scenes, frame loop, player input) and no more.
// Boots the game, then reads standard input line by line: `tap NAME`, `wait SECONDS`, `background SECONDS`,
// `screen`, `quit`.
// The end of the input quits.
using System;
using System.Globalization;

namespace Host {
    public static class Program {
        public static int Main(string[] args) {
            try {
                Start.Boot();
            } catch(Exception exception) {
                Console.WriteLine("the start failed to boot the game: " + exception);
                return 1;
            }
            string line;
            while((line = Console.ReadLine()) != null) {
                line = line.Trim();
                if(line.Length == 0) {
                    continue;
                }
                Console.WriteLine("> " + line);
                // an exception that the game does not catch itself ends the line, not the start
                try {
                    if(!Run(line)) {
                        return 0;
                    }
                } catch(Exception exception) {
                    Console.WriteLine("\"" + line + "\" failed: " + exception);
                }
            }
            Start.Quit();
            return 0;
        }

        // runs one input line; false when it quits
        private static bool Run(string line) {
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
                    Console.WriteLine("tap: nothing named \"" + argument + "\" takes a tap (none is active and visible, or it is not interactable or held by the input filter)");
                }
                break;
            case "screen":
                Console.Write(Start.Screen());
                break;
            case "quit":
                Start.Quit();
                return false;
            default:
                Console.WriteLine("unknown input line; expected tap NAME, wait SECONDS, background SECONDS, screen or quit");
                break;
            }
            return true;
        }
    }
}
