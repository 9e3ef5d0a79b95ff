/*
 * Settings panel view: RefreshView loads the language list and aiming toggle from Settings, OnOpen
 * and OnClose animate the panel in and out, and OnOK and OnCancel dispatch button events for the
 * owning state to handle.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using eSavca.Observer;
using eSavca.Observer.Unity;

namespace MainMenu.Submenu.SettingMenu.UI
{
	public class UISettPanel : EMonoBehaviour
	{
		[SerializeField]
		private Image _bgTrans; //Фоновая картинка с определенной прозрачностью
		[SerializeField]
		private Dropdown _dropDownLang;
		[SerializeField]
		private Toggle _scraim;

		public void RefreshView()
		{
			_dropDownLang.ClearOptions();
			// Enum.GetNames lists names in order of value, so the int cast below picks the
			// matching entry only while the values run 0, 1, 2 and so on.
			List<string> list = System.Enum.GetNames(typeof(Localizator.LanguageType)).ToList();
			_dropDownLang.AddOptions(list);
			_dropDownLang.value = (int)Settings.CurrentLanguage;

			_scraim.isOn = Settings.UseScreenAiming;
		}

		public void OnClose()
		{
			_bgTrans.gameObject.SetActive(false);
			transform.localScale = Vector3.zero;
		}

		public void OnOpen()
		{
			_bgTrans.gameObject.SetActive(true);

			Color newColor = Color.black;
			iTween.ValueTo(_bgTrans.gameObject, 
			               iTween.Hash(
				"from", 0.0f, 
				"to", 0.75f,
				"time", 0.5f, 
				"easetype", iTween.EaseType.linear,
				"onupdate", (System.Action<object>)((val)=>{
					// newColor stays black, so only the alpha changes, from 0 to 0.75 over half a
					// second.
					newColor.a = (float)val;
					_bgTrans.color = newColor;
				})));

			iTween.ScaleTo(	gameObject, iTween.Hash(
				"scale", Vector3.one,
				"time", 0.5f, 
				"easetype", iTween.EaseType.easeOutBack));
		}

		public void OnCancel()
		{
			DispatchEvent(new ERespond(DispatchedType.UI_Btn_Cancel, null));
		}

		public void OnOK()
		{
			DispatchEvent(new ERespond(DispatchedType.UI_Btn_OK, new Pack(){ Parameters = new object[]{_dropDownLang.value, _scraim.isOn?1:0}}));
		}
	}
}
