/*
 * Shows the image entries that match a chest type. All configured images are hidden first, then
 * every entry whose ChestType equals the requested type is shown. A type with no entry leaves
 * nothing visible.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using eSavca.Utils;

namespace ChestBox.UI.Components
{
    public class ChestTypeImageManager : MonoBehaviour
    {
		[Serializable]
		private struct ChestImageStruct
		{
			public ChestBoxesType ChestType;
			public Image ChestImage;
		}
		[SerializeField]
		private ChestImageStruct[] _chests;

		private void HideAll()
		{
			_chests.Each((item, count) => {
				item.ChestImage.gameObject.SetActive(false);
			});
		}

		public void ShowChest(ChestBoxesType type)
		{
			HideAll();
			_chests.Each((item, count) => {
				if (item.ChestType == type)
				{
					item.ChestImage.gameObject.SetActive(true);
				}
			});
		}
    }
}
