using System;

namespace Zaltanix.Core.Game.Server.Engine
{
    /// <summary>
    /// Settings of the JSON web-call engine (a part of the DebugSettings asset).
    /// </summary>
    [Serializable]
    public class WebCallJsonEngineSettings
    {
        // seconds a call waits for the server before it fails with a connection error
        public int timeout = 15;
        // logs each call's command with its parameters and the reply
        public bool logCalls = true;
    }
}
