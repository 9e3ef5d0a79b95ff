/*
 * One row of the DM scoreboard. Init sets the avatar picture, score and nickname, and uses alpha
 * to show either the avatar or the death skull.
 */
using Factory;
using eSavca.Utils.Singletons;
using GameplayCore.UI.GameModePanels;

using UnityEngine.UI;
using UnityEngine;
using eSavca.Utils;
using Bots;

namespace GameplayCore.UI.GameModePanels.DM
{
    public class UIDmPlayerAvatarItem : MonoBehaviour
    {
        [SerializeField]
        private Image _picImage;

        [SerializeField]
        private Text _scoreField;

        [SerializeField]
        private Image _deathSkull;

        [SerializeField]
        private Text _nickNameField;

        public void Init(Sprite sprite, int score, string nickName, bool alive)
        {
            _picImage.sprite = sprite;
            _scoreField.text = score.ToString();
            _nickNameField.text = nickName;

            // Alive makes the skull transparent and the picture opaque; dead does the reverse, so
            // exactly one of the two is visible.
            _deathSkull.color = new Color(1f, 1f, 1f, alive ? 0f : 1f);
            _picImage.color = new Color(1f, 1f, 1f, alive ? 1f : 0f);
        }
    }
}
