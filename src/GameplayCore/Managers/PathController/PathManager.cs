/*
 * Finds routes over a hand-placed node graph. Awake turns the Nodes array into undirected edges
 * weighted by whole-unit distance and loads them into a Dijkstras.Graph keyed by node ID. GetPath
 * snaps both ends to their nearest nodes, asks the graph for the shortest route between them, and
 * maps the returned IDs back to positions, ending with the node nearest the target.
 */
using System.Collections.Generic;
using UnityEngine;
using eSavca.Utils;
using eSavca.Utils.Singletons;

namespace GameplayCore.Managers.PathController {
    // ===========================================================================
    public class PathManager : SingletonMonoBehaviour<PathManager> {
	    public NodeStruct[] Nodes;
		private Dijkstras.Graph _g = new Dijkstras.Graph();
		private Dictionary<PathNode, List<NodeConnStruct>> _nodesDetailedDic = new Dictionary<PathNode, List<NodeConnStruct>>();
		//--------------------------------
		[System.Serializable]
		public struct NodeStruct {
			public PathNode Node;
			public PathNode[] ConnectedNodes;
		}
		//--------------------------------
		struct NodeConnStruct {
			public PathNode ConnectedNode;
			public int Distance;
		}
		//-------------------------------
		public List<Vector2> GetPath(Vector2 fromPoint, Vector2 toPoint) {
			List<Vector2> resultPath = new List<Vector2>();
			//-- first point
			List<PathNode> nodes = new List<PathNode>();
			// Nodes must have at least one entry, since nodes[0] is read below.
			Nodes.Each((node, count) => {
				nodes.Add(node.Node);
			});
			nodes.Sort((t1, t2) => 
				Vector3.Distance( t1.transform.position, fromPoint ).CompareTo( Vector3.Distance(t2.transform.position, fromPoint) )
			);
			var firstPointID = nodes[0].ID;
			//-- last point
			nodes.Sort((t1, t2) => 
				Vector3.Distance( t1.transform.position, toPoint ).CompareTo( Vector3.Distance(t2.transform.position, toPoint) )
			);
			// After this second sort nodes[0] is the node nearest toPoint, which is also the point
			// appended at the end.
			var lastPointID = nodes[0].ID;
			//-- Shortest path (none when the target's node is not reachable)
			(_g.ShortestPath(lastPointID, firstPointID) ?? new List<string>()).ForEach(id => {
				// IDs become positions only for nodes listed in Nodes; an ID found nowhere there
				// adds nothing.
				for( int a = 0; a < Nodes.Length; a++) {
					if( Nodes[a].Node.ID == id ) {
						resultPath.Add( Nodes[a].Node.transform.position );
						break;
					}
				}
			});
			resultPath.Add(nodes[0].transform.position);

			return resultPath;
		}
		//----------------------------
		private void Awake() {
			Nodes.Each((node, count) => {
				if( !_nodesDetailedDic.ContainsKey(node.Node) ) {
					_nodesDetailedDic.Add(node.Node, new List<NodeConnStruct>());
				}
				foreach(var cNode in node.ConnectedNodes) {
					// Distances are floored, e.g. 3.7 units becomes weight 3.
					int dist = Mathf.FloorToInt(Vector2.Distance(node.Node.transform.position, cNode.transform.position));
					// Each link is stored once per direction, so a pair listed on both sides or
					// only on one gives the same two edges.
					if( !CheckNodeExist(_nodesDetailedDic[node.Node], cNode) ) {
						_nodesDetailedDic[node.Node].Add(new NodeConnStruct() {
							ConnectedNode = cNode,
							Distance = dist
						});
						if( !_nodesDetailedDic.ContainsKey(cNode) ) {
							_nodesDetailedDic.Add(cNode, new List<NodeConnStruct>());
						}
						if( !CheckNodeExist(_nodesDetailedDic[cNode], node.Node) ) {
							_nodesDetailedDic[cNode].Add(new NodeConnStruct() {
								ConnectedNode = node.Node,
								Distance = dist
							});
						}
					}
				}				
			});

            foreach (var nodeSetup in _nodesDetailedDic) {
				Dictionary<string, int> path = new Dictionary<string, int>();
                for (int a = 0; a < nodeSetup.Value.Count; a++) {
					// Neighbour IDs must differ within one node, as Dictionary.Add throws on a
					// repeated key.
					path.Add( nodeSetup.Value[a].ConnectedNode.ID, nodeSetup.Value[a].Distance );
				}
				_g.AddVertex(nodeSetup.Key.ID, path);
			}
		}

		private bool CheckNodeExist( List<NodeConnStruct> listNodes, PathNode nodeToCheck ) {
            for( int a = 0; a < listNodes.Count; a++) {
				if( listNodes[a].ConnectedNode == nodeToCheck ) {
					return true;
				}
			}
			return false;
		}
	}
}
