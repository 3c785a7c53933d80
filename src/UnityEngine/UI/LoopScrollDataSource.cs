/*
 * Supplies content to scroll cells. Each data source hands a cell's transform either its index or
 * an array element through SendMessage. LoopScrollPrefabSource fetches cell objects from a
 * ResourceManager pool that it sets up on first use.
 */
using UnityEngine;
using SG;

namespace UnityEngine.UI
{
    public abstract class LoopScrollDataSource
    {
        public abstract void ProvideData(Transform transform, int idx);
    }

    public class LoopScrollSendIndexSource : LoopScrollDataSource
    {
        /// <summary>
        /// Shared single instance; the private constructor stops other instances from being
        /// created.
        /// </summary>
        public static readonly LoopScrollSendIndexSource Instance = new LoopScrollSendIndexSource();
        LoopScrollSendIndexSource() { }

        public override void ProvideData(Transform transform, int idx)
        {
            transform.SendMessage("ScrollCellIndex", idx);
        }
    }

    public class LoopScrollArraySource<T> : LoopScrollDataSource
    {
        T[] objectsToFill;

        public LoopScrollArraySource(T[] objectsToFill)
        {
            this.objectsToFill = objectsToFill;
        }

        public override void ProvideData(Transform transform, int idx)
        {
            // idx must lie within the array passed to the constructor.
            transform.SendMessage("ScrollCellContent", objectsToFill[idx]);
        }
    }

    [System.Serializable]
    public class LoopScrollPrefabSource
    {
        public string prefabName;
        public int poolSize = 5;
        bool inited;

        public virtual GameObject GetObject()
        {
            // The pool is created with poolSize and doubling inflation only on the first call for
            // each source instance.
            if (!inited)
            {
                ResourceManager.Instance.InitPool(prefabName, poolSize, PoolInflationType.DOUBLE);
                inited = true;
            }
            return ResourceManager.Instance.GetObjectFromPool(prefabName, true, 0);
        }
    }
}
