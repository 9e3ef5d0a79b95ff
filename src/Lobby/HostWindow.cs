using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Database;
using Database.Utils;

#if UNITY_EDITOR
using Application = UnityEngine.Debug;
#endif
namespace Lobby
{
    public class HostWindow : MonoBehaviour
    {
        [SerializeField]
        private Image _mapSprite;
        [SerializeField]
        private Text _mapDescTField;

        private int _currMapIndex;
        private List<MapGame> _mapList = new List<MapGame>();

        private void Awake()
        {
            _mapList = Enum.GetValues(typeof(MapGame)).Cast<MapGame>().ToList();
            _mapList.Remove(MapGame.RocketJumpMap);
            Settings.CurrentMap = _mapList[_currMapIndex];
            SetMapData();
        }

        public void ChangeMap(bool inc)
        {
            _currMapIndex += inc ? 1 : -1;
            if (_currMapIndex < 0)
                _currMapIndex = _mapList.Count - 1;
            if (_currMapIndex >= _mapList.Count)
                _currMapIndex = 0;
            Settings.CurrentMap = _mapList[_currMapIndex];
            SetMapData();
        }

        private void SetMapData()
        {
            var currMap = Settings.CurrentMap;
            var data = DataUtils.GetMapData(currMap);
            _mapSprite.sprite = data.Pick;
            _mapDescTField.text = Localizator.LocalizationDictionary[Settings.CurrentLanguage][data.NameID];
        }


    }
}
