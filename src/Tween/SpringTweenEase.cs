/*
 * Animates one float from a start value toward a target with a damped spring. Each GetValue call
 * feeds a frame's elapsed time into a fixed 1 ms fourth-order Runge-Kutta solver, and time below
 * one step is carried to the next call. The returned value is blended between the states before
 * and after the final step; that blended value is also where the next call starts.
 * BouncyConversion turns bounciness and speed into intermediate tension and friction, and
 * OrigamiValueConverter rescales those into the SpringConfig the solver uses. The ease counts as
 * done once speed and distance to target both fall under thresholds, and the position is then
 * snapped.
 */
using System;
using UnityEngine;

namespace Tween
{
    /// <summary>
    /// One instance drives one tween, since position, velocity and leftover time persist between
    /// GetValue calls; Reset restarts it from startValue.
    /// </summary>
    public class SpringEase : IEase
    {
        /// <summary>
        /// With 1 ms solver steps this cap allows about 64 steps per call.
        /// </summary>
        public const float MAX_DELTA_TIME_SEC = 0.064f;
        /// <summary>
        /// A 16 ms frame costs about 16 iterations of the solver loop.
        /// </summary>
        public const float SOLVER_TIMESTEP_SEC = 0.001f;
        /// <summary>
        /// Both thresholds are in the tweened value's own units, so the same figures apply whether
        /// the value is a pixel offset or an alpha.
        /// </summary>
        public const float DEFAULT_SPEED_THRESHOLD = 0.064f;
        public const float DEFAULT_DISPLACEMENT_THRESHOLD = 0.006f;

        protected float _elapsedTime = 0;
        /// <summary>
        /// Time not yet consumed, always below one solver step after GetValue; it also becomes the
        /// blend ratio.
        /// </summary>
        protected float _timeAccumulator = 0;

        protected float _currentPosition = 0; // state
        protected float _currentVelocity = 0;
        /// <summary>
        /// Holds the state from before the last solver step of a call, which interpolate blends
        /// with the newer state.
        /// </summary>
        protected float _prevPosition = 0;
        protected float _prevVelocity = 0;
        protected float _tempPosition = 0; // temporary state
        protected float _tempVelocity = 0;

        protected float _startValue = 0;
        protected float _targetValue = 0;
        protected float _bounciness = 0;
        protected float _speed = 0;

        protected bool _isAtRest = true;
        protected float _restSpeedThreshold = DEFAULT_SPEED_THRESHOLD;
        protected float _displacementFromRestThreshold = DEFAULT_DISPLACEMENT_THRESHOLD;

        /// <summary>
        /// Computed once in the constructor; nothing shown here recomputes it, so other bounciness
        /// or speed values need a new instance.
        /// </summary>
        protected SpringConfig _springConfig;

        /// <summary>
        /// Reset runs last so the ease starts at startValue with zero velocity; when startValue is
        /// within 0.006 of targetValue it is already at rest.
        /// </summary>
        public SpringEase(float startValue, float targetValue, float bounciness = 16f, float speed = 16f)
        {
            _startValue = startValue;
            _targetValue = targetValue;
            _bounciness = bounciness;
            _speed = speed;

            _springConfig = fromBouncinessAndSpeed(_bounciness, _speed);

            Reset();
        }

        /// <summary>
        /// The setter only stores the value, which takes effect at the next Reset.
        /// </summary>
        public float startValue {
            get {
                return _startValue;
            }
            set {
                _startValue = value;
            }
        }

        public float targetValue()
        {
            return _targetValue;
        }

        /// <summary>
        /// Reads the flag cached by CalcIsAtRest, which only Reset and GetValue refresh.
        /// </summary>
        public bool isDone
        {
            get {
                return isAtRest();
            }
        }

        /// <summary>
        /// Target and spring configuration are kept; only motion state and accumulated time
        /// restart.
        /// </summary>
        public void Reset()
        {
            _elapsedTime = 0;
            _timeAccumulator = 0;

            _currentPosition = _startValue;
            _currentVelocity = 0;
            _prevPosition = 0;
            _prevVelocity = 0;
            _tempPosition = 0;
            _tempVelocity = 0;

            CalcIsAtRest();
        }


        /// <summary>
        /// Example: with nothing carried over, 0.0165 s runs 16 steps and leaves about 0.0005 s, so
        /// the result lies halfway between the states before and after the 16th step.
        /// </summary>
        public float GetValue(float elapsedTime)
        {
            float springTension = _springConfig.tension;
            float springFriction = _springConfig.friction;
            float position = _currentPosition;
            float velocity = _currentVelocity;
            float tempPosition = _tempPosition;
            float tempVelocity = _tempVelocity;

            float aVelocity, aAcceleration;
            float bVelocity, bAcceleration;
            float cVelocity, cAcceleration;
            float dVelocity, dAcceleration;
            float dxdt, dvdt;

            // If for some reason we lost a lot of frames (e.g. process large payload or
            // stopped in the debugger), we only advance by 4 frames worth of
            // computation and will continue on the next frame. It's better to have it
            // running at faster speed than jumping to the end.
            float clampedElapsedTime = elapsedTime;
            if (clampedElapsedTime > MAX_DELTA_TIME_SEC)
            {
                // Time beyond the cap is dropped, not carried: 0.2 s passed in advances the spring
                // by 0.064 s only.
                clampedElapsedTime = MAX_DELTA_TIME_SEC;
            }

            // Adds the leftover from the previous call, so fractional time accumulates across
            // frames.
            _timeAccumulator += clampedElapsedTime;

            // This is the Runge-Kutta integration algorithm.
            // http://en.wikipedia.org/wiki/Runge%E2%80%93Kutta_methods

            // Solving for x and velocity using two first order equations. 
            // dx/dt = v
            // dv/dt = -(xStart + F * x - xEnd) * k - c * v;
            //		 = Acceleration.
            while (_timeAccumulator >= SOLVER_TIMESTEP_SEC)
            {
                _timeAccumulator -= SOLVER_TIMESTEP_SEC;

                // True only on the last iteration, when the remaining time can no longer cover
                // another step; the state saved is the one before that final step.
                if (_timeAccumulator < SOLVER_TIMESTEP_SEC)
                {
                    _prevPosition = position;
                    _prevVelocity = velocity;
                }

                // Step 1: 
                // let a = d(v) / dt and b = d(x) / dt.
				// then a = -(xStart + F * x - xEnd) * k - c * v;

                // dx/dt = v.
                aVelocity = velocity;
                aAcceleration = springTension * (_targetValue - tempPosition) - springFriction * velocity;

                // Step 2:
                tempPosition = position + aVelocity * SOLVER_TIMESTEP_SEC * 0.5f;
                tempVelocity = velocity + aAcceleration * SOLVER_TIMESTEP_SEC * 0.5f;

                // Slope at the midpoint reached with a's rates.
                bVelocity = tempVelocity;
                bAcceleration = springTension * (_targetValue - tempPosition) - springFriction * tempVelocity;

                // Step 3:
                tempPosition = position + bVelocity * SOLVER_TIMESTEP_SEC * 0.5f;
                tempVelocity = velocity + bAcceleration * SOLVER_TIMESTEP_SEC * 0.5f;

                // Slope at a second midpoint estimate reached with b's rates.
                cVelocity = tempVelocity;
                cAcceleration = springTension * (_targetValue - tempPosition) - springFriction * tempVelocity;

                // Step 4:
                tempPosition = position + cVelocity * SOLVER_TIMESTEP_SEC;
                tempVelocity = velocity + cAcceleration * SOLVER_TIMESTEP_SEC;

                // Slope at the end of the step reached with c's rates.
                dVelocity = tempVelocity;
                dAcceleration = springTension * (_targetValue - tempPosition) - springFriction * tempVelocity;

                // Step 5:
                dxdt = 1.0f / 6.0f * (aVelocity + 2.0f * (bVelocity + cVelocity) + dVelocity);
                // Weights the four slopes 1:2:2:1 and divides by 6, so the weights total one.
                dvdt = 1.0f / 6.0f * (aAcceleration + 2.0f * (bAcceleration + cAcceleration) + dAcceleration);

                position += dxdt * SOLVER_TIMESTEP_SEC;
                velocity += dvdt * SOLVER_TIMESTEP_SEC;
            }

            // update current and temp position values to accumulated state
            _currentPosition = position;
            // The temp values are stored too, because the next call's first slope reads
            // tempPosition.
            _currentVelocity = velocity;
            _tempPosition = tempPosition;
            _tempVelocity = tempVelocity;

            // A leftover of exactly zero means the last step ended on the frame, so no blend is
            // applied.
            if (_timeAccumulator > 0f)
            {
                // interpolate
                interpolate(_timeAccumulator / SOLVER_TIMESTEP_SEC);
            }

            CalcIsAtRest();
            if (isAtRest())
            {
                // With positive tension the value lands exactly on the target; without it, the
                // target is moved to wherever motion stopped instead.
                if (_springConfig.tension > 0)
                {			
                    _currentPosition = _targetValue;
                }
                else
                {
                    _targetValue = _currentPosition;
                }
                _currentVelocity = 0f;
            }

            return _currentPosition;
        }

        /// <summary>
        /// GetValue reads _springConfig, so it must not run after this.
        /// </summary>
        public void Cleanup()
        {
            _springConfig = null;
        }

        #region public methods only
        public bool isAtRest()
        {
            return _isAtRest;
        }
        #endregion

        #region private methods only

        /// <summary>
        /// Speed uses a strict comparison and distance an inclusive one: at speed 0, a value
        /// exactly 0.006 from target is at rest, but a speed of exactly 0.064 is not.
        /// </summary>
        protected void CalcIsAtRest()
        {
            float absVelocity = Mathf.Abs(_currentVelocity);
            bool isSpeedWithinThreshold = absVelocity < _restSpeedThreshold;

            float absDisplacement = Mathf.Abs(_targetValue - _currentPosition);
            bool isDistWithinThreshold = (absDisplacement <= _displacementFromRestThreshold);

            _isAtRest = isSpeedWithinThreshold && isDistWithinThreshold;
        }

        /// <summary>
        /// Ratio 1 keeps the current state and ratio 0 gives the saved pre-step state; 0.25 mixes a
        /// quarter current with three quarters previous.
        /// </summary>
        protected void interpolate(float ratio)
        {
            _currentPosition = _currentPosition * (ratio) + _prevPosition * (1f - ratio);
            _currentVelocity = _currentVelocity * (ratio) + _prevVelocity * (1f - ratio);
        }

        #region core static methods

        /// <summary>
        /// With bounciness 16 and speed 16, BouncyConversion gives tension about 94.4 and friction
        /// about 5.23, which convert to roughly 427 and 16.7.
        /// </summary>
        public static SpringConfig fromBouncinessAndSpeed(float bounciness, float speed)
        {
            BouncyConversion bouncyConversion = new BouncyConversion(bounciness, speed);

            return fromOrigamiTensionAndFriction(bouncyConversion.bouncyTension, bouncyConversion.bouncyFriction);
        }

        public static SpringConfig fromOrigamiTensionAndFriction(float tension, float friction)
        {
            return new SpringConfig(OrigamiValueConverter.tensionFromOrigamiValue(tension), OrigamiValueConverter.frictionFromOrigamiValue(friction));
        }

        #endregion
        #endregion
    }

    /// <summary>
    /// Speed alone sets tension. Bounciness then moves friction from the no-bounce value b3Nobounce
    /// gives for that tension toward 0.01.
    /// </summary>
    public class BouncyConversion
    {
        // configurable inputs
        protected float bounciness;
        protected float speed;

        public float bouncyTension;
        public float bouncyFriction;

        public BouncyConversion(float bounciness, float speed)
        {
            this.bounciness = bounciness;
            this.speed = speed;

            // Dividing by 1.7 and normalizing over 0..20 maps an input of 34 to 1; nothing clamps,
            // so larger inputs project past each range and negative ones fall below it.
            var b = normalize(bounciness / 1.7f, 0, 20);
            // Capping at 0.8 means that even at bounciness 34 friction moves 96% of the way toward
            // 0.01, since 2·0.8 − 0.64 = 0.96.
            b = projectNormal(b, 0.0f, 0.8f);
            var s = normalize(speed / 1.7f, 0, 20);
            // Speed 0 gives tension 0.5 and speed 34 gives 200.
            bouncyTension = projectNormal(s, 0.5f, 200);
            bouncyFriction = quadraticOutInterpolation(
                b,
                b3Nobounce(bouncyTension),
                0.01f);
        }

        public float normalize(float value, float startValue, float endValue)
        {
            return (value - startValue) / (endValue - startValue);
        }

        public float projectNormal(float n, float start, float end)
        {
            return start + (n * (end - start));
        }

        /// <summary>
        /// t = 0 returns start and t = 1 returns end.
        /// </summary>
        public float linearInterpolation(float t, float start, float end)
        {
            return t * end + (1.0f - t) * start;
        }

        /// <summary>
        /// 2t − t² rises quickly and then flattens: t = 0.5 gives 0.75 of the way.
        /// </summary>
        public float quadraticOutInterpolation(float t, float start, float end)
        {
            return linearInterpolation(2 * t - t * t, start, end);
        }

        public float b3Friction1(float x)
        {
            return (
                0.0007f * Mathf.Pow(x, 3) -
                0.031f * Mathf.Pow(x, 2) + 0.64f * x + 1.28f
            );
        }

        public float b3Friction2(float x)
        {
            return (
                0.000044f * Mathf.Pow(x, 3) -
                0.006f * Mathf.Pow(x, 2) +
                0.36f * x + 2.0f
            );
        }

        public float b3Friction3(float x)
        {
            return (
                0.00000045f * Mathf.Pow(x, 3) -
                0.000332f * Mathf.Pow(x, 2) +
                0.1078f * x + 5.84f
            );
        }

        /// <summary>
        /// Picks one of three cubic fits by tension band: up to 18, above 18 up to 44, and above
        /// 44. Example: tension 10 uses b3Friction1, giving 0.7 − 3.1 + 6.4 + 1.28 = 5.28.
        /// </summary>
        public float b3Nobounce(float tension)
        {
            float friction = 0.0f;
            if (tension <= 18)
            {
                friction = b3Friction1(tension);
            }
            else if (tension > 18 && tension <= 44)
            {
                friction = b3Friction2(tension);
            }
            else
            {
                friction = b3Friction3(tension);
            }
            return friction;
        }
    }

    /// <summary>
    /// Marked Serializable so Unity can store it inside serialized objects; GetValue uses tension
    /// as stiffness and friction as damping.
    /// </summary>
    [Serializable]
    public class SpringConfig
    {
        public float tension;
        public float friction;

        public SpringConfig(float tension, float friction)
        {
            this.tension = tension;
            this.friction = friction;
        }
    }

    /// <summary>
    /// Linear rescalings: tension 30 maps to 194 and each unit adds 3.62; friction 8 maps to 25 and
    /// each unit adds 3.
    /// </summary>
    public class OrigamiValueConverter
    {
        public OrigamiValueConverter() {}

        public static float tensionFromOrigamiValue(float oValue)
        {
            return (oValue - 30) * 3.62f + 194;
        }

        public static float frictionFromOrigamiValue(float oValue)
        {
            return (oValue - 8) * 3 + 25;
        }
    }
}
