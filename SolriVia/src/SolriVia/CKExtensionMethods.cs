using UnityEngine;

namespace SolriVia
{
    public static class CKExtensionMethods
    {

        private static readonly Vector3 flat = new Vector3(1, 0, 1);
        private static readonly Vector3 straight = new Vector3(0, 1, 0);

        #region Vector3
        public static Vector3 Multiply(this Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        public static Vector3 Flat(this Vector3 a)
        {
            return a.Multiply(flat);
        }

        public static Vector3 Straight(this Vector3 a)
        {
            return a.Multiply(straight);
        }
        public static Quaternion Flat(this Quaternion a)
        {
            return Quaternion.Euler(a.eulerAngles.Multiply(flat));
        }
        /// <summary>
        /// Interpolates a Vector3 Linearly
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public static Vector3 Lerp(this Vector3 a, Vector3 b, float t)
        {
            return Vector3.Lerp(a, b, t);
        }

        /// <summary>
        /// Smoothly interpolate from a to b
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public static Vector3 SmoothLerp(this Vector3 a, Vector3 b, float t)
        {
            return Vector3.Lerp(a, b, Mathf.SmoothStep(0f, 1f, t));
        }

        /// <summary>
        /// Step from a to b by at most delta
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="delta"></param>
        public static Vector3 Step(this Vector3 from, Vector3 to, float delta)
        {
            return Vector3.MoveTowards(from, to, delta);
        }

        #endregion
        #region Float
        /// <summary>
        /// Constrains a number between a minimum and a maximum value
        /// </summary>
        /// <param name="value"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static float Clamp(this float value, float min, float max)
        {
            return Mathf.Clamp(value, min, max);
        }

        /// <summary>
        /// Returns x clamped to the range 0, 1
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static float Clamp01(this float value)
        {
            return Mathf.Clamp01(value);
        }

        /// <summary>
        /// Linearly interpolates from a to b
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public static float Lerp(this float a, float b, float t)
        {
            return Mathf.Lerp(a, b, t);
        }

        /// <summary>
        /// Interpolates between two angles expressed in degrees, along the shortest path
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public static float LerpAngle(this float a, float b, float t)
        {
            return Mathf.LerpAngle(a, b, t);
        }

        /// <summary>
        /// Increments from A to B by t per second along a linear path, clamped
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public static float Step(this float from, float to, float t)
        {
            return Mathf.MoveTowards(from, to, t * Time.deltaTime);
        }

        /// <summary>
        /// Increments from A to B by t per second along a linear path, clamped, taking the shortest path around
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public static float StepAngle(this float from, float to, float t)
        {
            return Mathf.MoveTowardsAngle(from, to, t * Time.deltaTime);
        }

        /// <summary>
        /// Smoothly interpolates from A to B by t
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public static float SmoothStep(this float from, float to, float t)
        {
            return Mathf.SmoothStep(from, to, t);
        }

        /// <summary>
        /// Returns the absolute (positive) value of a float
        /// </summary>
        /// <returns>a.Abs</returns>
        /// <param name="f">Float</param>
        public static float Abs(this float f)
        {
            return Mathf.Abs(f);
        }

        /// <summary>
        /// Returns true if the absolute of a is greater than absolute b.Abs
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool AbsGreaterThan(this float a, float b)
        {
            return a.Abs() > b.Abs();
        }

        /// <summary>
        /// Returns true if the absolute value of a is zero.
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        public static bool AbsZero(this float a)
        {
            return a.Abs() <= 0;
        }

        /// <summary>
        /// Returns true if the absolute value of a is greater than zero.
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        public static bool AbsNonZero(this float a)
        {
            return a.Abs() > 0;
        }

        /// <summary>
        /// Returns true if A and B are approximately equal.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool IsApprox(this float a, float b)
        {
            return Mathf.Approximately(a, b);
        }

        #endregion
        #region Animator
        /// <summary>
        /// Stepwise increments the weighting of an animator layer over time t from its current value to value to, using constant speed
        /// </summary>
        /// <param name="anim"></param>
        /// <param name="layerIndex"></param>
        /// <param name="to"></param>
        /// <param name="t"></param>
        public static void StepLayerWeight(this Animator anim, int layerIndex, float to, float t)
        {
            anim.SetLayerWeight(layerIndex, anim.GetLayerWeight(layerIndex).Step(to, t));
        }

        /// <summary>
        /// Smoothly sets a floating point angle value in animator to value, taking the shorted path: designed for aiming floating points around 0 - 360 without practical wrapping problems
        /// </summary>	
        /// <param name="anim"></param>
        /// <param name="name">anim param</param>
        /// <param name="to">to value</param>
        /// <param name="t">smoothness: less is smoother</param>
        public static void SetFloatAngle(this Animator anim, string name, float to, float t)
        {
            float currDeg = anim.GetFloat(name);
            float toSet = ShortestAngleDistance(currDeg, to);
            if (toSet < 0) // Keep angle locked between 0 and 360
            {
                toSet += 360;
                anim.SetFloat(name, toSet);
            }
            else if (toSet > 360) // Keep angle locked between 0 and 360
            {
                toSet -= 360;
                anim.SetFloat(name, toSet);
            }
            else
                anim.SetFloat(name, toSet, t, Time.deltaTime);
        }

        static float ShortestAngleDistance(float from, float to)
        {
            float wrapping = 360f;
            float distance = ((to - from) % wrapping + wrapping * 1.5f) % wrapping - wrapping * .5f;
            return from + distance;
        }
        #endregion
        #region Colours & Materials
        /// <summary>
        /// Returns a Color somewhere inbetween b and a, where t is a value 0 to 1
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public static Color LerpTo(this Color a, Color b, float t)
        {
            return Color.Lerp(a, b, t);
        }

        /// <summary>
        /// Returns a random colour between a and b
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static Color RandTo(this Color a, Color b)
        {
            return Color.Lerp(a, b, Random.Range(0f, 1f));
        }

        public static void LerpCol(this Material mat, string property, Color c, float t)
        {
            mat.SetColor(property, Color.Lerp(mat.GetColor(property), c, t));
        }

        public static void LerpFloat(this Material mat, string property, float to, float t)
        {
            mat.SetFloat(property, Mathf.Lerp(mat.GetFloat(property), to, t));
        }

        #endregion
        #region Vector3 Axis Setting Shortcuts
        public static void SetX(this ref Vector3 a, float x)
        {
            a = new Vector3(x, a.y, a.z);
        }
        public static void SetY(this ref Vector3 a, float y)
        {
            a = new Vector3(a.x, y, a.z);
        }
        public static void SetZ(this ref Vector3 a, float z)
        {
            a = new Vector3(a.x, a.y, z);
        }
        #endregion
        #region Float
        public static int Sign(this float a)
        {
            return SuperBehaviour.Sign(a);
        }
        #endregion
    }
}
