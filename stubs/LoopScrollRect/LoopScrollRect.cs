// Stand-in for the missing core of the vendored LoopScrollRect package (the abstract base of
// src/UnityEngine/UI/LoopVerticalScrollRect.cs). It holds only what the game uses: a plain fill of
// the content with cells from the prefab source's pool. There is no scrolling, dragging or
// viewport; no code here calls UpdateItems.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LoopScrollRect : UIBehaviour
    {
        public LoopScrollPrefabSource prefabSource = new LoopScrollPrefabSource();
        public LoopScrollDataSource dataSource = LoopScrollSendIndexSource.Instance;
        public int totalCount;
        public RectTransform content;

        protected float threshold = 0;
        protected int directionSign = 0;
        protected float contentSpacing = 0;
        protected GridLayoutGroup m_GridLayout = null;

        // Data indexes of the first cell and one past the last cell under content.
        private int itemTypeStart = 0;
        private int itemTypeEnd = 0;

        protected abstract float GetSize(RectTransform item);
        protected abstract float GetDimension(Vector2 vector);
        protected abstract Vector2 GetVector(float value);
        protected abstract bool UpdateItems(Bounds viewBounds, Bounds contentBounds);

        protected override void Awake()
        {
            base.Awake();
            m_GridLayout = content.GetComponent<GridLayoutGroup>();
        }

        /// <summary>
        /// Returns every cell to the pool, then fills content with the cells for indexes offset to
        /// totalCount - 1, in order, and then the cells before offset, which the real list reaches
        /// by scrolling.
        /// </summary>
        public void RefillCells(int offset = 0)
        {
            for (int i = content.childCount - 1; i >= 0; i--)
            {
                ResourceManager.Instance.ReturnObjectToPool(content.GetChild(i).gameObject);
            }
            itemTypeStart = offset;
            itemTypeEnd = offset;
            while (itemTypeEnd < totalCount)
            {
                NewItemAtEnd();
            }
            while (itemTypeStart > 0)
            {
                NewItemAtStart();
            }
        }

        /// <summary>
        /// Adds the cell before the first one; 0 when the first cell is already index 0.
        /// </summary>
        protected float NewItemAtStart()
        {
            if (itemTypeStart <= 0)
            {
                return 0;
            }
            itemTypeStart--;
            RectTransform newItem = InstantiateNextItem(itemTypeStart);
            newItem.SetAsFirstSibling();
            return GetSize(newItem);
        }

        /// <summary>
        /// Adds the cell after the last one; 0 when the last index is already shown.
        /// </summary>
        protected float NewItemAtEnd()
        {
            if (itemTypeEnd >= totalCount)
            {
                return 0;
            }
            RectTransform newItem = InstantiateNextItem(itemTypeEnd);
            itemTypeEnd++;
            return GetSize(newItem);
        }

        /// <summary>
        /// Returns the first cell to the pool; 0 when there is no cell.
        /// </summary>
        protected float DeleteItemAtStart()
        {
            if (content.childCount == 0)
            {
                return 0;
            }
            RectTransform oldItem = content.GetChild(0).GetComponent<RectTransform>();
            float size = GetSize(oldItem);
            ResourceManager.Instance.ReturnObjectToPool(oldItem.gameObject);
            itemTypeStart++;
            return size;
        }

        /// <summary>
        /// Returns the last cell to the pool; 0 when there is no cell.
        /// </summary>
        protected float DeleteItemAtEnd()
        {
            if (content.childCount == 0)
            {
                return 0;
            }
            RectTransform oldItem = content.GetChild(content.childCount - 1).GetComponent<RectTransform>();
            float size = GetSize(oldItem);
            ResourceManager.Instance.ReturnObjectToPool(oldItem.gameObject);
            itemTypeEnd--;
            return size;
        }

        /// <summary>
        /// Takes a cell from the prefab source, puts it under content and hands it its index.
        /// </summary>
        private RectTransform InstantiateNextItem(int itemIdx)
        {
            GameObject cell = prefabSource.GetObject();
            cell.transform.SetParent(content, false);
            cell.SetActive(true);
            dataSource.ProvideData(cell.transform, itemIdx);
            return cell.GetComponent<RectTransform>();
        }
    }
}
