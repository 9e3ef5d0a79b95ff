using UnityEngine;
using eSavca.Utils.Singletons;
using Factory;
using eSavca.Utils;

namespace GameplayCore.UI.DamageView
{
    /// <summary>
    /// UIDamage view manager.
    /// Singletone - allow to use 
    ///     UIDamageManager.Instance.<method>
    /// </summary>
    class UIDamageManager : SingletonMonoBehaviour<UIDamageManager>
    {
        //waiting time before destroy... need to x2-x3 decrease time every damage show
        private float _timeDelay = 0f;

        /// <summary>
        /// Force is to visualise 'DAMAGE' or points(general positive) and where can be 'pos' of that damage object
        /// </summary>
        /// <param name="damage">Damage or Positive point</param>
        /// <param name="pos">Where to show</param>
        public void ShowDamage(float damage, Vector3 pos, bool critical = false, bool positive = false)
        {
            //Initialise 'shake' force modifier 
            float st_force = _timeDelay * 1.75f;

            //Error correction
            if (_timeDelay < 1f)
                st_force = 0f;

            //inst
            GameObject damageobj = SingletonObject<ObjectsFactory>.Instance.GetGameObjectFromResources("UI/Damage");
            // Assumes the loaded prefab carries a UIDamageObject.
            UIDamageObject damageScript = damageobj.GetComponent<UIDamageObject>();

            //init component
            damageScript.Init(damage, critical, positive);

            // Parented to this manager so all popups live under one transform.
            damageobj.transform.SetParent(transform);

            //Show, with 'shake' force
            damageobj.transform.position = pos + new Vector3(UnityEngine.Random.Range(-1f * st_force, 1f * st_force), UnityEngine.Random.Range(-1f * st_force, 1f * st_force));

            //Reset destroy-delay
            _timeDelay = 2f; //s
        }

        /// <summary>
        /// Decays the delay toward 1s, where it stops; at or below 1 ShowDamage applies no shake.
        /// Right after a popup the delay is 2, giving a shake of up to 3.5 units; about a second
        /// later it drops to 1 and the next popup appears unshaken.
        /// </summary>
        void Update()
        {
            if (_timeDelay <= 1f)
                return;

            _timeDelay -= Time.deltaTime;
        }
    }

    ///Custom script for damage object
    class UIDamageObject : MonoBehaviour
    {
        [SerializeField]
        private UnityEngine.UI.Text _tField;

        Color _defColor = Color.yellow;

        /// <summary>
        /// Overrides the non-critical colour before the normal setup runs.
        /// </summary>
        public void Init(float damageValue, bool critical, bool positive, Color defColor)
        {
            _defColor = defColor;
            Init(damageValue, critical, positive);
        }

        public void Init(float damageValue, bool critical, bool positive = false)
        {
            // Example: 12 with positive false shows "-12".
            _tField.text = (positive ? "+" : "-") + damageValue;

            Color dmgColor = critical ? Color.red : _defColor;

            //check
            Vector3 basicScale = transform.localScale;

            // Non-critical numbers end at 75% of the prefab scale; critical ones keep the full
            // scale.
            if (!critical)
            {
                basicScale *= 0.75f;
            }

            //iTween
            transform.localScale = Vector3.zero;

            // Pops from zero to the target size over 0.35s.
            iTween.ScaleTo(gameObject, iTween.Hash("scale", basicScale, "time", 0.35f, "easetype", iTween.EaseType.easeOutBack));

            // Fades alpha from 1 to 0 over 1s, drifting the text upward faster as it fades, then
            // destroys the object.
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", 1f,
                "to", 0f,
                "time", 1f,
                "easetype", iTween.EaseType.easeInCirc,
                "onupdate", (System.Action<object>)((object val) =>
                {
                    dmgColor.a = (float)val;
                    _tField.color = dmgColor;
                    _tField.transform.position += Vector3.up * (1f - (float)val) * 0.25f;
                }),
                "oncomplete", (System.Action<object>)((object val) =>
                {
                    Destroy(gameObject);
                })
                ));
        }
    }
}
