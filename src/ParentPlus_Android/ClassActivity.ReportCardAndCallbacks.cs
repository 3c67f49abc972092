/*
 * Filters report-card category averages and scores down to one marking period, switches the grade
 * list between an all-classes expandable view and a single-class list, and keeps an "All Classes"
 * entry at the front of the class spinner only while report-card grades are shown. The static
 * filters read the shared student from CyteRix.cyteRix(). displayRcGrades and ClassSpinnerUpdate
 * share sectionPos and spinnerArrayAdapter, and a negative sectionPos means all classes. Fetch
 * failures hide the progress bar and show an alert, and the lifecycle overrides report resume and
 * pause to insightApplication.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using ParentPlus_Android.Activities;
using VelbeTix;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using static Android.Widget.ExpandableListView;

namespace ParentPlus_Android
{
    public partial class ClassActivity : CommonActivity, iCyteRixervice, NavigationView.IOnNavigationItemSelectedListener
    {

        string current_tag = "";
        string current_menu_option = "";
        string currntTab = "";
        public string markingPeriodNameForHTML = "";
        public static string ALL_CLASSES = "All Classes";
        int lastExpandedPosition = -1;

        public static string progressReportsResultValue = string.Empty;
        private static int ClassesSelectionAPCouresID = 0;

        /// <summary>
        /// MPID arrives as an index into markingPeriods and is matched by that period's
        /// MarkingPeriodId. Null input or no marking periods gives an empty array. A first pass
        /// counts matches and a second pass fills an array of exactly that size, keeping input
        /// order. For example, items with ids 5, 7, 5 and a selected period id of 5 give an array
        /// of two.
        /// </summary>
        public static ScoresCategoryAverageInfo[] CatInfoOnMarkingPeriodId(ScoresCategoryAverageInfo[] catAvgInfo, int MPID)
        {
            if (catAvgInfo == null || CyteRix.cyteRix().student.markingPeriods.Length == 0)
                return new ScoresCategoryAverageInfo[0];

            MPID = CyteRix.cyteRix().student.markingPeriods[MPID].MarkingPeriodId;

            int count = 0;
            foreach (var item in catAvgInfo)
            {
                if (item.MarkingPeriodId == MPID)
                {
                    count++;
                }
            }
            ScoresCategoryAverageInfo[] catinfo = new ScoresCategoryAverageInfo[count];
            // count is reused here as the write index into catinfo.
            count = 0;
            foreach (var item in catAvgInfo)
            {
                if (item.MarkingPeriodId == MPID)
                {
                    catinfo[count] = item;
                    count++;
                }
            }
            return catinfo;
        }

        /// <summary>
        /// A null markingReportCards shows the NO-INFO adapter instead of grades. Exceptions are
        /// passed to generalInsight and are not rethrown.
        /// </summary>
        public void displayRcGrades()
        {
            try
            {
                if (reusables.markingReportCards != null)
                {
                    // The spinner holding exactly one entry per section means "All Classes" is not
                    // in it yet. Inserting it at 0 shifts each class down one place, so the
                    // selection moves to sectionPos + 1. For example, sectionPos 2 selects
                    // position 3, and sectionPos -1 selects position 0, which is "All Classes".
                    if (spinnerArrayAdapter.Count == section_list.Count())
                    {
                        spinnerArrayAdapter.Insert(ALL_CLASSES, 0);
                        spinnerArrayAdapter.NotifyDataSetChanged();
                        int pos = sectionPos + 1;
                        // A negative sectionPos selects the all-classes grade view below; a
                        // chosen class keeps its own sectionPos so its grades are shown.
                        if (sectionPos < 0)
                            sectionPos = -2;
                        courseIds.SetSelection(pos);
                    }
                    // A negative sectionPos uses the expandable all-grades list with
                    // marking-period scroll buttons and heading. Otherwise the flat list shows the
                    // chosen section's report-card grades.
                    if (sectionPos < 0)
                    {
                        listswap(2);
                        AllClsAdpter = new ExpendListAdapter(this, reusables.lastSeenStu, "AllGrades");
                        Exp_list.SetAdapter(AllClsAdpter);
                        MPScrollBtns();
                        updateDynMPHeading();
                    }
                    else
                    {
                        listswap(1);
                        datalist.Adapter = new general_adapter_1(this, sectionPos, "RCGrades", null);
                    }
                    progressBar.Visibility = ViewStates.Gone;
                }
                else
                {
                    List<string> reportData = new List<string>() { GetString(Resource.String.label_reportcard_title), "test" };
                    datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", reportData);
                    progressBar.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// For "RCGrades", "All Classes" is inserted at the front when the spinner has no more
        /// entries than sec_cnt. For any other type it is removed when the spinner has more entries
        /// than sec_cnt.
        /// </summary>
        public void ClassSpinnerUpdate(string type, int sec_cnt)
        {
            try
            {
                if (type == "RCGrades")
                {
                    if (spinnerArrayAdapter.Count <= sec_cnt)
                    {
                        spinnerArrayAdapter.Insert(ALL_CLASSES, 0);
                        spinnerArrayAdapter.NotifyDataSetChanged();
                        int pos = sectionPos + 1;
                        courseIds.SetSelection(pos);
                    }
                }
                else
                {
                    if (spinnerArrayAdapter.Count > sec_cnt)
                    {
                        spinnerArrayAdapter.Remove(ALL_CLASSES);
                        spinnerArrayAdapter.NotifyDataSetChanged();
                        // Views other than report-card grades need a single class, so a negative
                        // sectionPos is clamped to the first class. With "All Classes" removed,
                        // sectionPos is used as the position directly, without the +1 offset.
                        if (sectionPos < 0)
                        {
                            sectionPos = 0;
                        }
                        int pos = sectionPos;
                        courseIds.SetSelection(pos);
                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns nothing. The filtered scores are written to student.studentScoresInfoMPbase,
        /// keeping scores whose MarkingPeriodShort equals the header of the period at index MPID.
        /// With no marking periods the result is empty.
        /// </summary>
        public static void ScoresInfoOnMarkingPeriodId(ScoresInfo[] scroreinfo, int MPID)
        {
            if (CyteRix.cyteRix().student.markingPeriods == null || CyteRix.cyteRix().student.markingPeriods.Length == 0)
            {
                CyteRix.cyteRix().student.studentScoresInfoMPbase = new ScoresInfo[0];
                return;
            }
            string MPhead = CyteRix.cyteRix().student.markingPeriods[MPID].MarkingPeriodHeader;
            CyteRix.cyteRix().student.studentScoresInfoMPbase = (from r in scroreinfo
                                                                         where r.MarkingPeriodShort == MPhead
                                                                         select r).ToArray();
        }

        /// <summary>
        /// Replaces reusables.StudentCourseSkillInfo with a new list holding the skills of the
        /// student's courseSkillInfo.
        /// </summary>
        public void skillsOfSection()
        {
            reusables.StudentCourseSkillInfo = new List<SkillGradeInfo>();
            reusables.StudentCourseSkillInfo.Clear();
            foreach (var item in VelbeTix.CyteRix.cyteRix().student.courseSkillInfo.Skills)
            {
                reusables.StudentCourseSkillInfo.Add(item);
            }
        }

        /// <summary>
        /// error and socketError hide the progress bar before showing the alert, so loading does
        /// not appear to continue behind it.
        /// </summary>
        public void error()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Encountered fault while fetching data. Please try again.");
        }

        public void socketError(string msg)
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", msg);
        }

        public void socketError()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Encountered fault while fetching data. Please try again.");
        }

        /// <summary>
        /// Each lifecycle override calls the base method first and then reports the state change to
        /// insightApplication.
        /// </summary>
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

        /// <summary>
        /// For Navigator Drawer. Invoked when the user selects an option from the navigation drawers options.
        /// </summary>
        public bool OnNavigationItemSelected(IMenuItem menuItem)
        {
            // Every drawer selection only closes the drawer from the start side. Returning true
            // marks the selection as handled.
            FindViewById<DrawerLayout>(Resource.Id._drawer_layout).CloseDrawer(GravityCompat.Start);
            return true;
        }
    }

    /// <summary>
    /// Groups MPDetails file records under a marking-period name.
    /// </summary>
    public class FilteredMPData
    {
        public string MPName { get; set; }
        public List<MPDetails> MPDetails { get; set; }
    }
    public class MPDetails
    {
        public DateTime DateModified { get; set; }
        public string FileName { get; set; }

        public string FilePath { get; set; }
    }
}
