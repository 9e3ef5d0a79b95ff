/*
 * Unity property attribute that holds a fixed list of names given where it is applied.
 */
using UnityEngine;

namespace Utils
{
    public class NamedArrayAttribute : PropertyAttribute
    {
        public readonly string[] Names;
        public NamedArrayAttribute(string[] names) { Names = names; }
    }
}
