using UnityEngine;
using eSavca.Reference;

namespace GameplayCore.SpecificModels.ProjectileLine
{
    /// <summary>
    /// Draws the predicted arc of a shot from shared references to its start point and aim angle.
    /// </summary>
    [RequireComponent(typeof(LineRenderer))]
    public class ParabolicLaser : MonoBehaviour
    {
        private LineRenderer _lineRenderer;



        private float _velocity;//Initial Velocity;
        private float _g;//Using Unity Physics engine by Default
        private float _radianAngle = 0;
        private float _angle = 0;

        private Ref<Vector3> _refDeltaDelp;
        private Ref<float> _refAngle;

        private Vector3 _remLastPos;

        private int _res = 15; //resolution of projectile Path


        public void Init(Ref<Vector3> refEndPos, Ref<float> refAngle, float vel)
        {
            _refDeltaDelp = refEndPos;
            _refAngle = refAngle;
            // Starts the cached position at the negated start so the first Update redraws, unless
            // the start is zero.
            _remLastPos = _refDeltaDelp.Value * -1;
            _velocity = vel;
        }
        void Awake()
        {
            _lineRenderer = GetComponent<LineRenderer>();
            // Gravity magnitude; the arc formula expects a positive value.
            _g = Mathf.Abs(Physics2D.gravity.y);
        }
        void Update()
        {
            // Redraws when the start point moves or the angle changes.
            float newAngle = RecalculateAngle(_refAngle.Value);
            if (_refDeltaDelp.Value != _remLastPos || newAngle != _angle)
            {
                _remLastPos = _refDeltaDelp.Value;
                _angle = newAngle;
                RenderArc();
            }
        }

        void RenderArc()
        {
            _lineRenderer.SetVertexCount(_res + 1);
            _lineRenderer.SetPositions(CalculateArcArray());


            var m = Color.red;
            m.a = 0.5f;
            var me = Color.white;
            me.a = 0f;
            _lineRenderer.SetColors(m, me);
        }

        Vector3[] CalculateArcArray()
        {
            Vector3[] arcArray = new Vector3[_res + 1];

            _radianAngle = Mathf.Deg2Rad * _angle;
            // Range v²·sin(2θ)/g, e.g. v = 10, θ = 45°, g = 9.81 gives about 10.2 units.
            float MaxDistance = (_velocity * _velocity * Mathf.Sin(2 * _radianAngle)) / _g;

            // Samples _res + 1 points, t from 0 to 1 inclusive, so both ends are drawn.
            for (int i = 0; i <= _res; i++)
            {
                float t = (float)i / (float)_res;
                arcArray[i] = CalculateArcPoint(t, MaxDistance) + _refDeltaDelp.Value;
            }

            return arcArray;
        }

        Vector3 CalculateArcPoint(float t, float maxDistance)
        {
            // Angles above 180 degrees mirror the arc toward negative x.
            float x = t * maxDistance * (_angle > 180f ? -1 : 1);
            // Height of a ballistic path at horizontal offset x; cos θ near 0 makes this blow up.
            float y = x * Mathf.Tan(_radianAngle) - (_g * x * x) / (2 * _velocity * _velocity * Mathf.Cos(_radianAngle) * Mathf.Cos(_radianAngle));
            return new Vector3(x, y);
        }


        private float RecalculateAngle(float angle)
        {
            // Scales the input by 400/7, so 0.7 gives 40; negatives wrap by adding 360, so -0.7
            // gives 320.
            var tmp = angle * 400f / 7f;
            tmp = tmp < 0 ? 360f + tmp : tmp;
            return tmp;


        }

    }
}
