/*
 * Makes one Toggle an accordion section whose LayoutElement preferred height is minHeight when off
 * and maxHeight when on. Toggle changes arrive in OnValueChanged, which uses the parent
 * UIAccordion's transition to set the height at once or tween it with a spring ease; with no
 * accordion parent the change is instant. The toggle joins the accordion's group, so opening one
 * section closes the others.
 */
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	[RequireComponent(typeof(Toggle))]
	[RequireComponent(typeof(LayoutElement))]
	[DisallowMultipleComponent()]
	public class UIAccordionElement : MonoBehaviour
	{
		private Tween.TweenRunner<Tween.ValueTween> _tweenRunner;

		private UIAccordion _accordion;
		private LayoutElement _layoutElement;
		private Toggle _toggle;

		public float minHeight = 20.0f;
		public float maxHeight = 50.0f;

		public bool isOn
		{
			get
			{
				return _toggle.isOn;
			}
			set
			{
				_toggle.isOn = value;
			}
		}
		
		private void Awake()
		{
			if (_tweenRunner == null)
			{
				_tweenRunner = new Tween.TweenRunner<Tween.ValueTween>();
			}
			_tweenRunner.Init(this);
			
			_accordion = GetComponentInParent<UIAccordion>();
			_layoutElement = GetComponent<LayoutElement>();
			_toggle = GetComponent<Toggle>();

			// The toggle's own colour and checkmark effects are off, so only the height shows the
			// state.
			_toggle.transition = Selectable.Transition.None;
			_toggle.toggleTransition = Toggle.ToggleTransition.None;

			// setup callback
			_toggle.onValueChanged.AddListener(OnValueChanged);

			// setup toggle group; the accordion may not be awake yet, so its own group stands in
			if (null == _toggle.group && null != _accordion)
			{
				_toggle.group = null != _accordion.toggleGroup ? _accordion.toggleGroup : _accordion.GetComponent<ToggleGroup>();
			}
		}

		public void OnValueChanged(bool state)
		{
			if (null == _layoutElement)
				return;

			UIAccordion.Transition transition = null != _accordion ? _accordion.transition : UIAccordion.Transition.Instant;

			switch (transition)
			{
				case UIAccordion.Transition.Instant:
					if (state)
					{
						_layoutElement.preferredHeight = maxHeight;
					}
					else
					{
						_layoutElement.preferredHeight = minHeight;
					}
					break;
				case UIAccordion.Transition.Tween:
					if (state)
					{
						// Starts from the present height, not min or max, so a toggle mid-tween
						// carries on from there.
						StartTween(getCurrentHeight(), maxHeight);
					}
					else
					{
						StartTween(getCurrentHeight(), minHeight);
					}
					break;
			}
		}

		protected float getCurrentHeight()
		{
			return _layoutElement.preferredHeight;
		}

		protected void StartTween(float startValue, float targetValue)
		{
			Tween.ValueTween tween = new Tween.ValueTween(new Tween.SpringEase(startValue, targetValue, 16.0f, 16.0f));
			tween.AddOnChangedCallback(SetHeight);
			// Runs on unscaled time, so the section still moves when Time.timeScale is 0.
			tween.ignoreTimeScale = true;
			_tweenRunner.StartTween(tween);
		}

		protected void SetHeight(float height)
		{
			if (null == _layoutElement)
				return;

			_layoutElement.preferredHeight = height;
		}

		/// <summary>
		/// Stops the runner and drops the listener so no tween or toggle event reaches the
		/// destroyed element.
		/// </summary>
		private void OnDestroy()
		{
			_tweenRunner.Cleanup();
			_tweenRunner = null;

			// unregister callback
			_toggle.onValueChanged.RemoveListener(OnValueChanged);
		}
	}
}
