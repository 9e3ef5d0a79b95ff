/*
 * Hosts one chest in a slot. Init clears both containers and shows the empty-slot marker. AddChest
 * hides that marker, creates a fresh timer from the prefab and hands it to the chest, which its
 * Init needs.
 */
using ChestBox.Components;
using UnityEngine;
using Utils;

namespace ChestBox
{
    public class ChestSlot : MonoBehaviour
    {
        [SerializeField]
        GameObject _emptySlotGo;

        [SerializeField]
        Transform _chestContainer;

        [SerializeField]
        Transform _timerContainer;

        [SerializeField]
        TimingManager _timerPref;


        public void Init()
        {
            _chestContainer.ClearContainer();
            _timerContainer.ClearContainer();
            _emptySlotGo.SetActive(true);
        }
        
        public void AddChest(Chest chest)
        {
            _emptySlotGo.SetActive(false);

            var clone_mannager = Instantiate(_timerPref);
            clone_mannager.transform.parent = _timerContainer;
            clone_mannager.transform.localPosition = Vector3.zero;

            chest.TimeManager = clone_mannager;

            // Setting parent keeps the world position, so localPosition is zeroed afterwards to
            // center the chest in the container.
            chest.transform.parent = _chestContainer;
            chest.transform.localPosition = Vector3.zero;
        }
    }
}
