/*
 * Fills a chest window button with a title and a value text and sets whether it can be clicked.
 * Passing blockBtn as true makes the button non-interactable. A Button component is expected on
 * the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using eSavca.StateMachine;
using eSavca.Observer;
using eSavca.Observer.Unity;
using eSavca.Utils;

namespace ChestBox.UI.Components
{
    public class UIBtnChestComponent : MonoBehaviour
    {
		[SerializeField]
		private Text _title;
		[SerializeField]
		private Text _value;

		public void Init(string title, string value, bool blockBtn = false)
		{
			_title.text = title;
			_value.text = value;
			GetComponent<Button>().interactable = !blockBtn;
		}
    }
}
