/*
 * Plays a staged reveal for a chest reward. Init stores the chest type and exposes it through
 * Chest so the caller can record it. It sets the chest sprite and chains tweens: the background
 * fills, then the chest grows in, then the get button appears.
 */
using static Database.ChestBoxDatabase;
using Database.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace EndScene.Reward.AdditionalReward
{
    public class AddReward_Chest : MonoBehaviour
    {
        [SerializeField] private Image _chestContainerImg;
        [SerializeField] private Image _bgImg;
        [SerializeField] private GameObject _getBtn;

        ChestBoxesType _chest;

        public ChestBoxesType Chest { get { return _chest; } }

        private void Awake()
        {
            // The background starts empty, so it stays hidden until Init's fill tween runs.
            _bgImg.fillAmount = 0;
        }

        public void Init(ChestBoxesType chest)
        {
            _chest = chest;
            ChestBoxSprite data = DataUtils.GetChestBoxSpriteData(chest);
            _chestContainerImg.sprite = data.ChestSprite;

            // The chest starts at zero scale so it is invisible until the completion callback
            // scales it in.
            _chestContainerImg.transform.localScale = Vector3.zero;
            // The fill runs from 1.25 s to 1.5 s. When it completes, the chest grows from 2.0 s to
            // 2.5 s and the button from 2.5 s to 3.0 s.
            iTween.ValueTo(_bgImg.gameObject, iTween.Hash("from", 0f, "to", 1f, "delay", 1.25f, "time", 0.25f, "easetype", iTween.EaseType.easeInSine,
            "onupdate", new System.Action<object>((object val) =>
            {
                // iTween passes the tweened value as an object, so it is unboxed back to float
                // here.
                _bgImg.fillAmount = (float)val;
            }),
            "oncomplete", new System.Action<object>((object val) =>
            {
                iTween.ScaleTo(_chestContainerImg.gameObject, iTween.Hash(
                    "scale", Vector3.one,
                    "delay", 0.5f, "time", 0.5f,
                    "easetype", iTween.EaseType.easeOutBack));

                _getBtn.SetActive(true);
                // The button is shrunk to zero right after activation, so it only appears as its
                // scale tween grows it.
                _getBtn.transform.localScale = Vector3.zero;

                iTween.ScaleTo(_getBtn, iTween.Hash(
                        "scale", Vector3.one,
                        "delay", 1f, "time", 0.5f,
                        "easetype", iTween.EaseType.easeOutBack));
            })));
        }

    }
}
