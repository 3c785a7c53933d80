using UnityEngine;

namespace Tween
{
    /// <summary>
    /// Moves from startValue to targetValue at a steady rate. speed is the share of the way covered
    /// per second, so speed 3 arrives after a third of a second whatever the distance. Like
    /// SpringEase, each GetValue call takes one frame's delta, not a running total.
    /// </summary>
    public class LinearEase : IEase
    {
        protected float _speed = 0;
        protected float _startValue = 0;
        protected float _targetValue = 0;
        protected float _progress = 0;

        public LinearEase(float speed, float startValue, float targetValue)
        {
            _speed = speed;
            _startValue = startValue;
            _targetValue = targetValue;

            Reset();
        }

        public bool isDone
        {
            get {
                return _progress >= 1f;
            }
        }

        public void Reset()
        {
            _progress = 0;
        }

        /// <summary>
        /// Lerp clamps the progress, so the value stops exactly on the target.
        /// </summary>
        public float GetValue(float elapsedTime)
        {
            _progress += elapsedTime * _speed;
            return Mathf.Lerp(_startValue, _targetValue, _progress);
        }

        public float targetValue()
        {
            return _targetValue;
        }

        /// <summary>
        /// Holds nothing to release.
        /// </summary>
        public void Cleanup()
        {
        }
    }
}
