using System;
using System.Collections.Generic;

namespace Host {
    // the builder of each scene the start can load, by scene name: the scenes KernelSettings names (the start
    // registers those first, in their order, so their build indexes follow KernelSettings) and the scenes the game
    // loads by name. One file a scene in host/Scenes/.
    public static class Scenes {
        public static Dictionary<string, Action> Builders() {
            Dictionary<string, Action> builders = new Dictionary<string, Action>();
            builders[SplashScene.Name] = SplashScene.Build;
            GameScene.Register(builders);
            return builders;
        }
    }
}
