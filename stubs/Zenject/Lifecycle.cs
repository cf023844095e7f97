// Stand-in for Zenject (DI container): the lifecycle contracts a context calls (Dispose is System.IDisposable).
namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }

    public interface ITickable
    {
        void Tick();
    }
}
