/*
 * Disables the referenced 2D collider in Awake, and Deactivate turns it back on and destroys this
 * blocker's own GameObject.
 */
using UnityEngine;

namespace MainMenu.Submenu.Shop.Components
{
    public class Blocker : MonoBehaviour
    {
        [SerializeField]
        private BoxCollider2D _boxCollToDeactivate;

        private void Awake()
        {
            _boxCollToDeactivate.enabled = false;
        }

        public void Deactivate()
        {
            _boxCollToDeactivate.enabled = true;
            Destroy(this.gameObject);
        }
    }
}
