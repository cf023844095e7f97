/*
 * Swaps a transform's children between their live form and a statically batched copy. MakeStatic
 * clones each child under a new "[Static Copy]" child, records the originals' active flags by
 * name, disables the originals and combines the clones. MakeMovable destroys the copy and restores
 * the recorded flags, and State tracks which mode is current.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.IdleMarket.Utils
{
    public class MovableStatic : MonoBehaviour
    {
        private GameObject _staticCopy;

        private readonly Dictionary<string, bool> _cachedState = new Dictionary<string, bool>();

        public EState State { get; private set; }

        public void MakeStatic()
        {
            Transform staticCopy = transform.Find("[Static Copy]");
            if(State == EState.Static && staticCopy != null)
            {
                return;
            }

            // An existing copy is adopted without being rebuilt, and the cached flags are left as
            // they were.
            if(staticCopy != null)
            {
                this._staticCopy = staticCopy.gameObject;
                State            = EState.Static;
                return;
            }

            this._staticCopy = new GameObject("[Static Copy]");
            _cachedState.Clear();
            for(int i = 0; i < transform.childCount; ++i)
            {
                Transform child        = transform.GetChild(i);
                // worldPositionStays keeps each clone at its child's world pose, even though the
                // new copy sits at the world origin until it is reparented.
                Transform copy         = Instantiate(child, this._staticCopy.transform, true);
                copy.name              = child.name + "[Static]";
                // Flags are keyed by name, so children that share a name keep only the last one's
                // flag.
                _cachedState[child.name] = child.gameObject.activeSelf;
                child.gameObject.SetActive(false);
            }

            this._staticCopy.transform.SetParent(transform);
            StaticBatchingUtility.Combine(this._staticCopy);

            State = EState.Static;
        }

        public void MakeMovable()
        {

            if(State == EState.Movable)
            {
                return;
            }

            Destroy(this._staticCopy);
            this._staticCopy = null;

            // Destroy is deferred to the end of the frame, so the copy is still a child during
            // this loop. Children with no cached name keep their current active flag.
            for(int i = 0; i < transform.childCount; ++i)
            {
                Transform child = transform.GetChild(i);

                bool state;
                if(_cachedState.TryGetValue(child.name, out state))
                {
                    child.gameObject.SetActive(state);
                }
            }

            State = EState.Movable;
        }

        public enum EState
        {
            Movable,
            Static
        }
    }
}
