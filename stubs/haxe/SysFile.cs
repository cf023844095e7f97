// Stand-in for the haxe runtime's sys.io.File (file reads of the haxe-generated tests) and cs.Boot (runtime start).
namespace sys.io
{
    public static class File
    {
        public static string getContent(string path)
        {
            return System.IO.File.ReadAllText(path);
        }
    }
}

namespace cs
{
    public static class Boot
    {
        // the haxe runtime needs no setting up here
        public static void init()
        {
        }
    }
}
