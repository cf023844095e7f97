/*
 * Drives the visible body of one market client by keeping its PeopleModel, handing walking jobs to
 * the Man component and writing the results back into the model's flags (targetReached,
 * hasArrivedToZone, walkingOut). Initialize must run first, because most properties read the
 * model. A typical visit spawns the body and walks it from parking or a bus stop to the market. It
 * is then repositioned with MoveToTargetPosition and may be seated in a cabin through
 * JumpToPosition and LeaveCabin. The visit ends with ExitMarket or ExitWalkingOutOfMap, which hide
 * the body when the walk completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zaltanix.Core.Game.Audio;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.Market;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using Zenject;
using zaltanix.corebase;

namespace Zaltanix.IdleMarket.People
{
    public class PeopleView : MonoBehaviour
    {
        /// <summary>
        /// Compared against the squared XZ distance, so 0.01 means the man counts as arrived within
        /// 0.1 units of the target.
        /// </summary>
        private const float DISTANCE_TO_DIFFERENTIATE = 0.01f;

        [Inject] protected MarketSystem _marketSystem;

        [Inject] UnitWalk.UnitWalkSystem _unitWalkSystem;
        [Inject] AudioSystem _audioSystem;
        [Inject] PeopleSystem _peopleSystem;
        [Inject] protected IGameStaticModel StaticModel { get; private set; }
        /// <summary>
        /// Cast on every read, so the cast throws if the configuration is of any other type.
        /// </summary>
        MarketConfigurationStaticModel _config => (MarketConfigurationStaticModel)StaticModel.GetConfiguration();

        [Header("References")]
        [SerializeField]
        protected Man _man;

        [SerializeField]
        protected Transform _visualMan;

        [Header("Parameters")] [SerializeField]
        float _minClientSpawnTime = 0.1f;
        [SerializeField]
        float _maxClientSpawnTime = 0.1f;

        [Header("Fx")] [SerializeField]
        protected ParticleSystem _payFx;

        [SerializeField]
        ParticleSystem _angryFx;

        [SerializeField]
        ParticleSystem _angryOfWaitingFx;

        [SerializeField]
        ParticleSystem _sickFx;

        [SerializeField]
        ParticleSystem _respawnFromCabinFx;
        
        [SerializeField]
        AudioClip[] _paySounds;
        
        [SerializeField]
        AudioSource _audio;

        public Action OnSitOnTable;
        public Action OnLeaveTable;

        protected PeopleModel _model;
        protected bool goingToParking = false;

        Action _onPathCompletedFunction;

        [Sirenix.OdinInspector.ReadOnly]
        public bool TargetReached
        {
            get => _model.targetReached;
            set => _model.targetReached = value;
        }

        [Sirenix.OdinInspector.ReadOnly]
        public bool hasArrivedToZone
        {
            get => _model.hasArrivedToZone;
            set => _model.hasArrivedToZone = value;
        }

        public float MovementSpeed => _config.clientSpeed;

        public Vector3 VisualWorldPosition => _visualMan.position;
        public GameObject VisualObject => (_visualMan != null) ? _visualMan.gameObject : null;

        int _parkingSlotIndex => _model.parkingSlot;

        public int Id => _model.id;
        public bool IsVIP => _model.isVIP;

        /// <summary>
        /// Uses Vector3 equality, height included, unlike the XZ-only threshold in
        /// MoveToTargetPosition.
        /// </summary>
        public bool IsInTargetPosition => _man.transform.position == _model.targetPosition;

        /// <summary>
        /// Ends with Hide, so the body stays inactive until a spawn call shows it.
        /// </summary>
        public virtual void Initialize(PeopleModel model)
        {
            goingToParking = false;

            _model = model;

            _man.Initialize();
            _man.RandomizeVisuals();

            Hide();
        }

        public void Dispose()
        {
        }

        public void Tick(float deltaTime)
        {
        }

        /// <summary>
        /// Killing the tweens stops any DOTween animation still moving the Man's transform before
        /// the exit walk. Clearing hasArrivedToZone lets callers wait for the exit callback to set
        /// it again.
        /// </summary>
        public virtual void ExitMarket()
        {
            CancelPersonAnimation();
            hasArrivedToZone = false;
            WalkToCar();
        }

        public virtual void ExitWalkingOutOfMap()
        {
            CancelPersonAnimation();
            hasArrivedToZone = false;
            WalkOutOfMap();
        }

        private void OnPersonFinishesPath(Man person)
        {
            TargetReached = true;
        }

        void WalkOutOfMap()
        {
            _model.walkingOut = true;

            OnWalkTaskStarted();

            _man.WalkOutOfMap(OnWalkOutOfMapFinished);
        }

        /// <summary>
        /// Picks the exit route in priority order: underground parking, then the VIP car, then the
        /// assigned surface slot, and with no car the client walks off the map. Setting walkingOut
        /// first makes a pending path result from MoveToTargetPosition be dropped, so that result
        /// cannot send the client back into the market.
        /// </summary>
        protected virtual void WalkToCar()
        {
            _model.walkingOut = true;

            OnWalkTaskStarted();

            if (_model.IsCarParkedUnderground)
                _man.WalkToCarInUndergroundParking(OnWalkToCarFinished);
            else if (_model.isVIP)
                _man.WalkToVIPCar(OnWalkToCarFinished);
            else if (_model.HasCarParkingSlotAssigned)
                _man.WalkToCarInParking(_parkingSlotIndex, OnWalkToCarFinished);
            else
                _man.WalkOutOfMap(OnWalkOutOfMapFinished);
        }

        void OnWalkToCarFinished(Man man)
        {
            Hide();

            TargetReached = true;
            hasArrivedToZone = true;
        }

        /// <summary>
        /// Has a default argument, so it can serve as a Man callback and can also be called with no
        /// argument.
        /// </summary>
        public void OnWalkOutOfMapFinished(Man man = null)
        {
            Hide();

            TargetReached = true;
            hasArrivedToZone = true;
        }

        public void Angry()
        {
            _angryFx.Play();
        }

        public void Sick()
        {
            _sickFx.Play();
        }

        void OnGoToQueueSlotFinished()
        {
        }

        public void GoToMarketSidewalk(Action onFinished = null)
        {
            OnWalkTaskStarted();

            if (_model.IsCarParkedUnderground)
                _man.WalkFromUndergroundParkingToMarketEntry((Man person) =>
                {
                    OnPersonFinishesPath(person);
                    goingToParking = false;
                    onFinished?.Invoke();
                });
            else
                _man.WalkFromParkingToMarketEntry(_parkingSlotIndex, (Man person) =>
                {
                    OnPersonFinishesPath(person);
                    goingToParking = false;
                    onFinished?.Invoke();
                });
        }

        void OnWalkTaskStarted()
        {
            _man.MovementSpeed = MovementSpeed;
        }

        public void GoFromBusToMarket(Action onFinished = null)
        {
            OnWalkTaskStarted();

            _man.WalkFromBusStopToMarket((Man person) =>
            {
                OnPersonFinishesPath(person);
                goingToParking = false;
                onFinished?.Invoke();
            });
        }

        /// <summary>
        /// Stops any unfinished walk and then compares positions in the XZ plane only. For example,
        /// a man at (1,0,1) and a target at (1.05,2,1) give 0.0025 &lt; 0.01, so the target counts
        /// as reached despite the height gap. Otherwise TargetReached is cleared and a path is
        /// requested.
        /// </summary>
        public void MoveToTargetPosition(Action onFinished = null)
        {
            if (!_man.HasFinishedPath)
            {
                _man.StopWalking();
            }

            var manPosition = new Vector2(_man.transform.position.x, _man.transform.position.z);
            var targetPosition = new Vector2(_model.targetPosition.x, _model.targetPosition.z);

            if ((manPosition - targetPosition).sqrMagnitude < DISTANCE_TO_DIFFERENTIATE)
            {
                TargetReached = true;
                _man.StopWalking();
                return;
            }
            OnWalkTaskStarted();
            TargetReached = false;
            _man.CalculatePath(_man.transform.position, _model.targetPosition, (List<Vector3> path) =>
            {
                // A client that began leaving while the path was being computed ignores the
                // result, so its exit walk is not overwritten.
                if (!_model.walkingOut)
                    OnPathCalculationCompleted(path, onFinished);
            });
        }

        void OnPathCalculationCompleted(List<Vector3> path, Action onFinished = null)
        {
            // The distance is checked again because the path arrives later and the position may
            // have changed in between.
            TargetReached = false;
            var unitWalk = _man;
            var manPosition = new Vector2(unitWalk.transform.position.x, unitWalk.transform.position.z);
            var targetPosition = new Vector2(_model.targetPosition.x, _model.targetPosition.z);

            if ((manPosition - targetPosition).sqrMagnitude < DISTANCE_TO_DIFFERENTIATE)
            {
                TargetReached = true;
                _man.StopWalking();
                return;
            }
            _man.MoveThrough(path, (Man person) =>
            {
                OnPersonFinishesPath(person);
                TargetReached = true;
                onFinished?.Invoke();
            });
        }

        public virtual void SpawnPerson()
        {
            if (_model.IsCarParkedUnderground)
            {
                SpawnAt(_marketSystem.parkingController.GetUndergroundStartManPosition());
                return;
            }

            var pos = _marketSystem.parkingController.GetSlotStartManPosition(_model.parkingSlot);
            SpawnAt(pos);
        }

        public void SpawnAt(Vector3 point)
        {
            _visualMan.gameObject.SetActive(true);

            _visualMan.position = point;
        }

        public void CancelPersonAnimation()
        {
            _man.transform.DOKill(false);
        }

        public void Hide()
        {
            _man.StopWalking();
            _man.gameObject.SetActive(false);
        }
        
        public void ShowPayInCheckoutFeedback(double amount)
        {
            // _paySounds must hold at least one clip, since Random.Range(0, 0) returns 0 and
            // indexing an empty array throws.
            _audio.PlayOneShot(_paySounds[UnityEngine.Random.Range(0, _paySounds.Length)]);
            
            _payFx.Play();
        }
        
        public void PlayPaySound()
        {
            // Integer Random.Range(0, 100) returns 0 to 99, so 6 values in 100 (0 to 5) give the
            // happy prefix.
            string prefix = UnityEngine.Random.Range(0, 100) <= 5 ? "happy_client_" : "cash_register_";
            // The upper bound is exclusive, so soundNumber is 1 to 4, which gives names such as
            // cash_register_3.
            int soundNumber = UnityEngine.Random.Range(1, 5);
            string soundName = prefix + soundNumber;

            AudioClip clip = _audioSystem.FindClip(soundName);
            _audio.PlayOneShot(clip);

            _payFx.Play();
        }

        public void ShowGoToCheckoutAngry()
        {
            _angryOfWaitingFx.Play();
        }

        /// <summary>
        /// Adds the distance from the man to the first point and then each consecutive leg, so an
        /// empty array throws on path[0]. For example, a man at the origin and a path
        /// (0,0,3),(4,0,3) give 3 + 4 = 7.
        /// </summary>
        float CalculateTotalDistance(Vector3[] path)
        {
            var totalDistance = Vector3.Distance(_man.transform.position, path[0]);
            for (var i = 0; i < path.Length - 1; i++)
            {
                totalDistance += Vector3.Distance(path[i], path[i + 1]);
            }

            return totalDistance;
        }

        /// <summary>
        /// Places the body without pathing and marks the target as reached, so code polling
        /// TargetReached continues at once. The body ends up 0.1 units above the given point.
        /// </summary>
        public void TeleportToPosition(Vector3 position)
        {
            _man.StopWalking();

            position.y += 0.1f;
            _man.transform.position = position;
            
            TargetReached = true;
        }

        public void JumpToPosition(Transform seat, Action<Transform> callback, float waitTime)
        {
            _man.StopWalking();

            StartCoroutine(WaitAndJump(seat, callback, waitTime));
        }

        /// <summary>
        /// With waitTime 1, the cabin effect plays at 0.9 s and the body is parented to the seat,
        /// zeroed and reported at 1.0 s. From 1.15 s its local position is zeroed again every 0.1 s
        /// until it stays at zero.
        /// </summary>
        IEnumerator WaitAndJump(Transform seat, Action<Transform> callback, float waitTime)
        {
            yield return new WaitForSeconds(waitTime - .1f);
            _respawnFromCabinFx.Play();
            yield return new WaitForSeconds(0.1f);
            // If the seat was destroyed during the wait, the body is not seated and the callback
            // is never invoked.
            if (seat != null)
            {
                _man.StopWalking();
                _man.transform.parent = seat;
                _man.transform.forward = seat.forward;
                _man.transform.localPosition = Vector3.zero;
                TargetReached = true;
                callback.Invoke(seat);
            }
            yield return new WaitForSeconds(.15f);
            
            while (seat != null && _man.transform.localPosition != Vector3.zero)
            {
                _man.StopWalking();
                _man.transform.localPosition = Vector3.zero;
                _man.transform.forward = seat.forward;
                yield return new WaitForSeconds(0.1f);
            }
        }

        /// <summary>
        /// Unity cannot start a coroutine on an inactive GameObject, so when this view is inactive
        /// the same exit steps run at once instead of after waitTime.
        /// </summary>
        public void LeaveCabin(float waitTime, Vector3 leaveCabinPosition, Action<bool> callback, bool goToWc = false)
        {
            if(_man!=null)
            {
                _man.StopWalking();
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(WaitAndLeaveCabin(waitTime, leaveCabinPosition, callback, goToWc));
                }
                else
                {
                    _man.transform.parent = transform;
                    _man.transform.position = leaveCabinPosition;
                    _respawnFromCabinFx.Play();
                    callback.Invoke(goToWc);
                    _man.transform.rotation = Quaternion.identity;
                }
            }else
                Debug.LogError("Man was null on LeaveCabin");
        }

        IEnumerator WaitAndLeaveCabin(float waitTime, Vector3 leaveCabinPosition, Action<bool> callback, bool goToWc = false)
        {
            yield return new WaitForSeconds(waitTime);
            if (_man != null)
            {
                // Reparenting under this view undoes the seat parenting made by WaitAndJump before
                // the body is placed at the exit point. The callback receives goToWc, and the
                // rotation is reset only after the callback has run.
                _man.transform.parent = transform;
                _man.transform.position = leaveCabinPosition;
                _respawnFromCabinFx.Play();
                callback.Invoke(goToWc);
                _man.transform.rotation = Quaternion.identity;
            }
            else
                Debug.LogError("Man was null on WaitAndLeaveCabin");
        }

        public Vector3 GetManWorldPosition()
        {
            return _man.transform.position;
        }

        public void StopWalking()
        {
            _man.StopWalking();
        }
    }
}
