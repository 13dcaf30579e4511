// Stand-in for the engine's standard image effects (UnityStandardAssets.ImageEffects), not the
// effects: camera components that the game turns on and off; nothing is rendered here.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
    }

    public class MotionBlur : MonoBehaviour
    {
    }
}
