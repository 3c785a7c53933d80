/*
 * Declares an easing kind and two tween contracts. An ease maps elapsed time to a value and has a
 * target value. A tween value applies elapsed time to its target until it is done.
 */
using UnityEngine;

public enum EaseType
{
    Linear,
    Spring
}

namespace Tween
{
    //---------------------------------------------------------
    //---------------------------------------------------------
    public interface IEase
    {
        bool isDone { get; }

        void Reset();
        float GetValue(float elapsedTime);
        float targetValue();
        void Cleanup();
    }

    //---------------------------------------------------------
    //---------------------------------------------------------
    public interface ITweenValue
    {
        bool ignoreTimeScale { get; }
        bool isDone { get; }

        bool ValidTarget();
        void TweenValue(float elapsedTime);
        void Finished();
        void Cleanup();
    }
}
