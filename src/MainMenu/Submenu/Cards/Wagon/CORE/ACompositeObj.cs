/*
 * Composite node of the wagon tree: it keeps a list of child elements, listens to each one's
 * events, and passes focus changes and info messages down to them. A child asks to be removed by
 * dispatching a CompositeCall_OnChildAction event whose first parameter is RemoveMe, which routes
 * into Remove.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using eSavca.Observer;
using Factory;
using eSavca.Utils;
using MainMenu.Submenu.Cards.Wagon.ItemCardDetailed;

namespace MainMenu.Submenu.Cards.Wagon.CORE
{
    public abstract class ACompositeObj : AElementalObj
    {
        /// <summary>
        /// Every item in this list has OnEventHandler attached; Add and the remove methods keep the
        /// two in step.
        /// </summary>
        List<AElementalObj> _items = new List<AElementalObj>();

        protected ACompositeObj() { }

        public override void Add(AElementalObj item, Pack data)
        {
            _items.Add(item);
            item.AddEventListener(OnEventHandler);
        }

        public override void Remove(AElementalObj item)
        {
            // Items not in the list are ignored, so a second Remove of the same item has no
            // effect.
            if (_items.Contains(item))
            {
                item.RemoveEventListener(OnEventHandler);
                _items.Remove(item);
                // Unlike RemoveAll, this destroys the child's GameObject.
                Destroy(item.gameObject);
            }
        }

        public override void RemoveAll()
        {
            // Detaches and forgets every child without destroying it, but keeps a CardDetailed
            // child: it is re-added through the virtual Add, so a subclass override of Add runs
            // for it too. With several CardDetailed children only the last one seen is kept.
            AElementalObj cardDetailed = null;

            _items.Each((item, count) =>
            {
                item.RemoveEventListener(OnEventHandler);

                if (item is CardDetailed)
                {
                    cardDetailed = item;
                }
            });
            _items.Clear();

            if (cardDetailed != null) Add(cardDetailed, new Pack());
        }

        public override void RemoveAll(Func<AElementalObj, bool> fAct)
        {
            _items.Each((item, count) =>
            {
                // Only calls fAct for each child; the list itself is not changed here.
                fAct(item);
            });
        }

        public override void TellInfo(WagonItemEventTypes infoType, Pack pack, AElementalObj ignoreItem)
        {
            _items.Each((item, count) =>
            {
                // Every child except ignoreItem gets the message, and ignoreItem is passed on so
                // nested composites skip it too.
                if (ignoreItem == null || ignoreItem != item)
                {
                    item.TellInfo(infoType, pack, ignoreItem);
                }
            });
        }

        public override void FocusOn()
        {
            _items.Each((item, count) =>
            {
                item.FocusOn();
            });
        }

        public override void FocusOff()
        {
            _items.Each((item, count) =>
            {
                item.FocusOff();
            });
        }

        public int GetItemsCount()
        {
            return _items.Count;
        }

        public AElementalObj GetItemOnPos(int index)
        {
            // Throws ArgumentOutOfRangeException for an index outside 0 to GetItemsCount() - 1.
            return _items[index];
        }

        #region Patterns

        public virtual void OnEventHandler(object sender, ERespond e)
        {
            DispatchedType type = (DispatchedType)e.EnumType; 
            switch (type)
            {
                case DispatchedType.CompositeCall_OnChildAction:
                    {
                        Pack pack = (Pack)e.Data;
                        // The event Pack holds an object[] whose first entry is the
                        // WagonItemEventTypes value; sender is the child that dispatched it.
                        WagonItemEventTypes itemType = (WagonItemEventTypes)((object[])pack.Parameters)[0];
                        switch (itemType)
                        {
                            case WagonItemEventTypes.RemoveMe: Remove((AElementalObj)sender); break;
                        }
                    }
                    break;
            }
        }

        #endregion
    }
}
