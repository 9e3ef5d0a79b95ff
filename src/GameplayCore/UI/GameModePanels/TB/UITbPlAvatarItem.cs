/*
 * One row of the team-battle scoreboard. Init sets the avatar picture and score, and uses alpha to
 * show either the avatar or the death skull.
 */
using Factory;
using eSavca.Utils.Singletons;
using GameplayCore.UI.GameModePanels;

using UnityEngine.UI;
using UnityEngine;

namespace GameplayCore.UI.GameModePanels.TB
{
    public class UITbPlAvatarItem : MonoBehaviour
    {
        [SerializeField]
        private Image _picImage;

        [SerializeField]
        private Image _deathSkull;

        [SerializeField]
        private Text _scoreField;

        public void Init(Sprite sprite, int score, bool alive)
        {
            _picImage.sprite = sprite;
            _scoreField.text = score.ToString();

            // Alive makes the skull transparent and the picture opaque; dead does the reverse, so
            // exactly one of the two is visible.
            _deathSkull.color = new Color(1f, 1f, 1f, alive ? 0f : 1f);
            _picImage.color = new Color(1f, 1f, 1f, alive ? 1f : 0f);
        }
    }
}
