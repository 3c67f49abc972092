/*
 * Serves the rows of one lesson-plan list, or of a single placeholder row, chosen by the tag
 * passed to the constructor. Count and GetView branch on the same tag strings and index the same
 * arrays on CyteRix.cyteRix().student, so for a matching tag the row count and the rows come from
 * one array. For "LessonPlanUits", reusables.currentUnitId selects which unit's lessons are used.
 * GetView inflates a new view on every call instead of reusing convertView. Exceptions are logged
 * through reusables.generalInsight rather than thrown, so a failing row comes back partly filled
 * or null.
 */
using Android.App;
using Android.Graphics;
using Android.InputMethodServices;
using Android.Views;
using Android.Widget;
using VelbeTix;
using System;
using System.Reflection;

namespace ParentPlus_Android
{
    /// <summary>
    /// Adapter for the lesson-plan detail lists, chosen by the tag string. It holds no data itself
    /// and reads each row straight from CyteRix.cyteRix().student on every call.
    /// </summary>
    public class lessonplandetailadapter : BaseAdapter
    {
        Activity _activity;
        string _tag;
        /// <summary>
        /// Holds the count from the latest Count call. A tag that matches no branch, or a lookup
        /// that throws, leaves it at its previous value, which is 0 at first.
        /// </summary>
        int cnt;
        /// <summary>
        /// The tag must equal "LessonActivity", "LessonDigRes", "LessonSKST", "LessonPlanUits" or
        /// "NO-INFO" exactly; == compares strings ordinally and case-sensitively.
        /// </summary>
        public lessonplandetailadapter(Activity context, string arg_tag)
        {
            _activity = context;
            _tag = arg_tag;
        }
        public override int Count
        {
            get
            {
                try
                {
                    // Array lengths are read again on every Count call, so the count follows
                    // whatever arrays CyteRix holds at that moment.
                    if (_tag == "LessonActivity")
                    {
                        cnt = CyteRix.cyteRix().student.lessonActivityInfo.Length;
                    }
                    else if (_tag == "LessonDigRes")
                    {
                        cnt = CyteRix.cyteRix().student.lessonDigitalResourcesInfo.Length;
                    }
                    else if (_tag == "LessonSKST")
                    {
                        cnt = CyteRix.cyteRix().student.lessonStandardsInfo.Length;
                    }
                    else if (_tag == "LessonPlanUits")
                    {
                        // Uses the Lessons of the unit at reusables.currentUnitId. A missing unit
                        // throws, the exception is logged, and cnt keeps its old value.
                        cnt = CyteRix.cyteRix().student.unitAndLessonPlanNameInfo[reusables.currentUnitId].Lessons.Length;
                    }
                    else if (_tag == "NO-INFO")
                    {
                        // The placeholder list always has exactly one row, which carries the "No
                        // data to display." note.
                        cnt = 1;
                    }
                }
                catch (Exception ex)
                {
                    reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
                }
                return cnt;
            }
        }

        /// <summary>
        /// Returns the position itself, converted to a Java object, not a data item. Row data is
        /// read by position from CyteRix instead.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = null;
            try
            {
                // Units use their own row layout. Every other tag, NO-INFO included, first
                // inflates the shared detail layout.
                if (_tag == "LessonPlanUits")
                {
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.lp_units_layout, parent, false);
                    // The layout's Tag stores the row position, so code holding the view can map
                    // it back to a lesson index.
                    view.FindViewById<RelativeLayout>(Resource.Id.uLnamLayout).Tag = position;
                    view.FindViewById<TextView>(Resource.Id.uName).Text = CyteRix.cyteRix().student.unitAndLessonPlanNameInfo[reusables.currentUnitId].Lessons[position].LessonName;
                }
                else
                {
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.lp_details_layout, parent, false);
                    var parentView = (View)view.FindViewById<RelativeLayout>(Resource.Id.truncLayout);
                    var arrow = parentView.FindViewById<ImageView>(Resource.Id.a2);
                    // When RegisteredSchool equals "MIS", the arrow in the detail row shows a
                    // different image. Any other value, null included, gets the default arrow.
                    if(reusables.RegisteredSchool=="MIS")
                    {
                        arrow.SetImageResource(Resource.Drawable.ic_public_black_24dp);
                    }
                    else
                    {
                        arrow.SetImageResource(Resource.Drawable.feedback_panel_arrow);
                    }
                    // As with units, the row position goes into the detail layout's Tag.
                    parentView.Tag = position;
                }
                // The three detail tags fill the same three text views of lp_details_layout. Each
                // view is hidden when its value is null or empty, so a missing field leaves no
                // blank line.
                if (_tag == "LessonActivity")
                {
                    try
                    {
                        TextView tv_AT = view.FindViewById<TextView>(Resource.Id.bh);
                        if (CyteRix.cyteRix().student.lessonActivityInfo[position].ActivityType != null && CyteRix.cyteRix().student.lessonActivityInfo[position].ActivityType.Length != 0)
                        {
                            tv_AT.Visibility = ViewStates.Visible;
                            tv_AT.Text = CyteRix.cyteRix().student.lessonActivityInfo[position].ActivityType;
                        }
                        else
                        {
                            tv_AT.Visibility = ViewStates.Gone;
                        }
                        TextView tv_AD = view.FindViewById<TextView>(Resource.Id.bn);

                        // A due date is shown as two-digit month, two-digit day and four-digit
                        // year, joined by dashes. Without one, the date view is hidden.
                        if (CyteRix.cyteRix().student.lessonActivityInfo[position].DueDate != null)
                        {
                            tv_AD.Visibility = ViewStates.Visible;
                            DateTime dateValue = CyteRix.cyteRix().student.lessonActivityInfo[position].DueDate == null ? DateTime.Now :
                            CyteRix.cyteRix().student.lessonActivityInfo[position].DueDate.Value;
                            String dateformat = "MM-dd-yyyy";
                            tv_AD.Text = CyteRix.cyteRix().student.lessonActivityInfo[position].DueDate == null ? "" : dateValue.ToString(dateformat);
                        }
                        else
                        {
                            tv_AD.Visibility = ViewStates.Gone;
                        }

                        TextView tv_ACTDES = view.FindViewById<TextView>(Resource.Id.bo);
                        if (CyteRix.cyteRix().student.lessonActivityInfo[position].ActivityDescription != null && CyteRix.cyteRix().student.lessonActivityInfo[position].ActivityDescription.Length != 0)
                        {
                            tv_ACTDES.Visibility = ViewStates.Visible;
                            tv_ACTDES.Text = CyteRix.cyteRix().student.lessonActivityInfo[position].ActivityDescription;
                        }
                        else
                        {
                            tv_ACTDES.Visibility = ViewStates.Gone;
                        }

                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }

                }
                if (_tag == "LessonDigRes")
                {
                    try
                    {
                        TextView tv_DRN = view.FindViewById<TextView>(Resource.Id.bh);
                        if (CyteRix.cyteRix().student.lessonDigitalResourcesInfo[position].ResourceName != null && CyteRix.cyteRix().student.lessonDigitalResourcesInfo[position].ResourceName.Length !=0 )
                        {
                            tv_DRN.Visibility = ViewStates.Visible;
                            tv_DRN.Text = CyteRix.cyteRix().student.lessonDigitalResourcesInfo[position].ResourceName;
                        }
                        else
                        {
                            tv_DRN.Visibility = ViewStates.Gone;
                        }
                        TextView tv_DRD = view.FindViewById<TextView>(Resource.Id.bn);
                        // Digital resources have no date, so the second text view is hidden for
                        // every resource row.
                        tv_DRD.Visibility = ViewStates.Gone;
                        TextView tv_DDERS = view.FindViewById<TextView>(Resource.Id.bo);
                        if (CyteRix.cyteRix().student.lessonDigitalResourcesInfo[position].ResourceDescription != null && CyteRix.cyteRix().student.lessonDigitalResourcesInfo[position].ResourceDescription.Length != 0)
                        {
                            tv_DDERS.Visibility = ViewStates.Visible;
                            tv_DDERS.Text = CyteRix.cyteRix().student.lessonDigitalResourcesInfo[position].ResourceDescription;
                        }
                        else
                        {
                            tv_DDERS.Visibility = ViewStates.Gone;
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                }
                if (_tag == "LessonSKST")
                {
                    try
                    {
                        TextView tv_SC = view.FindViewById<TextView>(Resource.Id.bh);
                        // Standards fill all three views, from Code, Name and Description, and
                        // hide each one that is null or empty.
                        if (CyteRix.cyteRix().student.lessonStandardsInfo[position].Code != null && CyteRix.cyteRix().student.lessonStandardsInfo[position].Code.Length != 0)
                        {
                            tv_SC.Visibility = ViewStates.Visible;
                            tv_SC.Text = CyteRix.cyteRix().student.lessonStandardsInfo[position].Code;
                        }
                        else
                        {
                            tv_SC.Visibility = ViewStates.Gone;
                        }
                        TextView tv_CS = view.FindViewById<TextView>(Resource.Id.bn);
                        if (CyteRix.cyteRix().student.lessonStandardsInfo[position].Name != null && CyteRix.cyteRix().student.lessonStandardsInfo[position].Name.Length != 0)
                        {
                            tv_CS.Visibility = ViewStates.Visible;
                            tv_CS.Text = CyteRix.cyteRix().student.lessonStandardsInfo[position].Name;
                        }
                        else
                        {
                            tv_CS.Visibility = ViewStates.Gone;
                        }
                        TextView tv_SCT = view.FindViewById<TextView>(Resource.Id.bo);
                        if (CyteRix.cyteRix().student.lessonStandardsInfo[position].Description != null && CyteRix.cyteRix().student.lessonStandardsInfo[position].Description.Length != 0)
                        {
                            tv_SCT.Visibility = ViewStates.Visible;
                            tv_SCT.Text = CyteRix.cyteRix().student.lessonStandardsInfo[position].Description;
                        }
                        else
                        {
                            tv_SCT.Visibility = ViewStates.Gone;
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                }
                // Replaces the detail view inflated above with note_layout, so only the
                // placeholder text appears.
                if (_tag == "NO-INFO")
                {
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.note_layout, parent, false);
                    view.FindViewById<TextView>(Resource.Id.n).Text = "No data to display.";
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }

            return view;
        }
        /// <summary>
        /// Uses the invariant culture, so the result is month-day-year with dashes whatever the
        /// device locale. GetView formats its due dates inline with the current culture instead.
        /// </summary>
        public string dateConverter(DateTime dateVal)
        {
            return dateVal.ToString("MM-dd-yyyy", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
