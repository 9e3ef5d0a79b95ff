/*
 * Stores a weighted directed graph as nested dictionaries and finds the cheapest route between two
 * named vertices with Dijkstra's algorithm. Each round it re-sorts the unvisited list by tentative
 * distance and takes the smallest. The path it returns runs from the finish back toward the start
 * and does not include the start. It is null when the loop stops without reaching the finish.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dijkstras
{
    class Graph
    {
        private readonly Dictionary<string, Dictionary<string, int>> vertices =
            new Dictionary<string, Dictionary<string, int>>();

        /// <summary>
        /// Replaces any edge set already stored under this name. Every edge target must also be
        /// added as a vertex, or the distance lookup during the search throws.
        /// </summary>
        public void AddVertex(string name, Dictionary<string, int> edges)
        {
            vertices[name] = edges;
        }

        public List<string> ShortestPath(string start, string finish)
        {
            var previous = new Dictionary<string, string>();
            var distances = new Dictionary<string, int>();
            var nodes = new List<string>();
            List<string> path = null;

            foreach (var vertex in vertices)
            {
                if (vertex.Key == start) distances[vertex.Key] = 0;
                else distances[vertex.Key] = int.MaxValue;
                nodes.Add(vertex.Key);
            }

            while (nodes.Count != 0)
            {
                nodes.Sort((x, y) => distances[x] - distances[y]);

                var smallest = nodes[0];
                nodes.Remove(smallest);

                // Follows the previous links back from the finish. For example, edges A→B (1) and
                // B→C (2) give [C, B] for a route from A to C, and start equal to finish gives an
                // empty list.
                if (smallest == finish)
                {
                    path = new List<string>();
                    while (previous.ContainsKey(smallest))
                    {
                        path.Add(smallest);
                        smallest = previous[smallest];
                    }
                    break;
                }

                // Every node still in the list is unreachable, so the search stops. Stopping here
                // also keeps the sum below from adding to int.MaxValue.
                if (distances[smallest] == int.MaxValue)
                {
                    break;
                }

                foreach (var neighbor in vertices[smallest])
                {
                    var alt = distances[smallest] + neighbor.Value;
                    if (alt < distances[neighbor.Key])
                    {
                        distances[neighbor.Key] = alt;
                        previous[neighbor.Key] = smallest;
                    }
                }
            }
            return path;
        }
    }
}
