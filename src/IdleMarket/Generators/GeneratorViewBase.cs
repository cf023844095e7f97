using Zaltanix.IdleMarket.Utils;
using UnityEngine;

namespace Zaltanix.IdleMarket.Generators
{
    /// <summary>
    /// Visuals of one market zone. A view that names a visual prefab (GetVisualPrefabPath) gets
    /// an instance of it under its visual container, replaced whenever the path changes; otherwise
    /// its own visual element is shown once the zone is built. The view's object takes the zone's
    /// id as its name, so the zone can be found and tapped by it.
    /// </summary>
    public class GeneratorViewBase : MonoBehaviour
    {
        [SerializeField] protected Transform _visualContainer;
        [SerializeField] private GameObject _visualElement;

        protected GeneratorModel _model;

        private GameObject _visualInstance;
        private string _loadedPrefabPath;

        /// <summary>
        /// The object that shows the zone: the loaded prefab instance, or the view's own element.
        /// </summary>
        public GameObject VisualElement => _visualInstance != null ? _visualInstance : _visualElement;

        public virtual void Init(GeneratorModel model)
        {
            _model = model;
            gameObject.name = model.id;
            RefreshVisuals(false);
        }

        /// <summary>
        /// Loads the visual prefab again when its path changed, or always when forced. Returns true
        /// when a new visual was put in place.
        /// </summary>
        public bool RefreshVisuals(bool force)
        {
            string prefabPath = GetVisualPrefabPath();
            if (string.IsNullOrEmpty(prefabPath))
            {
                if (_visualElement != null)
                {
                    _visualElement.SetActive(_model.IsBuilt);
                }
                return false;
            }

            if (!force && _visualInstance != null && prefabPath == _loadedPrefabPath)
            {
                return false;
            }

            GameObject prefab = ResourcesUtils.LoadPrefab(prefabPath);
            if (prefab == null)
            {
                return false;
            }

            RemoveVisualInstance();

            Transform container = _visualContainer != null ? _visualContainer : transform;
            _visualInstance = Instantiate(prefab, container);
            _visualInstance.transform.localPosition = Vector3.zero;
            _visualInstance.transform.localRotation = Quaternion.identity;
            _loadedPrefabPath = prefabPath;

            OnAfterVisualRefresh(_visualInstance.transform);
            return true;
        }

        public virtual Vector3 GetCostumerPosition(int index)
        {
            return transform.position;
        }

        public virtual void Reset()
        {
            RemoveVisualInstance();
            _model = null;
        }

        protected virtual string GetVisualPrefabPath()
        {
            return null;
        }

        protected virtual void OnAfterVisualRefresh(Transform instance)
        {
        }

        private void RemoveVisualInstance()
        {
            if (_visualInstance != null)
            {
                // Destroy takes effect at the end of the frame; hide the old one at once.
                _visualInstance.SetActive(false);
                Destroy(_visualInstance);
            }

            _visualInstance = null;
            _loadedPrefabPath = null;
        }
    }
}
