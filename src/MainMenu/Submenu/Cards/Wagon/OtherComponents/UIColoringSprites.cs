/*
 * Applies one color to every image in a list set up in the editor.
 */
using eSavca.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu.Submenu.Cards.Wagon.OtherComponents
{
    public class UIColoringSprites : MonoBehaviour
    {
        [SerializeField]
        private Image[] _sprites; 

        public void SetColor(Color color)
        {
            _sprites.Each((sprite, count) => {
                sprite.color = color;
            });
        }
    }
}
