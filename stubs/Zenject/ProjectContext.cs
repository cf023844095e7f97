// Stand-in for Zenject (DI container): ProjectContext, the root container every context falls back to.
using System.Linq;
using UnityEngine;

namespace Zenject
{
    public class ProjectContext : Context
    {
        private static ProjectContext _instance;

        // Made on first use on its own object that survives scene loads (made again after the engine resets).
        public static ProjectContext Instance
        {
            get
            {
                if (_instance == null)
                {
                    var gameObject = new GameObject("ProjectContext");
                    DontDestroyOnLoad(gameObject);
                    _instance = gameObject.AddComponent<ProjectContext>();
                    _instance.Run(null, Enumerable.Empty<MonoBehaviour>());
                }
                return _instance;
            }
        }
    }
}
