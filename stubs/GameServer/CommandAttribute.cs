// Game server stand-in: marks a static method `JObject Name(CommandContext)` as the handler of one command ("Service/Method").
using System;

namespace GameServer
{
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute
    {
        public readonly string Name;

        // false for the calls that come before a session exists (register, login)
        public bool NeedsSession = true;

        public CommandAttribute(string name)
        {
            Name = name;
        }
    }
}
