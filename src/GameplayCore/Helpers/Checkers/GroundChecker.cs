/*
 * Detects ground for its object in two ways: CheckIfGrounded polls colliders within a 0.1 radius
 * of the transform position on demand, while the 2D trigger callbacks push enter and exit events
 * to listeners. Ground means a collider whose object carries an ATypedObject with the ground
 * family ID.
 */
using UnityEngine;
using eSavca.Observer;
using eSavca.Observer.Unity;
using GameplayCore.BaseModels.GameObj;
using GameplayCore.SpecificModels.Other;

namespace GameplayCore.Helpers.Checkers {
	public class GroundChecker : EMonoBehaviour {
		private Collision _collInfo;
		public bool CheckIfGrounded() {
			// Returns on the first ground hit; colliders without ATypedObject or of another family
			// are skipped, and finding none gives false.
			Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, 0.1f);
			foreach(var col in cols) {
				var objTyped = col.gameObject.GetComponent<ATypedObject>();
				if( objTyped != null && objTyped.FamilyID == Settings.FamilyID_Ground ) {
					return true;
				}
			}
			return false;
		}

		private void OnTriggerEnter2D( Collider2D coll ) {
			var objTyped = coll.gameObject.GetComponent<ATypedObject>();
			if( objTyped != null && objTyped.FamilyID == Settings.FamilyID_Ground ) {
				bool isMoving = false;
				var groundObj = objTyped as GroundObject;
				if( groundObj != null ) {
					isMoving = groundObj.IsMoving;
				}
				// Listeners receive the ground object itself as the event payload.
				DispatchEvent(
						new ERespond((System.Enum)DispatchedType.Checkers_OnGroundTriggerEnter, objTyped)
					);
			}
		}

		private void OnTriggerExit2D( Collider2D coll ) {
			var objTyped = coll.gameObject.GetComponent<ATypedObject>();
			if( objTyped != null && objTyped.FamilyID == Settings.FamilyID_Ground ) {
				bool isMoving = false;
				var groundObj = objTyped as GroundObject;
				if( groundObj != null ) {
					isMoving = groundObj.IsMoving;
				}
				DispatchEvent(
						new ERespond((System.Enum)DispatchedType.Checkers_OnGroundTriggerExit, objTyped)
					);
			}
		}

		private void OnCollisionStay( Collision collisionInfo ) {
			_collInfo = collisionInfo;
		}
	}
}
