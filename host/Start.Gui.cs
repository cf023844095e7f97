// The start's part for the immediate-mode GUI (the game editor's debug overlay): `tap LABEL` presses the GUI button
// of that label that the last frame drew, and `screen` lists what the last frame's OnGUI drew.
using System.Linq;
using System.Text;
using UnityEngine;

namespace Host {
    public static partial class Start {
        static partial void TapGui(string label, ref bool tapped) {
            if(tapped || !GUI.LastFrameLabels.Contains(label)) {
                return;
            }
            GUI.PendingPresses.Enqueue(label);
            Engine.RunFrame(0);
            // a label or box of that text takes no press: the press is still waiting
            tapped = !GUI.PendingPresses.Contains(label);
            GUI.PendingPresses.Clear();
            if(tapped) {
                // what the press changed shows on the next GUI pass
                Engine.RunFrame(0);
            }
        }

        static partial void DescribeGui(StringBuilder screen) {
            if(GUI.LastFrameLabels.Count == 0) {
                return;
            }
            screen.Append("GUI\n");
            foreach(string label in GUI.LastFrameLabels) {
                if(label.Length > 0) {
                    screen.Append("  \"").Append(label.Replace("\n", "\\n")).Append("\"\n");
                }
            }
        }
    }
}
