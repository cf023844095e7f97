// The start: does the Unity host's part (scenes, frame loop, player input) and no more.
// Boots the game, then reads standard input line by line: `tap NAME`, `wait SECONDS`, `background SECONDS`,
// `swipe DX DY`, `pinch DELTA`, `screen`, `quit`.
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
            case "swipe":
            case "pinch":
                if(!Gesture(words[0], argument)) {
                    Console.WriteLine(words[0] == "swipe" ? "swipe: DX DY expected" : "pinch: DELTA expected");
                }
                break;
            case "screen":
                Console.Write(Start.Screen());
                break;
            case "quit":
                Start.Quit();
                return false;
            default:
                Console.WriteLine("unknown input line; expected tap NAME, wait SECONDS, background SECONDS, swipe DX DY, pinch DELTA, screen or quit");
                break;
            }
            return true;
        }

        // a finger gesture on the screen: swipe DX DY (pixels), pinch DELTA (pixels the fingers move apart; less than
        // 0: together); false when the numbers are missing
        private static bool Gesture(string gesture, string argument) {
            string[] numbers = argument.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            float[] values = new float[numbers.Length];
            for(int i = 0; i < numbers.Length; i++) {
                if(!float.TryParse(numbers[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i])) {
                    return false;
                }
            }
            if(gesture == "swipe" && values.Length == 2) {
                Start.Swipe(values[0], values[1]);
                return true;
            }
            if(gesture == "pinch" && values.Length == 1) {
                Start.Pinch(values[0]);
                return true;
            }
            return false;
        }
    }
}
