// Game server stand-in: a command that fails with a server error code.
using System;

namespace GameServer
{
    public class CommandError : Exception
    {
        public readonly int Code;

        public CommandError(int code) : base("error " + code)
        {
            Code = code;
        }
    }
}
