/*
 * Drives a player's overhead panel: nickname, level, armor and health bars, and a trailing white
 * health bar. Init records the full armor and life values that later fills are measured against,
 * and tints the health bar and level background by ally type. UpdateLifeValue then turns current
 * values into fill fractions and starts the white bar's tween toward the new health fill.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Utils.SomeHeplers
{
    public class DataPlayerViewer : MonoBehaviour
    {
        #region Unity Field
        [SerializeField]
        private Text _nickNameText;
        [SerializeField]
        private Image _armor;
        [SerializeField]
        private Image _healt;
        [SerializeField]
        private Image _healtWhite;
        [SerializeField]
        private Text _healthText;
        [SerializeField]
        private Text _playerLvlText;
        [SerializeField]
        private Image _bgLvl;
        /// <summary>
        /// GetColorStrip looks these up by ally type; the first matching entry wins, and no match
        /// gives white.
        /// </summary>
        [SerializeField]
        private ColorHealth[] _healthColors;

        #endregion

        [Serializable]
        private struct ColorHealth
        {
            public PlayerAllyType AllyType;
            public Color color;
        }

        private float _healthFullValue;
        private float _armorFullValue;

        public int SetLevel { set { _playerLvlText.text = value.ToString(); } }

        public void Init(float armor, float life, string nickName, PlayerAllyType type)
        {
            _nickNameText.text = nickName;
            Init(armor, life, type);
        }
        public void Init(float armor, float life, PlayerAllyType type)
        {
            _healthFullValue = life;
            _armorFullValue = armor;

            _armor.fillAmount = 1;
            _healt.fillAmount = 1;

            _healthText.text = life.ToString();

            var temp = _healt;
            var tempColor = GetColorStrip(type);
            _bgLvl.color = tempColor;
            temp.color = tempColor;
            UpdateLifeValue(armor, life);
        }

        public void UpdateLifeValue(float newArmor, float newLife)
        {
            // Fill is the current value over the full value, so armor 20 of a full 50 gives 0.4. A
            // full value of zero yields an empty bar instead of dividing by zero.
            _armor.fillAmount = _armorFullValue == 0 ? 0 : newArmor / _armorFullValue;
            _healt.fillAmount = _healthFullValue == 0 ? 0 : newLife / _healthFullValue;

            _healthText.text = newLife.ToString();

            UpdateWhiteStrip();
        }

        private void UpdateWhiteStrip()
        {
            float currVal = _healtWhite.fillAmount;
            float needVal = _healt.fillAmount;
            // The white bar eases from its current fill to the health fill over 0.7 seconds, so a
            // hit leaves a white trail that catches up.
            iTween.ValueTo(gameObject, iTween.Hash("from", currVal, "to", needVal, "time", 0.7f, "easetype", iTween.EaseType.easeInQuint, "name", "_whiteStrip", "onupdate", (Action<object>)((val) =>
            {
                _healtWhite.fillAmount = (float)val;
            })));
        }

        private Color GetColorStrip(PlayerAllyType type)
        {
            foreach(var i in _healthColors)
            {
                if(i.AllyType == type)
                {
                    return i.color;
                }
            }

            return Color.white;
        }
    }
}
