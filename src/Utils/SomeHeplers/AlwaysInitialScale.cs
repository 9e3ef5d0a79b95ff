using UnityEngine;

namespace Utils.SomeHeplers
{
    /// <summary>
    /// Watches the world scale each frame and changes the local scale whenever the world scale
    /// changes.
    /// </summary>
    class AlwaysInitialScale : MonoBehaviour
    {
        private Vector3 _initLossyScale;
        private Vector3 _initLocalScale;

        private void Awake()
        {
            _initLossyScale = this.transform.lossyScale;
            _initLocalScale = this.transform.localScale;
        }

        private void Update()
        {
            if (this.transform.lossyScale != _initLossyScale)
            {
                // Each axis uses the ratio of the stored world scale to the new one; for example,
                // stored world 2 and local 1, now world 4, gives local 0.5.
                this.transform.localScale = new Vector3(
                                                        _initLossyScale.x * _initLocalScale.x / this.transform.lossyScale.x,
                                                        _initLossyScale.y * _initLocalScale.y / this.transform.lossyScale.y,
                                                        _initLossyScale.z * _initLocalScale.z / this.transform.lossyScale.z
                                                       );

                // Stores the new values so the next change is compared against them.
                _initLossyScale = this.transform.lossyScale;
                _initLocalScale = this.transform.localScale;
            }
        }
    }
}
