/*
 * Hides and shows the on-screen joysticks. HideAll first releases both sticks as if the pointer
 * lifted, then deactivates the object from a coroutine.
 */
using eSavca.Staterr;
using eSavca.Utils.Singletons;
using UnityEngine;
using Utils;

namespace GameplayCore.UI
{
	public class UIControls : SingletonMonoBehaviour<UIControls>
	{
		[SerializeField]
		private CnControls.SimpleJoystick _leftJoystick;
		[SerializeField]
		private CnControls.SimpleJoystick _rightJoystick;

		
		public void HideAll()
		{
			// Releasing first lets each stick reset before the object goes inactive.
			_leftJoystick   .OnPointerUp(null);
			_rightJoystick  .OnPointerUp(null);

			StartCoroutine(Utils.Utils.FramedMethod( ()=>
			                       {
				                       gameObject.SetActive(false);
			                       }));
		}


		public void ShowAll()
		{
			gameObject.SetActive(true);
		}
		
	}
}
