/*
 * Shows the reward and price of one shop entry and forwards its button clicks. The labels are
 * filled once in Awake, either from the serialized buy and cost structs or, when in-app data is
 * used, from the Purchaser's entry for the chosen type. Click forwarding is subscribed on enable
 * and removed on disable.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using eSavca.Observer;
using eSavca.Observer.Unity;

using Utils.SomeHeplers;

using InApp;

namespace MainMenu.Submenu.Shop.Components
{
    [RequireComponent(typeof(SimpleButton))]
    public class ShopItem : EMonoBehaviour
    {
        /// <summary>
        /// One side of a trade: a currency, an amount and a chest type. A chest type other than
        /// None leaves the buy amount off the label.
        /// </summary>
        [Serializable]
        public struct ShopPurchStruct
        {
            public CurrencyType Currency;

            public float Value;

            public ChestBoxesType ChestType;
        }


        [Tooltip("TRUE this will ignore BuyProps and CostProps")]
        [SerializeField]
        private bool _useInAppData;

        [SerializeField]
        private Purchaser.InAppEnum _typeInApp;


        [Separator("---------------------")]

        [SerializeField]
        private ShopPurchStruct _buy;

        [SerializeField]
        private ShopPurchStruct _cost;


        [Separator("---------------------")]

        [SerializeField]
        private Text _buyValueTxt;

        [SerializeField]
        private Text _costValueTxt;



        private SimpleButton _sBtn;


        public bool IsInAppItem { get { return _useInAppData; } }

        public Purchaser.InAppEnum InAppType { get { return _typeInApp; } }

        public ShopPurchStruct BuyProps { get { return _buy; } }

        public ShopPurchStruct CostProps { get { return _cost; } }


        #region #### INITS ####

        private void Awake()
        {
            if (_buyValueTxt != null)
            {
                _buyValueTxt.text = string.Empty;
            }

            // The buy label shows a number only when ChestType is None; for example, a Value of
            // 500 with None shows "500".
            if(_buyValueTxt != null && _buy.ChestType == ChestBoxesType.None)
            {
                _buyValueTxt.text = _buy.Value.ToString();
            }

            _costValueTxt.text = _cost.Value.ToString();
            // In-app data replaces both labels with the crystals and cost that the Purchaser
            // stores for _typeInApp.
            if (_useInAppData)
            {
                _buyValueTxt.text = Purchaser.Instance.InAppDic[_typeInApp].YouGetCrystals.ToString();
                _costValueTxt.text = Purchaser.Instance.InAppDic[_typeInApp].Cost.ToString();
            }

            // Dollar prices and all in-app prices get a trailing dollar sign, so a cost of 0.99
            // shows as "0.99$".
            if ((_cost.Currency == CurrencyType.Dollars) || _useInAppData)
            {
                _costValueTxt.text += "$";
            }
        }
        #endregion


        #region #### UNITY METHODS ####

        private void OnEnable()
        {
            // The button is looked up once and cached. RequireComponent ensures it exists on this
            // object.
            if (_sBtn == null)
            {
                _sBtn = this.GetComponent<SimpleButton>();
            }

            _sBtn.AddEventListener(OnEventHandler);
        }

        private void OnDisable()
        {
            _sBtn.RemoveEventListener(OnEventHandler);
        }
        #endregion

        /// <summary>
        /// Only click events are re-dispatched, and the same respond object is passed on to this
        /// item's listeners.
        /// </summary>
        private void OnEventHandler(object sender, ERespond e)
        {
            switch ((DispatchedType)e.EnumType)
            {
                case DispatchedType.UI_Btn_Click:
                    DispatchEvent(e);
                    break;
            }
        }
    }
}
