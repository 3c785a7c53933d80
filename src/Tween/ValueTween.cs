/*
 * ValueTween wraps one IEase as an ITweenValue, passes each stepped value to change subscribers
 * and reports done when the ease does. TweenRunner drives any ITweenValue from a coroutine on the
 * MonoBehaviour given to Init, which must be called before StartTween. Each frame the runner
 * passes the frame's delta, then calls Finished once the tween is done. When the host is inactive,
 * the tween is instead run to completion at once.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Tween {
	public class ValueTween : ITweenValue {

		public event Action<ITweenValue> OnFinishCallback;
		public event Action<float> OnChangeCallback;

		protected bool _ignoreTimeScale;
		protected IEase _ease;

		public ValueTween(IEase ease) {
			this._ease = ease;
		}

		public IEase ease {
			get {
				return _ease;
			}
			set {
				_ease = value;
			}
		}

		public bool ignoreTimeScale {
			get {
				return _ignoreTimeScale;
			}
			set {
				_ignoreTimeScale = value;
			}
		}

		public bool isDone {
			get {
				return _ease.isDone;
			}
		}

		public bool ValidTarget() {
			return null != _ease;
		}

		/// <summary>
		/// The ease is stepped on every call; the new value goes to the change callback if one is
		/// subscribed.
		/// </summary>
		public void TweenValue(float elapsedTime) {
			var newValue = _ease.GetValue (elapsedTime);
			if (null != OnChangeCallback) {
				OnChangeCallback (newValue);
			}
		}

		public void Finished() {
			if (OnFinishCallback != null) {
				OnFinishCallback (this);
			}
		}

		/// <summary>
		/// Afterwards ValidTarget is false and isDone must not be read, since it dereferences the
		/// ease.
		/// </summary>
		public void Cleanup() {
			OnChangeCallback = null;
			OnFinishCallback = null;
			_ease.Cleanup ();
			_ease = null;
		}

		public void AddOnChangedCallback(Action<float> callback) {
			OnChangeCallback += callback;
		}

		public void AddOnFinishededCallback(Action<ITweenValue> callback) {
			OnFinishCallback += callback;
		}
	}

	public class TweenRunner<T> where T : ITweenValue{

		protected MonoBehaviour _coroutineContainer;
		protected IEnumerator _tween;

		public TweenRunner() {}

		public void Init(MonoBehaviour coroutineContainer) {
			this._coroutineContainer = coroutineContainer;
		}

		public void StartTween(T info) {
			if (null == _coroutineContainer) {
				Debug.LogWarning("Coroutine container not configured... did you forget to call Init?");
				return;
			}

			// Stops the coroutine this runner started earlier, so a runner drives only one tween
			// at a time.
			Cleanup ();
			// for tweening, if the gameobject is inactive, then just snap to the target value.
			if (!_coroutineContainer.gameObject.activeInHierarchy) {
				// The tween is run through at once, so its last value is the target.
				while (info.ValidTarget() && !info.isDone) {
					// Each call passes a full second, which a SpringEase clamps to 0.064 s. The
					// loop ends only when the tween reports done or loses its target.
					info.TweenValue (1f);
				}
				info.Finished ();
				return;
			}

			_tween = Start (info);
			_coroutineContainer.StartCoroutine (_tween);
		}

		public void Cleanup() {
			if (null != _tween) {
				_coroutineContainer.StopCoroutine (_tween);
				_tween = null;
			}
		}

		static private IEnumerator Start(T info) {
			// An invalid target ends the coroutine without calling Finished.
			if (!info.ValidTarget()) {
				yield break;
			}

			var elapsedTime = 0.0f;

			while (!info.isDone) {
				// Unscaled time keeps the tween moving while Time.timeScale is 0.
				elapsedTime = (info.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
				info.TweenValue (elapsedTime);
				yield return null;
			}
			info.Finished ();
		}
	}
}
