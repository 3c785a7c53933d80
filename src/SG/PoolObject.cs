using UnityEngine;

namespace SG
{
    /// <summary>
    /// MonoBehavior that should be on every instance in a pool.
    /// </summary>
    [DisallowMultipleComponent]
	[AddComponentMenu ("")]
    public class PoolObject : MonoBehaviour 
    {
        /// <summary>
        /// At most one PoolObject per GameObject, and it is hidden from the Add Component menu.
        /// </summary>
        public string poolName;
        public bool isPooled;
    } // class PoolObject
} // namespace SG
