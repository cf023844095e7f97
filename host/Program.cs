// The start: does the Unity host's part (scenes, frame loop, player input) and no more.
namespace Host {
    public static class Program {
        public static int Main(string[] args) {
            return 0;
        }
    }
}
