/*
 * Tints a fixed set of sprite renderers. SetColorToSprites sets a lasting base color, while
 * SetTempColor shows a flash color that Update fades back to that base over the given seconds.
 */
using UnityEngine;
using eSavca.Utils;

namespace GameplayCore.Helpers {
	public class SpriteColoring : MonoBehaviour {
		[SerializeField]
		private SpriteRenderer[] _sprites;
		//--------------------------------
		private Color _currentColor = Color.white;
		public Color CurrentColor {
			get { return _currentColor;}
		}
		//--------------------------------
		private Color _tempColor;
		private float _timeTemp;
		private float _timeCounter;
		//--------------------------------
		public void SetColorToSprites(Color color) {
			_currentColor = color;
			_sprites.Each((item, count) => {
				item.color = color;
			});
		}

		public void SetTempColor(Color color, float time) {
			_tempColor = color;
			_timeTemp = time;
			_timeCounter = 0f;
			_sprites.Each((item, count) => {
				item.color = color;
			});
		}

		private void Update() {
			// With time 0.5, after 0.25 s the lerp factor is 0.5, halfway back to the base, and
			// the last step snaps to the base. A time of zero or less never fades, so the flash
			// stays.
			if( _timeCounter >= _timeTemp ) {
				return;
			}
			_timeCounter += Time.deltaTime;
			Color transitionColor = Color.Lerp(_tempColor, _currentColor, _timeCounter / _timeTemp);
			_sprites.Each((item, count) => {
				item.color = transitionColor;
			});
			if( _timeCounter >= _timeTemp ) {
				SetColorToSprites(_currentColor);
			}
		}
	}
}
