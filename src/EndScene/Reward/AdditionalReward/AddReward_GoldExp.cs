/*
 * Presents a bonus of gold and experience. Init records both amounts for the caller through Gold
 * and Xp and writes them as "+N" labels. It then chains tweens: the background box fills, the gold
 * and experience items pop in one after the other, and finally the get button grows in.
 */
using Database.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace EndScene.Reward.AdditionalReward
{
    public class AddReward_GoldExp : MonoBehaviour
    {
        [SerializeField] private Text _goldTField;
        [SerializeField] private Text _expTField;
        [SerializeField] private GameObject _goldRewardObj;
        [SerializeField] private GameObject _expRewardObj;
        [SerializeField] private Image _bgBox;
        [SerializeField] private GameObject _getBtn;

        private int _gold;
        private int _xp;

        public int Gold { get { return _gold; } }
        public int Xp { get { return _xp; } }

        private void Awake()
        {
            // Awake empties the box and hides both reward items, so nothing shows before Init's
            // timeline starts.
            _bgBox.fillAmount = 0;
            _goldRewardObj.transform.localScale = Vector3.zero;
            _expRewardObj.transform.localScale = Vector3.zero;
        }

        public void Init(int addGold, int addXp)
        {
            _gold = addGold;
            _xp = addXp;
            // The label text is a plus sign joined to the integer, so 25 shows as "+25".
            _goldTField.text = "+" + addGold;
            _expTField.text = "+" + addXp;

            // The box fills from 1.5 s to 1.75 s. Its completion starts the staggered pops: gold
            // grows over the next 0.5 s, and experience and the button follow after further
            // delays.
            iTween.ValueTo(_bgBox.gameObject, iTween.Hash("from", 0f, "to", 1f, "delay", 1.5f, "time", 0.25f, "easetype", iTween.EaseType.easeInSine,
            "onupdate", new System.Action<object>((object val) => { 

                // The tweened value arrives boxed as an object and is cast back to float for the
                // fill amount.
                _bgBox.fillAmount = (float)val;
            }),
            "oncomplete", new System.Action<object>((object val) =>
            {
                iTween.ScaleTo(_goldRewardObj, iTween.Hash(
                    "scale", Vector3.one, "time", 0.5f,
                    "easetype", iTween.EaseType.easeOutBack));
                // The 0.5 s delay makes experience start growing as the gold pop ends.
                iTween.ScaleTo(_expRewardObj, iTween.Hash(
                    "scale", Vector3.one,
                    "delay", 0.5f, "time", 0.5f,
                    "easetype", iTween.EaseType.easeOutBack));

                _getBtn.SetActive(true);
                // The button is reset to zero scale after being enabled, so it appears only
                // through the following tween.
                _getBtn.transform.localScale = Vector3.zero;

                iTween.ScaleTo(_getBtn, iTween.Hash(
                        "scale", Vector3.one,
                        "delay", 1f, "time", 0.5f,
                        "easetype", iTween.EaseType.easeOutBack));
            })));
        }
    }
}
