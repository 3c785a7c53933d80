// Stand-in for Particle Designer for Unity (SeventyOneSquared.PDUnity), a particle-effect player. Nothing is
// drawn here; the effect only keeps the time it was (re)started.
using UnityEngine;

namespace SeventyOneSquared
{
    public class PDUnity : MonoBehaviour
    {
        float startTime;

        /// <summary>Restarts the effect from its first particle.</summary>
        public void reset()
        {
            startTime = Time.realtimeSinceStartup;
        }
    }
}
