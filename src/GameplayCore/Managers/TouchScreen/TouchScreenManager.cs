/*
 * Singleton holding a FirstTouchPos field; its Update does nothing.
 */
using UnityEngine;
using eSavca.Utils.Singletons;

namespace GameplayCore.Managers.TouchScreen {
	public class TouchScreenManager : SingletonMonoBehaviour<TouchScreenManager> {
		public Vector2 FirstTouchPos = Vector2.zero;

		void Update () {

		}
	}
}
