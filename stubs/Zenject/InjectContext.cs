// Stand-in for Zenject (DI container): InjectContext, what a FromMethod binding is handed.
namespace Zenject
{
    public class InjectContext
    {
        public InjectContext(DiContainer container)
        {
            Container = container;
        }

        // The container the resolve started in.
        public DiContainer Container { get; private set; }
    }
}
