/*
 * Pans and zooms an orthographic camera from EasyTouch swipe and pinch gestures. Swipe handlers go
 * through StartDrag, Drag and EndDrag, which move the camera along its right axis and a level
 * forward axis, clamp x and z between two marker transforms, and end with a half-second DOTween
 * glide. Pinch handlers go through StartZoom, Zoom and EndZoom, which map a 0 to 1 progress onto
 * an orthographic size between the near and far limits. The shared status field keeps dragging and
 * zooming apart. Initialize, run from Start, must cache the camera and axes before any gesture
 * arrives.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using UnityEngine;

namespace Zaltanix.IdleMarket.Utils
{
    public class CameraInputHandler : MonoBehaviour
    {
        [Header("Movement")]
        public bool IsMovementEnabled = true;

        [Range(0f, 4f)]
        public float MovementSpeed = 2f;

        [Header("Ortographic Zoom")]
        public bool IsZoomEnabled = true;

        [Range(0f, 40f)]
        public float NearOrtoZoom = 9;

        [Range(0f, 40f)]
        public float FarOrtoZoom = 36;

        [Range(0f, 0.1f)]
        public float ZoomSpeed = 0.01f;

        public Transform BottomLeftPoint;

        public Transform TopRightPoint;

        /// <summary>
        /// Guards against attaching the handlers twice, or detaching them when they are not
        /// attached.
        /// </summary>
        public bool IsSubscribedToEvents { get; private set; }

        public bool IsMoving { get { return _status == Status.Moving; } }

        public bool IsZooming { get { return _status == Status.Zooming; } }

        /// <summary>
        /// Horizontal plane at y = 0 that the screen-center ray is cast against.
        /// </summary>
        private Plane _ground;

        private Camera _camera;

        /// <summary>
        /// Finger position from the previous swipe event, so each swipe frame moves the camera only
        /// by the movement since then.
        /// </summary>
        private Vector2 _oldGesturePosition;

        /// <summary>
        /// Camera-right, world-up and a level forward axis, onto which
        /// TransformToLocalCoordinateSystem maps a drag delta.
        /// </summary>
        private Vector3 _up;
        private Vector3 _right;
        private Vector3 _forward;

        /// <summary>
        /// Where the current orthographic size sits between NearOrtoZoom (0) and FarOrtoZoom (1).
        /// </summary>
        private float _zoomProgress;

        private Status _status;

        private int _zoomingFramesCount;

        private float MinX { get { return BottomLeftPoint.position.x; } }
        private float MaxX { get { return TopRightPoint.position.x; } }

        private float MinZ { get { return BottomLeftPoint.position.z; } }
        private float MaxZ { get { return TopRightPoint.position.z; } }

        /// <summary>
        /// Zooming is refused only while a drag is in progress; during an inertia glide it is
        /// allowed, and StartZoom then kills the glide.
        /// </summary>
        private bool CanZoom
        {
            get
            {
                if (IsZoomEnabled == false)
                {
                    return false;
                }

                if (_status == Status.Moving)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Movement is refused only while zooming, so a new swipe can interrupt an inertia glide.
        /// </summary>
        private bool CanMove
        {
            get
            {
                if (IsMovementEnabled == false)
                {
                    return false;
                }

                if (_status == Status.Zooming)
                {
                    return false;
                }

                return true;
            }
        }

        public void Initialize()
        {
            _camera = GetComponent<Camera>();

            // Progress must match the camera's current size so the first zoom step starts from
            // where the camera already is.
            CalculateAxes();

            _zoomProgress = CalculateZoomProgress(_camera.orthographicSize);

            SubscribeToEvents();
        }

        public void CalculateAxes()
        {
            _ground = new Plane(Vector3.up, Vector3.zero);

            _right = transform.right;

            _up = Vector3.up;

            // With no camera roll, right is horizontal and this cross product is the level
            // direction the camera faces; for example, right (1,0,0) gives forward (0,0,1).
            // Dragging along it therefore never changes height.
            _forward = Vector3.Cross(_right, _up);
        }

        public void SubscribeToEvents()
        {
            // Detaching first keeps a second call from adding every handler twice.
            if (IsSubscribedToEvents)
            {
                UnSubscribeToEvents();
            }

            EasyTouch.On_SwipeStart += OnSwipeStart;
            EasyTouch.On_Swipe += OnSwipe;
            EasyTouch.On_SwipeEnd += OnSwipeEnd;

            // The general pinch event starts the zoom; StartZoom ignores calls while already
            // zooming, so only the first call of a zoom takes effect.
            EasyTouch.On_Pinch += OnPinchStart;
            EasyTouch.On_PinchIn += OnPinchIn;
            EasyTouch.On_PinchOut += OnPinchOut;
            EasyTouch.On_PinchEnd += OnPinchEnd;

            IsSubscribedToEvents = true;
        }

        public void UnSubscribeToEvents()
        {
            if (IsSubscribedToEvents == false)
            {
                return;
            }

            EasyTouch.On_SwipeStart -= OnSwipeStart;
            EasyTouch.On_Swipe -= OnSwipe;
            EasyTouch.On_SwipeEnd -= OnSwipeEnd;

            EasyTouch.On_Pinch -= OnPinchStart;
            EasyTouch.On_PinchIn -= OnPinchIn;
            EasyTouch.On_PinchOut -= OnPinchOut;
            EasyTouch.On_PinchEnd -= OnPinchEnd;

            IsSubscribedToEvents = false;
        }

        public Vector3 CalculateGroundPoint()
        {
            Ray screenCenterRay = _camera.ViewportPointToRay(new Vector2(0.5f, 0.5f));

            float distanceToGround;

            // Returns Vector3.zero when the center ray never reaches the ground, for example when
            // the camera looks level or upward.
            if (_ground.Raycast(screenCenterRay, out distanceToGround))
            {
                return screenCenterRay.GetPoint(distanceToGround);
            }

            return Vector3.zero;
        }

        private void OnSwipeStart(Gesture gesture)
        {
            Vector2 currentGesturePosition = gesture.position;

            // The first swipe step measures from where the touch began, since no previous position
            // is stored yet.
            Vector2 deltaPosition = currentGesturePosition - gesture.startPosition;

            Vector3 delta = new Vector3(deltaPosition.x, 0, deltaPosition.y);

            // StartDrag only enters the moving state here; the Drag call below makes the actual
            // first move.
            StartDrag(Vector3.zero);

            // The delta is negated so the world appears to follow the finger: with speed 2 and a
            // 0.016 s frame, a 100-pixel swipe right moves the camera 3.2 units left.
            Drag(-delta * MovementSpeed * Time.deltaTime);

            _oldGesturePosition = currentGesturePosition;
        }

        private void OnSwipe(Gesture gesture)
        {
            Vector2 currentGesturePosition = gesture.position;

            Vector2 delta = currentGesturePosition - _oldGesturePosition;

            Vector3 delta3d = TransformToXZPlane(delta);

            Drag(-delta3d * MovementSpeed * Time.deltaTime);

            _oldGesturePosition = currentGesturePosition;
        }

        private void OnSwipeEnd(Gesture gesture)
        {
            Vector2 currentGesturePosition = gesture.position;

            // Only the direction of the last step is kept, so the glide length is MovementSpeed
            // units whatever the swipe speed. A zero last step normalizes to zero and gives no
            // glide.
            Vector2 delta = (currentGesturePosition - _oldGesturePosition).normalized;

            Vector3 delta3d = TransformToXZPlane(delta);

            EndDrag(-delta3d * MovementSpeed);
            _oldGesturePosition = currentGesturePosition;
        }

        private void OnPinchStart(Gesture gesture)
        {
            StartZoom();
        }

        private void OnPinchIn(Gesture gesture)
        {
            // For a positive deltaPinch, pinching in raises progress toward the larger far size.
            // For example, deltaPinch 50, speed 0.01 and a 0.02 s frame add 0.01 progress, about
            // 0.27 size units with the default limits.
            float pinchMovement = gesture.deltaPinch * ZoomSpeed * Time.deltaTime;

            Zoom(pinchMovement);
        }

        private void OnPinchOut(Gesture gesture)
        {
            float pinchMovement = gesture.deltaPinch * ZoomSpeed * Time.deltaTime;

            Zoom(-pinchMovement);
        }

        private void OnPinchEnd(Gesture gesture)
        {
            Debug.Log("Detected pinch end.");
            EndZoom();
        }

        private void StartDrag(Vector3 delta)
        {
            if (CanMove == false)
            {
                return;
            }

            if (IsMoving)
            {
                return;
            }

            // Stops any running inertia glide so it does not fight the new drag.
            transform.DOKill();

            _status = Status.Moving;

            Drag(delta);
        }

        private void Drag(Vector3 delta)
        {
            if (CanMove == false)
            {
                return;
            }

            // Drag acts only after StartDrag has set the moving state.
            if (IsMoving == false)
            {
                return;
            }

            _status = Status.Moving;

            Vector3 transformedDelta = TransformToLocalCoordinateSystem(delta);

            Vector3 newPosition = transform.position + transformedDelta;

            newPosition = ClampInsideLimits(newPosition);

            transform.position = newPosition;
        }

        private void EndDrag(Vector3 direction)
        {
            if (CanMove == false)
            {
                return;
            }

            if (IsMoving == false)
            {
                return;
            }

            _status = Status.ApplyingInertia;

            var finalPosition = transform.position + TransformToLocalCoordinateSystem(direction);

            finalPosition = ClampInsideLimits(finalPosition);

            // Status returns to Idle only when the 0.5 s tween completes; if StartDrag or
            // StartZoom kills the tween, the state set there takes over.
            transform.DOMove(finalPosition, 0.5f).OnComplete(() => { _status = Status.Idle; });
        }

        private void StartZoom()
        {
            if (CanZoom == false)
            {
                return;
            }

            if (IsZooming)
            {
                return;
            }

            Debug.Log("<color=green>Starting zoom</color>");

            transform.DOKill();

            // Resyncs progress with the camera's actual size, so a size outside the limits is
            // pulled into range by the first clamp in Zoom.
            _zoomProgress = CalculateZoomProgress(_camera.orthographicSize);

            _status = Status.Zooming;
        }

        private void Zoom(float zoomDelta)
        {
            if (CanZoom == false)
            {
                return;
            }

            if (IsZooming == false)
            {
                return;
            }

            _zoomProgress += zoomDelta;

            // Keeps the size between NearOrtoZoom and FarOrtoZoom, 9 and 36 by default.
            _zoomProgress = Mathf.Clamp01(_zoomProgress);

            Debug.Log("Zooming " + zoomDelta + " = " + _zoomProgress);

            float ortoZoom = CalculateOrthoSize(_zoomProgress);

            _camera.orthographicSize = ortoZoom;
        }

        private void EndZoom()
        {
            if (IsZooming == false)
            {
                return;
            }

            Debug.Log("<color=red>Ending zoom</color>");

            _status = Status.Idle;
        }

        private Vector3 TransformToLocalCoordinateSystem(Vector3 a)
        {
            // Drag x goes along camera right, z along the level forward axis and y straight up;
            // swipe deltas always carry y = 0, so height stays fixed.
            return a.x * _right + a.y * _up + a.z * _forward;
        }

        private Vector3 TransformToXZPlane(Vector2 a)
        {
            return new Vector3(a.x, 0, a.y);
        }

        /// <summary>
        /// The limits apply to the camera's own x and z, not to the ground point it looks at; y
        /// passes through unchanged.
        /// </summary>
        private Vector3 ClampInsideLimits(Vector3 position)
        {
            return new Vector3(
                Mathf.Clamp(position.x, MinX, MaxX),
                position.y,
                Mathf.Clamp(position.z, MinZ, MaxZ)
            );
        }

        private float CalculateZoomProgress(float orthoSize)
        {
            // Near and far must differ, or this divides by zero; with the defaults 9 and 36, a
            // size of 18 gives (18 - 9) / 27 = 0.333.
            return (orthoSize - NearOrtoZoom) / (FarOrtoZoom - NearOrtoZoom);
        }

        private float CalculateOrthoSize(float zoomProgress)
        {
            return Mathf.Lerp(NearOrtoZoom, FarOrtoZoom, zoomProgress);
        }

        private void Start()
        {
            Initialize();
        }

        private void OnDestroy()
        {
            // EasyTouch's events are static, so the handlers must be detached or the events would
            // keep calling into this destroyed component.
            UnSubscribeToEvents();
        }

        private void Update()
        {
            if (IsZooming)
            {
                _zoomingFramesCount++;
                // When the count passes 4, the zoom is ended and the count reset; the next pinch
                // event then starts a new zoom from the current size.
                if (_zoomingFramesCount > 4)
                {
                    EndZoom();
                    _zoomingFramesCount = 0;
                }
            }
        }

        private void OnDrawGizmos()
        {
            // Gizmos also run in the editor without Start, so the camera and axes are fetched here
            // first.
            _camera = GetComponent<Camera>();

            CalculateAxes();

            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, transform.position + _right);

            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(transform.position, transform.position + _up);

            Gizmos.color = Color.blue;
            Gizmos.DrawLine(transform.position, transform.position + _forward);

            Gizmos.color = Color.cyan;
            // Outline of the movement limits at ground height.
            Gizmos.DrawLine(new Vector3(MinX, 0, MinZ), new Vector3(MinX, 0, MaxZ));
            Gizmos.DrawLine(new Vector3(MinX, 0, MaxZ), new Vector3(MaxX, 0, MaxZ));
            Gizmos.DrawLine(new Vector3(MaxX, 0, MaxZ), new Vector3(MaxX, 0, MinZ));
            Gizmos.DrawLine(new Vector3(MaxX, 0, MinZ), new Vector3(MinX, 0, MinZ));

            Gizmos.color = Color.green;
            Gizmos.DrawWireCube(CalculateGroundPoint(), Vector3.one * 0.5f);
        }

        /// <summary>
        /// ApplyingInertia covers the half-second glide after a swipe ends.
        /// </summary>
        private enum Status
        {
            Idle,
            Moving,
            Zooming,
            ApplyingInertia,
        }
    }
}
