/*
 * Base for the detailed card's slot selector. It finds its Button lazily and offers two empty Init
 * overloads: CardDetailed calls the action-only one for armor cards and the indexed one for weapon
 * cards.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.Components.SelectorChecker
{
    public abstract class ACheckerObj : MonoBehaviour
    {
        Button _btn;
        protected internal Button BtnObj
        {
            get
            {
                if (_btn == null)
                {
                    _btn = GetComponent<Button>();
                }
                return _btn;
            }

        }

        public virtual void Init(System.Action onSelectAction)
        {

        }
        public virtual void Init(System.Action<int, int> onSelectAction, int currentCardIndex)
        {
        }
    }
}
