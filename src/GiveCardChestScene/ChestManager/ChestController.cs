using System;
using eSavca.Observer.Unity;
using UnityEngine;
using DragonBones;
using eSavca.Utils;
using System.Collections.Generic;

#if UNITY_EDITOR
using Debug = UnityEngine.Debug;
#endif
namespace GiveCardChestScene.ChestManager
{
    internal class ChestController : MonoBehaviour
    {
        [SerializeField]
        private ChestStruct[] _chests;
        private Action _openAnimationAction;
        private Action _endAction;

        private readonly Dictionary<ChestBoxesType, string> _openAnimationDic = new Dictionary<ChestBoxesType, string>
        {
            {ChestBoxesType.TYPE1, "animtion0"},
            {ChestBoxesType.TYPE2, "animtion0_duplication1"},
            {ChestBoxesType.TYPE3, "animtion0"}
        };

        [Serializable]
        private struct ChestStruct
        {
            public ChestBoxesType ChestType;
            public UnityArmatureComponent Armature;

        }

        public void Init(ChestBoxesType type)
        {
            HideAll(type);
            var chestArmature = GetChestArmature(type);
            chestArmature.AddEventListener(EventObject.LOOP_COMPLETE, DragonBone_animationEventHandler);
            _openAnimationAction = () =>
            {
                chestArmature.animation.FadeIn(_openAnimationDic[type], 0.1f,
                    0,
                    0,
                    "normal",
                    AnimationFadeOutMode.SameLayerAndGroup,
                    false,
                    true,
                    true,
                    true
                    );
            };
            _endAction = () =>
            {
                chestArmature.RemoveEventListener(EventObject.LOOP_COMPLETE, DragonBone_animationEventHandler);
            };
        }

        public void PlayOpenAnimation()
        {
            if (_openAnimationAction != null)
                _openAnimationAction();
        }

        private void Start()
        {
        }

        private void OnEnable()
        {

        }

        private void OnDisable()
        {
            if (_endAction != null)
                _endAction();
        }

        private void HideAll(ChestBoxesType except)
        {
            _chests.Each((chest, count) => chest.Armature.gameObject.SetActive(chest.ChestType == except));
        }

        private UnityArmatureComponent GetChestArmature(ChestBoxesType type)
        {
            foreach (var chest in _chests)
            {
                if (chest.ChestType == type)
                    return chest.Armature;
            }
            return null;
        }

        private void DragonBone_animationEventHandler(string type, EventObject eventObject)
        {
            switch (type)
            {
                case EventObject.LOOP_COMPLETE:
                    eventObject.armature.animation.Stop();
                    break;
            }
        }
    }
}
