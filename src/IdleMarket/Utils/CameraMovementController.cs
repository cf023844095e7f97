/*
 * Adds three things on top of the swipe and pinch handling. Lock turns input off and remembers its
 * previous settings. An animated focus slides the camera sideways until a world point reaches the
 * point CalculateGroundPoint returns. Once a lock-on focus finishes, LateUpdate re-centres on the
 * locked element every frame. The priority bounds swap the handler's corner limits, and setting
 * one to null brings back the defaults captured on the first set.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Zaltanix.IdleMarket.Utils
{
    /// <summary>
    /// The world camera: the swipe and pinch handling of CameraInputHandler plus what the tutorial
    /// and the market need on top of it. Lock stops swipes and pinches, LockOnElement also keeps an
    /// element in the middle of the view, FocusOnWorldPointAnimated brings a ground point there, and
    /// priorityBound1/priorityBound2, when set, replace the bottom-left and top-right limits.
    /// </summary>
    public class CameraMovementController : CameraInputHandler
    {
        private const float LockOnElementFocusDuration = 0.5f;

        private Transform _priorityBound1;
        private Transform _priorityBound2;
        private Transform _defaultBottomLeftPoint;
        private Transform _defaultTopRightPoint;
        /// <summary>
        /// The defaults are captured only once, on the first set of either priority bound, so
        /// clearing an override later restores the limits in force before any override.
        /// </summary>
        private bool _areDefaultBoundsStored;

        /// <summary>
        /// Lock saves both enabled flags here so that Unlock restores their earlier values instead
        /// of simply turning input back on.
        /// </summary>
        private bool _wasMovementEnabled;
        private bool _wasZoomEnabled;

        private GameObject _lockedElement;
        private bool _isFollowingLockedElement;

        public bool IsLocked { get; private set; }

        public Transform priorityBound1
        {
            get { return _priorityBound1; }
            set
            {
                StoreDefaultBounds();
                _priorityBound1 = value;
                BottomLeftPoint = value != null ? value : _defaultBottomLeftPoint;
            }
        }

        public Transform priorityBound2
        {
            get { return _priorityBound2; }
            set
            {
                StoreDefaultBounds();
                _priorityBound2 = value;
                TopRightPoint = value != null ? value : _defaultTopRightPoint;
            }
        }

        public void Lock()
        {
            // A second Lock must return here; otherwise the saved flags would be overwritten with
            // false and Unlock would leave input disabled.
            if (IsLocked)
            {
                return;
            }

            _wasMovementEnabled = IsMovementEnabled;
            _wasZoomEnabled = IsZoomEnabled;
            IsMovementEnabled = false;
            IsZoomEnabled = false;
            IsLocked = true;
            Debug.Log("#Camera# Camera locked.");
        }

        public void Unlock()
        {
            // The element is cleared before the IsLocked check, so Unlock stops following even
            // when the camera was not locked.
            _lockedElement = null;
            _isFollowingLockedElement = false;

            if (!IsLocked)
            {
                return;
            }

            IsMovementEnabled = _wasMovementEnabled;
            IsZoomEnabled = _wasZoomEnabled;
            IsLocked = false;
            Debug.Log("#Camera# Camera unlocked.");
        }

        public void LockOnElement(GameObject element)
        {
            Lock();

            _lockedElement = element;
            _isFollowingLockedElement = false;

            if (element == null)
            {
                return;
            }

            FocusOnWorldPointAnimated(element.transform.position, LockOnElementFocusDuration, () =>
            {
                // Following starts only if no later LockOnElement or Unlock replaced the element
                // while the tween ran. For example, locking on A and then on B within 0.5 s leaves
                // only B followed.
                _isFollowingLockedElement = _lockedElement == element;
            });
        }

        /// <summary>
        /// Moves the camera, keeping its height and angle, until worldPoint is on the ground point
        /// in the middle of the view.
        /// </summary>
        public void FocusOnWorldPointAnimated(Vector3 worldPoint, float duration, Action onFinished)
        {
            Vector3 targetPosition = transform.position + GroundOffsetTo(worldPoint);

            Debug.Log("#Camera# Focusing on " + worldPoint + " in " + duration + " seconds.");

            // Killing the running tweens stops an earlier focus from pulling the camera elsewhere.
            // With a duration of zero or less, the move is immediate and onFinished runs
            // synchronously.
            transform.DOKill();

            if (duration <= 0f)
            {
                transform.position = targetPosition;
                onFinished?.Invoke();
                return;
            }

            transform.DOMove(targetPosition, duration).OnComplete(() => onFinished?.Invoke());
        }

        private void LateUpdate()
        {
            if (!_isFollowingLockedElement)
            {
                return;
            }

            if (_lockedElement == null)
            {
                _isFollowingLockedElement = false;
                return;
            }

            // The whole horizontal offset is added each frame, so the camera snaps to a moving
            // element instead of easing after it.
            transform.position += GroundOffsetTo(_lockedElement.transform.position);
        }

        private Vector3 GroundOffsetTo(Vector3 worldPoint)
        {
            Vector3 offset = worldPoint - CalculateGroundPoint();
            // Zeroing y keeps the camera's height. For example, a ground point at (2,0,3) and a
            // target at (5,1,3) give an offset of (3,0,0).
            offset.y = 0f;
            return offset;
        }

        private void StoreDefaultBounds()
        {
            if (_areDefaultBoundsStored)
            {
                return;
            }

            _defaultBottomLeftPoint = BottomLeftPoint;
            _defaultTopRightPoint = TopRightPoint;
            _areDefaultBoundsStored = true;
        }
    }
}
