/*
 * Shows the current magazine ammo count by listening to ProfManager events while the object is
 * enabled. Awake shows "--" until the first magazine event arrives. Only UserData_CurrentMagazAmmu
 * changes the display; the total-ammo event is matched but does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using eSavca.Observer;
using eSavca.Utils.Singletons;
using Database.PlayerData;

namespace GameplayCore.UI.AttackController
{
    class UIBulletsCountView : MonoBehaviour
    {
        [SerializeField]
        private Text _magazineAmmu;

        [SerializeField]
        private Text _totalAmmu;

        private void Awake()
        {
            _magazineAmmu.text = "--";
        }

        private void OnEnable()
        {
            // Subscribing in OnEnable and unsubscribing in OnDisable keeps a hidden panel from
            // receiving updates.
            ProfManager.Instance.AddEventListener(OnEventHandler);
        }

        private void OnDisable()
        {
            ProfManager.Instance.RemoveEventListener(OnEventHandler);
        }

        private void OnEventHandler(object sender, ERespond e)
        {
            // Each case casts EnumType to DispatchedType; other event types fall through the
            // switch untouched.
            switch ((DispatchedType)e.EnumType)
            {
                case DispatchedType.UserData_CurrentMagazAmmu:
                    {
                        //GC WARNING
                        _magazineAmmu.text = e.Data.ToString();
                        break;
                    }
                case DispatchedType.UserData_TotalAmmu:
                    {
                    }
                    break;
            }
        }
    }
}
