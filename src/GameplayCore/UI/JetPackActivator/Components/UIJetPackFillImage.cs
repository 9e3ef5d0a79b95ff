/*
 * Drives a jetpack fuel gauge: UpdateData sets the capacity, and UpdateFillValue sets the Image
 * fill to current over capacity, skipping a value equal to the last one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameplayCore.UI.JetPackActivator.Components
{
	public class UIJetPackFillImage:MonoBehaviour
	{
		private Image _fillImage;
		private float _fuelMaxVolume;
		/// <summary>
		/// Sentinel so that a first call with any normal fuel value is not skipped.
		/// </summary>
		private float _remLastValue=-9999;
		
		private void Awake()
		{
			_fillImage = GetComponent< Image>();
		}

		public void UpdateData( float fuelMaxVolume)
		{
			_fuelMaxVolume = fuelMaxVolume;
		}

		/// <summary>
		/// UpdateData should run first, since the capacity starts at 0.
		/// </summary>
		public void UpdateFillValue( float currentValue)
		{
			if(_remLastValue==currentValue) return;
			_remLastValue = currentValue;
			_fillImage.fillAmount = currentValue / _fuelMaxVolume;
		}
		
		
	}
}
