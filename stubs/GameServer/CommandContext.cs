// Game server stand-in: one call being answered: its parameters, the user of its session and the time.
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class CommandContext
    {
        public readonly JObject Parameters;
        public readonly long Now;
        public UserRecord User;

        public CommandContext(JObject parameters, long now)
        {
            Parameters = parameters;
            Now = now;
        }

        public string String(string name)
        {
            JToken value = Parameters[name];
            if (value == null || value.Type == JTokenType.Null)
            {
                throw new CommandError(ErrorCode.BadParameters);
            }
            return (string)value;
        }

        public int Int(string name)
        {
            int value;
            if (!int.TryParse(String(name), out value))
            {
                throw new CommandError(ErrorCode.BadParameters);
            }
            return value;
        }

        public string OptionalString(string name)
        {
            JToken value = Parameters[name];
            return value == null || value.Type == JTokenType.Null ? null : (string)value;
        }
    }
}
