/*
 * Test singleton that, when Space is pressed, asks PathManager for a path between two marker
 * objects and moves point1 along it with iTween at a constant linear speed. ShowPoint lets other
 * code place point1.
 */
using UnityEngine;
using GameplayCore.Managers.PathController;
using eSavca.Utils.Singletons;

public class TestDijkstra : SingletonMonoBehaviour<TestDijkstra> {
    public GameObject point1;
    public GameObject point2;
    
    public void ShowPoint(Vector2 pos)
    {
        point1.transform.position = pos;
    }

    // Update is called once per frame
    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            var path = PathManager.Instance.GetPath(point1.transform.position, point2.transform.position);

            // The iTween path option takes a Vector3 array, so the returned points are copied into
            // one.
            var p = new Vector3[path.Count];

            for (int i = 0; i < path.Count; i++)
            {
                p[i] = path[i];
            }
            
            iTween.MoveTo(point1, iTween.Hash("path", p, "speed", 15f, "easetype", iTween.EaseType.linear));
        }
    }
}
