using System;
using Android.Views;

namespace ParentPlus_Android
{
    /// <summary>
    /// Raises LeftEvent when the screen is flung from right to left far and fast enough.
    /// </summary>
    public class GestureListener : GestureDetector.SimpleOnGestureListener
    {
        const int SWIPE_MIN_DISTANCE = 120;
        const int SWIPE_MIN_VELOCITY = 200;

        public event Action LeftEvent;

        public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            if (e1 != null && e2 != null && e1.GetX() - e2.GetX() > SWIPE_MIN_DISTANCE && Math.Abs(velocityX) > SWIPE_MIN_VELOCITY)
            {
                LeftEvent?.Invoke();
                return true;
            }
            return false;
        }
    }
}
