// Stand-in for Zenject (DI container): SceneContext, the container of a scene, built in Awake before the scene's other scripts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    [DefaultExecutionOrder(-9999)]
    public class SceneContext : Context
    {
        public List<string> ContractNames = new List<string>();
        public List<string> ParentContractNames = new List<string>();

        // Parent: a loaded SceneContext that names one of ParentContractNames among its ContractNames, else the ProjectContext.
        // Injects every MonoBehaviour of this object's scene (at Awake), inactive ones included.
        private void Awake()
        {
            var parent = FindObjectsOfType<SceneContext>()
                .FirstOrDefault(c => c != this && c.Container != null && c.ContractNames.Any(ParentContractNames.Contains));
            var parentContainer = parent != null ? parent.Container : ProjectContext.Instance.Container;
            Run(parentContainer, gameObject.scene.GetRootGameObjects()
                .Where(root => root.GetComponent<ProjectContext>() == null)
                .SelectMany(root => root.GetComponentsInChildren<MonoBehaviour>(true)));
        }
    }
}
