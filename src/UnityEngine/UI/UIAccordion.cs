/*
 * Holds accordion settings: the transition mode, a duration defaulting to 0.3 s, and the
 * ToggleGroup in use. RequireComponent makes Unity add a VerticalLayoutGroup, ContentSizeFitter
 * and ToggleGroup to the object, and DisallowMultipleComponent allows only one accordion per
 * object.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(VerticalLayoutGroup))]
    [RequireComponent(typeof(ContentSizeFitter))]
    [RequireComponent(typeof(ToggleGroup))]
    [DisallowMultipleComponent]
    public class UIAccordion : MonoBehaviour
    {
        #region enum
        public enum Transition
        {
            Instant,
            Tween
        }
        #endregion

        #region Inspector
        [SerializeField]
        Transition _transition;

        [SerializeField]
        ToggleGroup _toggleGroup;

        [SerializeField]
        float _transitionDuration = 0.3f;
        #endregion

        #region Unity event functions
        void Awake()
        {
            // Falls back to the ToggleGroup on this object when none was assigned in the
            // inspector; RequireComponent ensures one exists.
            if (null == _toggleGroup)
            {
                _toggleGroup = GetComponent<ToggleGroup>();
            }
        }
        #endregion

        #region Public properties
        public Transition transition
        {
            get
            {
                return _transition;
            }
            set
            {
                _transition = value;
            }
        }

        public float transitionDuration
        {
            get
            {
                return _transitionDuration;
            }
            set
            {
                _transitionDuration = value;
            }
        }

        /// <summary>
        /// Read-only: the group can only be set through the inspector or the fallback in Awake.
        /// </summary>
        public ToggleGroup toggleGroup
        {
            get
            {
                return _toggleGroup;
            }
        }
        #endregion
    }
}
