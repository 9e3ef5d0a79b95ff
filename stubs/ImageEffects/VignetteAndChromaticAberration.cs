// Stand-in for Unity's standard-asset image effects: a camera effect component that draws nothing and only holds its enabled flag.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class VignetteAndChromaticAberration : MonoBehaviour { }
}
