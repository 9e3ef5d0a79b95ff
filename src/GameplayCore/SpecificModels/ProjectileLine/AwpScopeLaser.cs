using UnityEngine;

using UnityStandardAssets.ImageEffects;


namespace GameplayCore.SpecificModels.ProjectileLine
{
    /// <summary>
    /// Straight aiming line from this object along its up axis to the first 2D collider hit.
    /// </summary>
    public class AwpScopeLaser : MonoBehaviour
    {
        public GameObject TargetToHitPoint;
        private LineRenderer _lineRenderer;

        void Start()
        {
            _lineRenderer = GetComponent<LineRenderer>();
            _lineRenderer.enabled = true;
            _lineRenderer.useWorldSpace = true;

        }

        // Update is called once per frame
        void Update()
        {
            // With no hit there is no end point, so the line and target marker are hidden.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.up);
            bool hasHit = hit.collider != null;

            _lineRenderer.enabled = hasHit;
            _lineRenderer.SetPosition(0, transform.position);
            _lineRenderer.SetPosition(1, hit.point);

            if(TargetToHitPoint != null)
            {
                TargetToHitPoint.SetActive(hasHit);
                TargetToHitPoint.transform.position = hit.point;
            }
        }
        private void OnEnable()
        {
            // Missing camera or effect component is swallowed so enabling the laser never throws.
            try
            {
                Camera.main.GetComponent<VignetteAndChromaticAberration>().enabled = true;
            }
            catch (System.Exception) { }
        }

        private void OnDisable()
        {
            try
            {
                Camera.main.GetComponent<VignetteAndChromaticAberration>().enabled = false;
            }
            catch (System.Exception) { }
        }
    }
}
