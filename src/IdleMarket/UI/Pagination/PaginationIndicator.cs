/*
 * Keeps track of which pagination dot among the child nodes is active and animates dots through
 * their AsActive and AsInactive tweens. Initialize must run first. It collects the nodes, snaps
 * them all to inactive and sets the index to -1, meaning none is active. ChangeActiveNode shrinks
 * the current dot and then grows the requested one.
 */
using UnityEngine;

namespace Zaltanix.IdleMarket.UI.Pagination
{
    public class PaginationIndicator : MonoBehaviour
    {
        public int CurrentActiveIndex { get; private set; }

        protected PaginationIndicatorNode[] _nodes;

        public void Initialize()
        {
            // Passing true also finds nodes on inactive children. Node indices follow hierarchy
            // order.
            _nodes = GetComponentsInChildren<PaginationIndicatorNode>(true);

            foreach(var node in _nodes)
            {
                node.AsInactive(0);
            }

            // -1 marks that no node is active, so the next deactivation is a no-op.
            CurrentActiveIndex = -1;
        }

        public void ChangeActiveNode(int nodeIndex, float duration = 0.4f)
        {
            DeactivateCurrentNode(duration);
            ActivateNode(nodeIndex, duration);
        }

        /// <summary>
        /// Any index outside the node range is ignored. CurrentActiveIndex is left as it is.
        /// </summary>
        public void DeactivateCurrentNode(float duration = 0.4f)
        {
            if (CurrentActiveIndex < 0)
            {
                return;
            }

            if (CurrentActiveIndex >= _nodes.Length)
            {
                return;
            }

            _nodes[CurrentActiveIndex].AsInactive(duration);
        }

        /// <summary>
        /// An out-of-range index does nothing and keeps CurrentActiveIndex. So after
        /// ChangeActiveNode(99) on five nodes, the old dot is shrunk but the index still names it.
        /// </summary>
        public void ActivateNode(int nodeIndex, float duration = 0.4f)
        {
            if (nodeIndex < 0)
            {
                return;
            }

            if (nodeIndex >= _nodes.Length)
            {
                return;
            }

            _nodes[nodeIndex].AsActive(duration);
            CurrentActiveIndex = nodeIndex;
        }
    }
}
