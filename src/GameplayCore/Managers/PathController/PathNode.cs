/*
 * Marks a scene object as a path graph node identified by ID.
 */
using UnityEngine;

namespace GameplayCore.Managers.PathController {
    // ===========================================================================
    public class PathNode : MonoBehaviour {
		public string ID;
	}
}
