// Stand-in for Zenject (DI container): the error thrown when a binding or a resolve cannot be satisfied.
using System;

namespace Zenject
{
    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message)
        {
        }
    }
}
