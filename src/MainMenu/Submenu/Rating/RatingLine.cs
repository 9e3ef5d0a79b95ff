/*
 * Fills one rating row with its position, nickname and rating text; the position gets a trailing
 * period, so 3 becomes "3.".
 */
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu.Submenu.Rating
{
    public class RatingLine : MonoBehaviour
    {
        [SerializeField] private Text _tfield_count;
        [SerializeField] private Text _tfield_nick;
        [SerializeField] private Text _tfield_rating;

        public void Init(int count, string nick, string ratingValue)
        {
            _tfield_count.text = count + ".";
            _tfield_nick.text = nick;
            _tfield_rating.text = ratingValue;
        }
    }
}
