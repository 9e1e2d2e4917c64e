/*
 * Moves one camera toward a chosen viewpoint on every frame, easing its position and rotation only
 * part of the remaining way each frame. The viewpoints are ten serialized transforms, rebuilt into
 * a fixed-order array on each call. One index into that array picks the active viewpoint. The M
 * and N keys step the index forward and backward with wraparound, and B mirrors the active
 * viewpoint transform itself. Update eases before it reads keys, so a new selection or mirror
 * starts moving the camera on the next frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;


namespace Code.AMFMC_Code.AM320.General
{
    public class AircraftViews : MonoBehaviour
    {
        [SerializeField] private Camera _cam;

        [SerializeField] private Transform _cockpitViewTrans;

        [SerializeField] private Transform _FmcCameraTrans;

        [SerializeField] private Transform _FcuCameraTrans;

        [SerializeField] private Transform _EngineLeftViewTransform;

        [SerializeField] private Transform _EngineRightViewTransform;

        [SerializeField] private Transform _WingForwardLeftCameraPos;
        [SerializeField] private Transform _WingAftLeftCameraPos;

        [SerializeField] private Transform _externalLookAt1;

        [SerializeField] private Transform _landingGearFwd;
        [SerializeField] private Transform _landingGearAft;

        [SerializeField] private float translationSpeed = 1f;
        [SerializeField] private float rotationSpeed    = 2f;
        
        [SerializeField] private float smoothing = 1.25f;

        /// <summary>
        /// Index into the order of GetAllViewTransforms; 0 is the cockpit view and 9 is the aft
        /// landing gear view.
        /// </summary>
        [SerializeField] private int activePosIndex = 0;

        [SerializeField] private Transform _activeViewTransform = null;

        private int GetActivePosIndex() => activePosIndex;

        private void CycleForward()
        {
            activePosIndex++;

            // The bound comes from the array length, so a view added to GetAllViewTransforms joins
            // the cycle without changing this code; stepping past index 9 wraps to 0.
            if (activePosIndex > GetAllViewTransforms().Length-1)
            {
                activePosIndex = 0;
            }
        }

        private void CycleBackward()
        {
            activePosIndex--;

            if (activePosIndex < 0)
            {
                // Stepping back from 0 wraps to the last index, 9.
                activePosIndex = GetAllViewTransforms().Length - 1;
            }
        }

        public Transform GetActiveViewTransform() => GetActiveTransform();

        public Transform GetCockpitViewTransform() => _cockpitViewTrans;

        public Transform GetFmcViewTransform() => _FmcCameraTrans;

        public Transform GetFcuViewTrans() => _FcuCameraTrans;

        public Transform GetEngineLeftViewTransform() => _EngineLeftViewTransform;

        public Transform GetEngineRightViewTransform() => _EngineRightViewTransform;

        public Transform GetWingForwardLeftViewTransform() => _WingForwardLeftCameraPos;

        public Transform GetWingAftLeftViewTransform() => _WingAftLeftCameraPos;

        public Transform GetLandingGearForwardView() => _landingGearFwd;

        public Transform GetLandingGearAftView() => _landingGearAft;

        public Transform GetExternalLookAt1ViewTrans() => _externalLookAt1;

        /// <summary>
        /// A new array is built on every call, and this order sets the M/N cycle order.
        /// </summary>
        public Transform[] GetAllViewTransforms()
        {
            return new[]
            {
                GetCockpitViewTransform(),
                GetFcuViewTrans(),
                GetFmcViewTransform(),
                GetEngineLeftViewTransform(),
                GetEngineRightViewTransform(),
                GetWingForwardLeftViewTransform(),
                GetWingAftLeftViewTransform(),
                GetExternalLookAt1ViewTrans(),
                GetLandingGearForwardView(),
                GetLandingGearAftView()
            };
        }
        
        // Update is called once per frame
        void Update()
        {
            TranslateToActiveTransform();

            CycleViews();

            Invert();
        }

        void CycleViews()
        {
            // Because of the else-if, pressing M and N in the same frame only cycles forward.
            if (Input.GetKeyDown(KeyCode.M))
            {
                CycleForward();
            }
            else if (Input.GetKeyDown(KeyCode.N))
            {
                CycleBackward();
            }
        }

        void TranslateToActiveTransform()
        {
            TranslateToActivePosition();

            TranslateToActiveRotation();
        }

        void TranslateToActivePosition()
        {
            Vector3 translationFrom = _cam.transform.position;
            Vector3 translationTo   =  GetActiveTransform().position;

            // The fraction is taken of the remaining gap, so the camera approaches exponentially.
            // With the defaults at 60 fps, 1 × 0.0167 × 1.25 ≈ 0.021 closes about 2% of the
            // distance per frame. Vector3.Lerp clamps a fraction above 1 to an immediate snap.
            _cam.transform.position = Vector3.Lerp(translationFrom, translationTo, translationSpeed * Time.deltaTime * smoothing);
        }
        
        void TranslateToActiveRotation()
        {
            // With the defaults at 60 fps, 2 × 0.0167 × 1.25 ≈ 0.042, so rotation closes about
            // twice as fast as position.
            float        rotationFraction = (rotationSpeed * Time.deltaTime) * smoothing;
            Quaternion   rotationFrom     = _cam.transform.rotation;
            Vector3      lookDirection    = GetActiveTransform().forward;
            // Only the target's forward vector is used, so LookRotation rebuilds the rotation with
            // world up and drops any roll of the viewpoint.
            Quaternion   rotationTo       = Quaternion.LookRotation(lookDirection);

            _cam.transform.rotation = Quaternion.Lerp(rotationFrom, rotationTo, rotationFraction);
        }

        Transform GetActiveTransform()
        {
            return GetAllViewTransforms()[GetActivePosIndex()];
        }
        
        void Invert()
        {
            if (Input.GetKeyDown(KeyCode.B))
            {
                // Position is read in world space but rotation in local Euler angles, so the
                // mirror negates world X and local yaw.
                Vector3 posA = GetActiveTransform().position;
                Vector3 rotA = GetActiveTransform().localEulerAngles;
                
                posA.x *= -1;
                rotA.y *= -1;

                // This writes to the viewpoint transform, not the camera, and the camera then
                // eases to the mirrored pose. Pressing B again negates both values back.
                GetActiveTransform().position = posA;
                GetActiveTransform().localEulerAngles = rotA;
            }
        }
    }
}
