/*
 * Keeps real-time frame timing in static state shared by every instance, refreshed by Update.
 * myTime is the unrounded real time since the previous frame, and myDeltaTime is the real-time
 * step rounded to whole milliseconds and capped at 1 second. OnEnable resets the clocks.
 * StartTimer, GetTimer and StopTimer run a stopwatch that sums myTime while it is running. Both
 * clocks use realtimeSinceStartup, so Time.timeScale does not affect them.
 */
using UnityEngine;

namespace Rensaren
{
    public class myTimer : MonoBehaviour
    {

        public static float myTime { get; set; }
        public static float myDeltaTime { get; set; }

        static float mTimeStart = 0f;
        static float mTimeDelta = 0f;
        static float mActual = 0f;
        static float mRt = 0;
        static bool mTimeStarted = false;
        static float startTime;
        static bool inWatchTimer;
        static float watchTimer;

        void Update()
        {
            myTime = UpdateFrameTime();

            myDeltaTime = UpdateRealTimeDelta();
            if (inWatchTimer)
            {
                // The stopwatch adds myTime, the unrounded frame time, not the rounded
                // myDeltaTime.
                watchTimer += myTime;
            }
        }

        void OnEnable()
        {
            mTimeStarted = true;
            mTimeDelta = 0f;
            mTimeStart = Time.realtimeSinceStartup;

            // startTime begins at the enable time, so the first frame after enabling reports only
            // the time since enabling as myTime.
            startTime = Time.realtimeSinceStartup;
            myTime = 0f;
            myDeltaTime = 0f;

            inWatchTimer = false;
            watchTimer = 0f;
        }

        static float UpdateRealTimeDelta()
        {
            mRt = Time.realtimeSinceStartup;
            if (mTimeStarted)
            {
                float diff = mRt - mTimeStart;
                mActual += Mathf.Max(0f, diff);
                // Rounds the accumulated time to whole milliseconds and keeps the remainder in
                // mActual for later frames. For example, 0.0167 becomes 0.017 and -0.0003 is
                // carried over, so the sum of the deltas stays close to real time.
                mTimeDelta = 0.001f * Mathf.Round(mActual * 1000f);
                mActual -= mTimeDelta;
                // The clamp comes after the carry is subtracted, so after a long pause the delta
                // is at most 1 second and any time beyond that is dropped.
                if (mTimeDelta > 1.0f) mTimeDelta = 1.0f;
                mTimeStart = mRt;
            }
            else
            {
                mTimeStarted = true;
                mTimeStart = mRt;
                mTimeDelta = 0.0f;
            }
            return mTimeDelta;
        }

        static float UpdateFrameTime()
        {
            float change = 0f;
            if (mTimeStarted)
            {
                change = Time.realtimeSinceStartup;
                // Measures from the previous call's reading, and Abs keeps the result
                // non-negative.
                float diff = Mathf.Abs(change - startTime);
                startTime = change;
                change = diff;
            }
            else
            {
                startTime = change;
                myTime = 0f;
            }
            return change;
        }

        public static void StartTimer()
        {
            inWatchTimer = true;
            watchTimer = 0f;
        }

        public static float GetTimer()
        {
            // Returns 0 whenever the stopwatch is not running.
            float time = 0f;
            if (inWatchTimer)
            {
                time = watchTimer;
            }
            return time;
        }

        public static void StopTimer()
        {
            inWatchTimer = false;
            watchTimer = 0f;
        }
    }
}
