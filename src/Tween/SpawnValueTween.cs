using System;

namespace Tween {
	/// <summary>
	/// Drives several eases together and forwards their values, one per ease in constructor order,
	/// to OnChangeCallback. It is done when every ease is done or totalTime has passed.
	/// </summary>
	public class SpawnValueTween : ITweenValue {

		public event Action<ITweenValue> OnFinishCallback;
		public event Action<float[]> OnChangeCallback;

		protected bool _ignoreTimeScale;
		protected IEase[] _eases;
		protected float _totalTime;
		protected float _elapsedTime;

		public SpawnValueTween(float totalTime, IEase[] eases) {
			this._totalTime = totalTime;
			this._eases = eases;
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
				if (_elapsedTime >= _totalTime) {
					return true;
				}
				for (int i = 0; i < _eases.Length; i++) {
					if (!_eases[i].isDone) {
						return false;
					}
				}
				return true;
			}
		}

		public bool ValidTarget() {
			return null != _eases;
		}

		/// <summary>
		/// elapsedTime is one frame's delta, added to the running total and passed to every ease.
		/// The frame that reaches totalTime sends each ease's target instead, so a tween stopped by
		/// time still ends on its targets. The eases are stepped only while a change callback is
		/// subscribed.
		/// </summary>
		public void TweenValue(float elapsedTime) {
			_elapsedTime += elapsedTime;
			if (null != OnChangeCallback) {
				var newValues = new float[_eases.Length];
				for (int i = 0; i < _eases.Length; i++) {
					if (_elapsedTime >= _totalTime) {
						newValues [i] = _eases [i].targetValue ();
					} else {
						newValues [i] = _eases [i].GetValue (elapsedTime);
					}
				}
				OnChangeCallback (newValues);
			}
		}

		public void Finished() {
			if (OnFinishCallback != null) {
				OnFinishCallback (this);
			}
		}

		/// <summary>
		/// Leaves _eases null, so isDone, TweenValue and a second Cleanup would throw.
		/// </summary>
		public void Cleanup() {
			OnChangeCallback = null;
			OnFinishCallback = null;
			for (int i = 0; i < _eases.Length; i++) {
				_eases [i].Cleanup ();
			}
			_eases = null;
		}

		public void AddOnChangedCallback(Action<float[]> callback) {
			OnChangeCallback += callback;
		}

		public void AddOnFinishededCallback(Action<ITweenValue> callback) {
			OnFinishCallback += callback;
		}
	}
}
