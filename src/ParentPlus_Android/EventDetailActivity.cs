/*
 * Shows one calendar event read from the CyteRix singleton, which must be set before this screen
 * starts. If it is missing, the exception is logged and the fields stay empty. Returning to the
 * screen runs insightApplication.activityRestarted, which may validate the saved token with the
 * Login tag. That answer arrives in downloadComplete, which resets the timer and calls
 * BaseActivity.checkforfourparameters. OnResume and OnPause keep insightApplication's foreground
 * flag in step with this screen.
 */
using System;
using System.Globalization;
using System.Reflection;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using VelbeTix;

namespace ParentPlus_Android
{
    /// <summary>
    /// Shows the school calendar event held in cyteRix().calendarEvent, which CalendarActivity
    /// sets before starting this screen. All-day events show dates only.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.NoActionBar", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class EventDetailActivity : Activity, iCyteRixervice
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.event_detail);
                reusables.IsActivityActive = true;
                CalendarEventsInfo calendarEvent = CyteRix.cyteRix().calendarEvent;
                // Timed events add a 12-hour time after the date; both formats use invariant
                // culture, so the month-day order does not follow the device locale.
                string format = calendarEvent.AllDayEvent ? "MM-dd-yyyy" : "MM-dd-yyyy hh:mm tt";
                FindViewById<TextView>(Resource.Id.calendar_event_title).Text = calendarEvent.EventName;
                FindViewById<TextView>(Resource.Id.calendar_from_date).Text = calendarEvent.StartDate.ToString(format, CultureInfo.InvariantCulture);
                FindViewById<TextView>(Resource.Id.calendar_to_date).Text = calendarEvent.EndDate.ToString(format, CultureInfo.InvariantCulture);
                FindViewById<TextView>(Resource.Id.all_day_event_txt).Text = calendarEvent.AllDayEvent ? "Yes" : "No";
                FindViewById<TextView>(Resource.Id.calendar_event_des).Text = calendarEvent.EventSummary;
                FindViewById<Button>(Resource.Id.done_btn).Click += (sender, e) => Finish();
                // Called again in downloadComplete, so the timer restarts on open and on each
                // service answer.
                reusables.TimerReset(this);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            // The token check runs here rather than in OnResume, so it happens when the screen
            // comes back after being stopped, not on its first start.
            insightApplication.activityRestarted(this);
        }

        protected override void OnResume()
        {
            base.OnResume();
            insightApplication.activityResumed();
        }

        protected override void OnPause()
        {
            base.OnPause();
            insightApplication.activityPaused();
        }

        public void downloadComplete(ServiceTag tag)
        {
            reusables.TimerReset(this);
            if (tag == ServiceTag.Login)
            {
                BaseActivity.checkforfourparameters(this);
            }
        }

        /// <summary>
        /// Failed or timed-out token checks leave this screen unchanged; both callbacks are empty.
        /// </summary>
        public void error()
        {
        }

        public void socketError()
        {
        }
    }
}
