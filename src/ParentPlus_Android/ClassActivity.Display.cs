/*
 * Builds a horizontal row of radio-button tabs and, when a tab is tapped, picks what to load from
 * the current menu option and the tab's tag. Most loaders follow one pattern: show the progress
 * bar, check reachability, then start a VelbeTix download service with this activity passed in, or
 * hide the bar and show a network alert. Some loaders (daily attendance, links, files) skip the
 * download when the shared student object already holds the data and call downloadComplete
 * directly, so cached and fresh data are rendered by the same path. The methods share activity
 * state: section_list and sectionPos pick the class section, current_tag and current_menu_option
 * pick the branch, and the reusables fields carry navigation mode and marking-period ids.
 * Downloaded files are opened in another app through an ActionView intent, with a MIME type taken
 * from the file extension and a FileProvider URI on Android 7.0 and later.
 */
using System;
using VelbeTix;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Java.IO;
using ParentPlus_Android.Activities;
using ParentPlus_Android.Adapter;

namespace ParentPlus_Android
{
    public partial class ClassActivity : CommonActivity, VelbeTix.iCyteRixervice
    , NavigationView.IOnNavigationItemSelectedListener
    {
        /// <summary>
        /// Rebuilds the tab row from list, using tag[i] as each tab's tag. tag must have at least
        /// as many entries as list, or indexing throws and the catch leaves only the tabs added so
        /// far. swaptype is captured by every click handler and passed to listswap on each tap.
        /// </summary>
        public void TabDesign(string[] list, int swaptype, string[] tag)
        {
            try
            {
                RadioGroup rg = (RadioGroup)FindViewById(Resource.Id._rdg_nav_menu);
                View rbHori = (HorizontalScrollView)FindViewById(Resource.Id.groupLayoutRadioScroller);
                rbHori.Background = null;
                rbHori.SetPadding(0, 0, 0, 0);
                rg.SetPadding(0, 0, 0, 0);
                FindViewById<LinearLayout>(Resource.Id._llScoresLayout).SetPadding(0, 0, 0, 0);
                // Existing tabs are removed first, so calling this again replaces the row instead
                // of appending to it.
                rg.RemoveAllViews();
                int counter = 0;
                DisplayMetrics metrics = Resources.DisplayMetrics;
                int width = metrics.WidthPixels;
                // width stays in raw pixels for the equal-share split below, while px_width is the
                // ConvertPixelsToDp result that the estimated text width is compared against.
                int px_width = ConvertPixelsToDp(metrics.WidthPixels);

                float width_allow = width;
                Paint p = new Paint();
                float ref_width = 0;
                // Estimates the total row width as the measured text of every label plus fixed
                // padding per tab: 30 in progress-report mode, 50 otherwise. For example, three
                // labels measuring 60, 80 and 100 in the general mode give 240 + 150 = 390.
                for (var j = 0; j < list.Count(); j++)
                {
                    if (reusables.handlingProgressReportNavigation == "PROGRESSREPORTS")
                    {
                        ref_width = ref_width + p.MeasureText(list[j]) + 30;
                    }
                    else
                    {
                        ref_width = ref_width + p.MeasureText(list[j]) + 50;
                    }
                }
                bool allowDynamicWidth = false;
                // If the estimate fits, each tab gets an equal share of the full pixel width
                // instead. For example, a width of 1080 with 4 tabs gives 270 per tab. Otherwise
                // the tabs keep their layout's own width and the row scrolls horizontally.
                if (ref_width < px_width)
                {
                    ref_width = width_allow / list.Count();
                    allowDynamicWidth = true;
                }

                foreach (string listItem in list)
                {
                    RadioButton rb;
                    // Progress-report mode inflates a different button layout. Both layouts expose
                    // the button under the same id.
                    if (reusables.handlingProgressReportNavigation == "PROGRESSREPORTS")
                    {
                        var v = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.general_rdobutton_pr, null);
                        rb = (RadioButton)v.FindViewById(Resource.Id.rocumented_name);
                    }
                    else
                    {
                        var v = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.general_rdobutton, null);
                        rb = (RadioButton)v.FindViewById(Resource.Id.rocumented_name);
                    }
                    rb.Text = listItem;
                    rb.Tag = tag[counter];
                    // Ids are assigned in list order starting at 1000, so the third tab gets 1002.
                    rb.Id = 1000 + counter;
                    if (allowDynamicWidth)
                    {
                        RadioGroup.LayoutParams _params = new RadioGroup.LayoutParams(System.Convert.ToInt32(ref_width), ViewGroup.LayoutParams.MatchParent);
                        rb.LayoutParameters = _params;
                    }
                    // The handler runs only on a user tap. Setting Checked in code further down
                    // does not raise Click, so building the row loads no content by itself.
                    rb.Click += (sender, e) =>
                    {
                        reusables.TimerReset(this);
                        if (nav_drawer.IsDrawerOpen((int)GravityFlags.Start))
                        {

                            nav_drawer.CloseDrawers();
                        }
                        reusables.TimerReset(this);

                        RadioButton selectedNavMenu = (RadioButton)sender;
                        // Centres the tapped tab in the scroller. For example, Left 600, Width 200
                        // and screen_widthinDP 1080 give 600 - 540 + 100 = 160.
                        int scrollOffset = selectedNavMenu.Left
                                           - screen_widthinDP / 2
                                           + selectedNavMenu.Width / 2;
                        rbHori.ScrollTo(scrollOffset, 0);
                        var tagName = selectedNavMenu.Tag.ToString();
                        // current_tag is updated before listswap and the loaders run, because the
                        // Progress Reports branch below reads current_tag rather than tagName.
                        current_tag = tagName;
                        selectedNavMenu.Checked = true;
                        listswap(swaptype);
                        if (current_menu_option == "Reportcard")
                        {
                            if (section_list != null)
                            {
                                // The spinner is refreshed only when there is at least one section
                                // and its adapter already exists.
                                var totMP = section_list.Count;
                                if (totMP > 0)
                                    if (spinnerArrayAdapter != null)
                                        ClassSpinnerUpdate(tagName, totMP);
                                // Shows the no-information row when there are no sections, or when
                                // reusables.markingReportCards is null. The comments tab is the
                                // one exception to the second condition.
                                if (totMP == 0 || (reusables.markingReportCards == null && tagName != "RCComments"))
                                {
                                    List<string> _error = new List<string> { GetString(Resource.String.yourChildHasNoInfo), "test" };
                                    datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", _error);
                                    progressBar.Visibility = ViewStates.Gone;
                                }
                                else
                                {
                                    if (tagName == "RCGrades")
                                    {
                                        progressBar.Visibility = ViewStates.Visible;
                                        displayRcGrades();
                                    }
                                    else if (tagName == "RCSkills")
                                    {
                                        progressBar.Visibility = ViewStates.Visible;
                                        // Skills set currentMPId to 0 and narratives set it to -1,
                                        // in each case before their downloads start.
                                        reusables.currentMPId = 0;
                                        if (VelbeTix.Common.isReachable())
                                        {
                                            var downloadTask = new VelbeTix.CourseSevice(VelbeTix.ServiceTag.ReportCardSkills, this);
                                            downloadTask.downloadSkillGrades(section_list[sectionPos]);
                                        }
                                        else
                                        {
                                            progressBar.Visibility = ViewStates.Gone;
                                            reusables.ShowNetworkAlertMessage(this);
                                        }
                                    }
                                    else if (tagName == "RCNarratives")
                                    {
                                        reusables.currentMPId = -1;
                                        if (VelbeTix.Common.isReachable())
                                        {
                                            var downloadTask = new VelbeTix.CourseSevice(VelbeTix.ServiceTag.Narrative, this);
                                            // The same section is passed for both of the first two
                                            // arguments, together with the literal "course".
                                            downloadTask.downloadNarratives(section_list[sectionPos], section_list[sectionPos], "course");
                                        }
                                        else
                                        {
                                            progressBar.Visibility = ViewStates.Gone;
                                            reusables.ShowNetworkAlertMessage(this);
                                        }
                                    }
                                    else if (tagName == "RCComments")
                                    {
                                        DisplayComments();
                                    }
                                }
                            }
                            else
                            {
                                List<string> _error = new List<string> { GetString(Resource.String.yourChildHasNoInfo), "test" };
                                datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", _error);
                                progressBar.Visibility = ViewStates.Gone;
                            }
                        }
                        else if (current_menu_option == "Classes")
                        {
                            // Links and files call listswap(5), while every other Classes tab
                            // calls listswap(1). This runs after the listswap(swaptype) call
                            // above, so the later call decides the final list mode.
                            current_tag = tagName;
                            // This branch and the Progress Reports branch treat a null section_list
                            // like an empty one, as the report card branch and the final
                            // branch do.
                            if (section_list == null || section_list.Count == 0)
                            {
                                listswap(1);
                                List<string> _error = new List<string> { GetString(Resource.String.yourChildHasNoInfo), "test" };
                                datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", _error);
                                progressBar.Visibility = ViewStates.Gone;
                            }
                            else if (tagName == "CLSSummary" || tagName == "CLSAlerts")
                            {
                                listswap(1);
                                showClasses();
                            }
                            else if (tagName == "CLSLinks")
                            {
                                listswap(5);
                                showLinks();
                            }
                            else if (tagName == "CLSFiles")
                            {
                                listswap(5);
                                showFiles();
                            }
                            else if (tagName == "CLSHW")
                            {
                                listswap(1);
                                showHomeWork();
                            }
                            else if (tagName == "CLSScores")
                            {
                                // Scores always start from the current-year marking period,
                                // whatever period was selected before.
                                reusables.currentMPId = reusables.CurrentYearMpId;
                                listswap(1);
                                showScores();
                            }
                            else if (tagName == "CLSPATT")
                            {
                                listswap(1);
                                ShowPeriodAtt();
                            }
                        }
                        else if (current_menu_option == "Progress Reports")
                        {
                            // The bar is shown before the empty-list check, and the empty case
                            // hides it again.
                            progressBar.Visibility = ViewStates.Visible;
                            if (section_list == null || section_list.Count == 0)
                            {
                                listswap(1);
                                List<string> _error = new List<string> { GetString(Resource.String.yourChildHasNoInfo), "test" };
                                datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", _error);
                                progressBar.Visibility = ViewStates.Gone;
                            }
                            else
                            {
                                // PReports loads the report for the selected section, while
                                // CPReports loads the combined report for the whole student.
                                if (current_tag == "PReports")
                                    ProgressReportDataDisplay(section_list[sectionPos]);
                                else if (current_tag == "CPReports")
                                    CombindProgressReportDataDisplay();
                            }
                        }
                        else
                        {
                            // Every other menu option counts as "no score" when section_list is
                            // null or empty, or when the student has no marking periods. Any of
                            // these shows the no-information row instead of starting a download.
                            bool hasScore = true;
                            if (section_list != null)
                            {
                                if (section_list.Count == 0)
                                    hasScore = false;
                                else if (VelbeTix.CyteRix.cyteRix().student.markingPeriods == null)
                                    hasScore = false;
                                else if (VelbeTix.CyteRix.cyteRix().student.markingPeriods.Count() == 0)
                                    hasScore = false;
                            }
                            else
                            {
                                hasScore = false;
                            }
                            if (!hasScore)
                            {
                                List<string> _error = new List<string> { GetString(Resource.String.yourChildHasNoInfo), "test" };
                                datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", _error);
                                progressBar.Visibility = ViewStates.Gone;
                            }
                            else
                            {
                                // Category averages and section scores start their download, then
                                // set currentMPId to the current year and call MpscrollBtns(0).
                                // Both steps happen only when the device is reachable.
                                if (tagName == "CatAvg")
                                {
                                    if (VelbeTix.Common.isReachable())
                                    {
                                        var downloadTask = new VelbeTix.CourseSevice(VelbeTix.ServiceTag.ScoreCategoryAverage, this);
                                        downloadTask.downloadScoresCategoryAverage(section_list[sectionPos]);
                                        reusables.currentMPId = reusables.CurrentYearMpId;
                                        MpscrollBtns(0);
                                    }
                                    else
                                    {
                                        progressBar.Visibility = ViewStates.Gone;
                                        reusables.ShowNetworkAlertMessage(this);
                                    }
                                }
                                else if (tagName == "SectionScores")
                                {
                                    // scoreProgressHandling is cleared before the scores download
                                    // starts.
                                    scoreProgressHandling = false;
                                    if (VelbeTix.Common.isReachable())
                                    {
                                        var downloadTask = new VelbeTix.CourseSevice(VelbeTix.ServiceTag.Scores, this);
                                        downloadTask.downloadSectionScore(section_list[sectionPos]);
                                        reusables.currentMPId = reusables.CurrentYearMpId;
                                        MpscrollBtns(0);
                                    }
                                    else
                                    {
                                        progressBar.Visibility = ViewStates.Gone;
                                        reusables.ShowNetworkAlertMessage(this);
                                    }
                                }
                                else if (tagName == "LiveNarratives")
                                {
                                    // Live narratives reset the marking period and call
                                    // MpscrollBtns(0) before the service call, and no reachability
                                    // check is made here.
                                    reusables.currentMPId = reusables.CurrentYearMpId;
                                    MpscrollBtns(0);
                                    LiveNarrativesService();
                                }
                                else
                                {
                                    // Any other tag falls back to downloading section grades
                                    // through StudentsService rather than CourseSevice.
                                    if (VelbeTix.Common.isReachable())
                                    {
                                        var downloadTask = new VelbeTix.StudentsService(VelbeTix.ServiceTag.StudentProgress, this);
                                        downloadTask.downloadSectionGrades(section_list[sectionPos]);
                                    }
                                    else
                                    {
                                        progressBar.Visibility = ViewStates.Gone;
                                        reusables.ShowNetworkAlertMessage(this);
                                    }
                                }
                            }
                        }
                    };
                    // Only the first tab starts checked.
                    if (counter == 0)
                    {
                        rb.Checked = true;
                    }
                    // current_tag is set from the first element of the tags field on every pass,
                    // not from the tag parameter.
                    current_tag = tags[0];
                    // Adding at index counter keeps the tabs in list order.
                    rg.AddView(rb, counter);
                    counter++;
                }
            }
            catch (Exception exe)
            {
                // Failures are only reported with the class and method name. The row keeps
                // whatever tabs were added before the exception.
                reusables.generalInsight(exe, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Starts the homework download for the selected section. An out-of-range sectionPos throws
        /// at the indexer and ends in the catch.
        /// </summary>
        public void showHomeWork()
        {
            try
            {
                if (VelbeTix.Common.isReachable())
                {
                    progressBar.Visibility = ViewStates.Visible;
                    var downloadTask = new VelbeTix.CourseSevice(VelbeTix.ServiceTag.StudentHWInfo, this);
                    downloadTask.downloadHomeworkInformation(section_list[(sectionPos)]);
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this);
                }
            }
            catch (Exception exe)
            {
                reusables.generalInsight(exe, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Prepares the expandable progress-report view, then requests the report for this student
        /// and the given value.
        /// </summary>
        private void ProgressReportDataDisplay(int PRData)
        {
            try
            {
                // Clearing the navigation mode means the next TabDesign call uses the general
                // button layout and the 50-unit padding estimate.
                reusables.handlingProgressReportNavigation = "";
                datalist.Visibility = ViewStates.Gone;
                scoresSpinner.Visibility = ViewStates.Visible;
                Exp_ProgressReport.Visibility = ViewStates.Visible;
                // The old adapter is removed so rows from a previous report are not shown while
                // the new one loads.
                Exp_ProgressReport.SetAdapter((IExpandableListAdapter)null);
                // The indicator bounds start 100 past screen_widthinDP, which places the group
                // indicator beyond that width.
                Exp_ProgressReport.SetIndicatorBoundsRelative(screen_widthinDP + 100, 0);
                if (VelbeTix.Common.isReachable())
                {
                    var downloadTask = new VelbeTix.CourseSevice(VelbeTix.ServiceTag.ProgressReportsService, this);
                    downloadTask.GetProgressReportsDetails(this.student_ID, PRData);
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this);
                }
            }
            catch (Exception exe)
            {
                if (progressBar != null)
                    progressBar.Visibility = ViewStates.Gone;
                reusables.generalInsight(exe, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Same preparation as ProgressReportDataDisplay, except the score spinner is hidden and
        /// the request needs only student_ID.
        /// </summary>
        private void CombindProgressReportDataDisplay()
        {
            try
            {
                reusables.handlingProgressReportNavigation = "";
                datalist.Visibility = ViewStates.Gone;
                scoresSpinner.Visibility = ViewStates.Gone;
                Exp_ProgressReport.Visibility = ViewStates.Visible;
                Exp_ProgressReport.SetAdapter((IExpandableListAdapter)null);
                Exp_ProgressReport.SetIndicatorBoundsRelative(screen_widthinDP + 100, 0);
                if (VelbeTix.Common.isReachable())
                {
                    var downloadTask = new VelbeTix.CourseSevice(VelbeTix.ServiceTag.CombinedProgressReportsService, this);
                    downloadTask.GetCombinedReportsDetails(this.student_ID);
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this);
                }
            }
            catch (Exception exe)
            {
                if (progressBar != null)
                    progressBar.Visibility = ViewStates.Gone;
                reusables.generalInsight(exe, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Daily attendance is downloaded only when the shared student object has none yet.
        /// Otherwise downloadComplete is called at once with the same tag a finished download would
        /// use.
        /// </summary>
        public void ShowDailyATT()
        {
            try
            {

                progressBar.Visibility = ViewStates.Visible;
                if (VelbeTix.CyteRix.cyteRix().student.attendance == null)
                {
                    // Stores the student at reusables.lastSeenStu on the shared student object
                    // before the download starts. An index past the end of the array throws and is
                    // caught below.
                    StudentInfo[] students = VelbeTix.CyteRix.cyteRix().getStudents();
                    VelbeTix.CyteRix.cyteRix().student.studentInfo = students[reusables.lastSeenStu];
                    if (VelbeTix.Common.isReachable())
                    {
                        VelbeTix.AttendanceService downloadTask = new VelbeTix.AttendanceService(VelbeTix.ServiceTag.StudentAttendance, this);
                        downloadTask.downloadStudentAttendance();
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowNetworkAlertMessage(this);
                    }
                }
                else
                {
                    downloadComplete(VelbeTix.ServiceTag.StudentAttendance);
                }
            }
            catch (Exception exe)
            {
                if (progressBar != null)
                    progressBar.Visibility = ViewStates.Gone;
                reusables.generalInsight(exe, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Unlike daily attendance, period attendance has no cache check. It always resets
        /// studentInfo from lastSeenStu and downloads again when reachable.
        /// </summary>
        public void ShowPeriodAtt()
        {
            try
            {
                progressBar.Visibility = ViewStates.Visible;
                StudentInfo[] students = VelbeTix.CyteRix.cyteRix().getStudents();
                VelbeTix.CyteRix.cyteRix().student.studentInfo = students[reusables.lastSeenStu];

                if (VelbeTix.Common.isReachable())
                {
                    VelbeTix.AttendanceService downloadTask = new VelbeTix.AttendanceService(VelbeTix.ServiceTag.PeriodAttendance, this);
                    downloadTask.downloadPeriodAttendance();
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this);
                }
            }
            catch (Exception exe)
            {
                reusables.generalInsight(exe, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }


        }

        public void showScores()
        {
            try
            {
                // A restriction list takes precedence over every other check. Its custom message
                // is shown when present, otherwise a fixed restriction text, and the method
                // returns without downloading.
                if (VelbeTix.CyteRix.cyteRix().restrictionListInfo != null)
                {
                    if (VelbeTix.CyteRix.cyteRix().restrictionListInfo.CustomMessage != null)
                    {
                        List<string> _error = new List<string> { VelbeTix.CyteRix.cyteRix().restrictionListInfo.CustomMessage };
                        datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "RESTRICTION-LIST", _error);
                    }
                    else
                    {
                        List<string> _error = new List<string> { "Your account has been restricted. Please contact your school’s administration for more information." };
                        datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "RESTRICTION-LIST", _error);
                    }
                    progressBar.Visibility = ViewStates.Gone;
                    return;
                }

                // A gradevalidated value of "fail" and a null or empty marking-period array both
                // lead to the same no-information row.
                if (reusables.gradevalidated == "fail")
                {
                    List<string> _error = new List<string> { GetString(Resource.String.yourChildHasNoInfo), "test" };
                    datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", _error);
                    progressBar.Visibility = ViewStates.Gone;
                }
                else if (VelbeTix.CyteRix.cyteRix().student.markingPeriods == null || VelbeTix.CyteRix.cyteRix().student.markingPeriods.Length == 0)
                {
                    List<string> _error = new List<string> { GetString(Resource.String.yourChildHasNoInfo), "test" };
                    datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", _error);
                    progressBar.Visibility = ViewStates.Gone;
                }
                else
                {
                    progressBar.Visibility = ViewStates.Visible;
                    if (VelbeTix.Common.isReachable())
                    {
                        // Uses the same Scores service and call as the SectionScores tab, but does
                        // not touch currentMPId or the marking-period buttons.
                        var downloadTask = new VelbeTix.CourseSevice(VelbeTix.ServiceTag.Scores, this);
                        downloadTask.downloadSectionScore(section_list[sectionPos]);
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowNetworkAlertMessage(this);
                    }
                }

            }
            catch (Exception exe)
            {
                reusables.generalInsight(exe, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        public void showLinks()
        {
            try
            {
                // Links already on the student object are rendered directly through
                // downloadComplete. Otherwise they are downloaded for the selected section.
                if (VelbeTix.CyteRix.cyteRix().student.ClassesLinksFolderInfo != null)
                {
                    downloadComplete(VelbeTix.ServiceTag.ClassesLinksFolderInfo);
                }
                else
                {
                    progressBar.Visibility = ViewStates.Visible;
                    if (VelbeTix.Common.isReachable())
                    {
                        var downloadTask = new VelbeTix.CourseSevice(VelbeTix.ServiceTag.ClassesLinksFolderInfo, this);
                        downloadTask.downloadClassesLinksFoldersInformation(section_list[sectionPos]);
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowNetworkAlertMessage(this);
                    }
                }
            }
            catch (Exception exe)
            {
                reusables.generalInsight(exe, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        public void showFiles()
        {
            try
            {
                // Same cache-or-download pattern as showLinks, keyed on the all-folders data.
                if (VelbeTix.CyteRix.cyteRix().student.ClassesAllFolderInfo != null)
                {
                    downloadComplete(VelbeTix.ServiceTag.ClassesAllFolderInfo);
                }
                else
                {
                    progressBar.Visibility = ViewStates.Visible;
                    if (VelbeTix.Common.isReachable())
                    {
                        var downloadTask = new VelbeTix.CourseSevice(VelbeTix.ServiceTag.ClassesAllFolderInfo, this);
                        downloadTask.downloadClassesAllFoldersInformation(section_list[sectionPos]);
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowNetworkAlertMessage(this);
                    }
                }
            }
            catch (Exception exe)
            {
                reusables.generalInsight(exe, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Loads class information for the selected section with the "CONTACT" argument.
        /// </summary>
        public void showClasses()
        {
            try
            {

                progressBar.Visibility = ViewStates.Visible;
                // A sectionPos outside section_list hides the bar and returns without any message.
                // A null section_list throws here and ends in the catch.
                if (sectionPos >= section_list.Count() || sectionPos < 0)
                {
                    progressBar.Visibility = ViewStates.Gone;
                    return;
                }
                if (VelbeTix.Common.isReachable())
                {
                    var downloadTask = new VelbeTix.CourseSevice(VelbeTix.ServiceTag.Classes, this);
                    downloadTask.downloadClassesInformation(section_list[sectionPos], "CONTACT");
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this);
                }
            }
            catch (Exception exe)
            {
                reusables.generalInsight(exe, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Opens a file already listed in currentFiles. Nothing happens except hiding the progress
        /// bar when currentFiles is null or no entry matches.
        /// </summary>
        public void openFileNew(string filename)
        {
            try
            {
                if (currentFiles != null)
                {
                    // The match is a substring test, so the first entry containing filename
                    // anywhere is used. For example, "a.pdf" also matches an entry ending in
                    // "data.pdf".
                    string savedFile = currentFiles.FirstOrDefault(stringToCheck => stringToCheck.Contains(filename));
                    if (savedFile != null)
                    {
                        // Set message as Found and hide loader to identify which file got downloaded
                        if (popupWindow_layout != null)
                        {
                            // The popup row is looked up by a tag equal to filename. Its state
                            // text becomes "Found" and its loader is hidden.
                            RelativeLayout selectedFile_Layout = (RelativeLayout)popupWindow_layout.FindViewWithTag(filename);
                            selectedFile_Layout.FindViewById<TextView>(Resource.Id._tFState).Text = "Found";
                            (selectedFile_Layout.FindViewById<RelativeLayout>(Resource.Id._rlFSyncLoader)).Visibility = ViewStates.Gone;
                        }

                        Android.Net.Uri uri_path;
                        // The name is appended to the external files directory path with no
                        // separator added, so filename must begin with one to land inside that
                        // directory.
                        Java.IO.File file = new Java.IO.File(GetExternalFilesDir(null).AbsolutePath + filename);
                        Intent intent = new Intent(Intent.ActionView);
                        string extension = "application/*";
                        // The MIME type comes from the text after the last dot, in lower case.
                        // "Notes.PDF" gives "pdf" and so application/pdf. A name with no dot makes
                        // LastIndexOf return -1, so the whole name is tested and falls to the
                        // default.
                        switch (filename.Substring(filename.LastIndexOf(".") + 1).ToLower())
                        {
                            case "zip":
                                extension = "application/zip";
                                break;
                            case "gif":
                            case "jpg":
                            case "jpeg":
                            case "png":
                                extension = "image/*";
                                break;
                            case "txt":
                            case "rtf":
                            case "cfg":
                            case "csv":
                            case "conf":
                            case "rc":
                                extension = "text/plain";
                                break;
                            case "htm":
                            case "html":
                                extension = "text/html";
                                break;
                            case "pdf":
                                extension = "application/pdf";
                                break;
                            default:
                                extension = "application/*";
                                break;
                        }

                        if (Build.VERSION.SdkInt < BuildVersionCodes.N)
                        {
                            uri_path = Android.Net.Uri.FromFile(file);

                        }
                        else
                        {
                            uri_path = Android.Support.V4.Content.FileProvider.GetUriForFile(this, (PackageName + ".fileprovider"), file);

                        }
                        intent.SetDataAndType(uri_path, extension);
                        // These flags give the receiving app access to the content URI. If no app
                        // handles the type, StartActivity throws and the catch hides the bar.
                        intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                        intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                        StartActivity(intent);
                    }

                }
                // The bar is hidden whether or not a file was opened.
                progressBar.Visibility = ViewStates.Gone;
            }
            catch (Exception exe)
            {
                if (progressBar != null)
                    reusables.generalInsight(exe, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                progressBar.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Opens the file at a full path, but only while reusables holds a LinkedFileStatus list
        /// and a LinkedFilerefNumber above zero. Otherwise it just hides the progress bar.
        /// </summary>
        public void openFile(string path)
        {
            try
            {
                if (reusables.LinkedFileStatus != null && reusables.LinkedFilerefNumber > 0)
                {
                    var __referenceNumber = reusables.LinkedFileStatus.Find(r => r.ID == reusables.LinkedFilerefNumber);
                    if (popupWindow_layout != null)
                    {
                        // Hides the first sync loader found in the popup rather than the row of a
                        // particular file, unlike openFileNew.
                        RelativeLayout selectedFile_loader = popupWindow_layout.FindViewById<RelativeLayout>(Resource.Id._rlFSyncLoader);
                        selectedFile_loader.Visibility = ViewStates.Gone;
                    }
                    Android.Net.Uri uri_path;
                    Java.IO.File file = new Java.IO.File(path);
                    Intent intent = new Intent(Intent.ActionView);
                    string extension = "application/*";
                    // Same extension-to-MIME mapping as openFileNew, applied to the full path. A
                    // dot in a folder name with none in the file name would make the tested text
                    // include the rest of the path, which then falls to the default.
                    switch (path.Substring(path.LastIndexOf(".") + 1).ToLower())
                    {
                        case "zip":
                            extension = "application/zip";
                            break;
                        case "gif":
                        case "jpg":
                        case "jpeg":
                        case "png":
                            extension = "image/*";
                            break;
                        case "txt":
                        case "rtf":
                        case "cfg":
                        case "csv":
                        case "conf":
                        case "rc":
                            extension = "text/plain";
                            break;
                        case "htm":
                        case "html":
                            extension = "text/html";
                            break;
                        case "pdf":
                            extension = "application/pdf";
                            break;
                        default:
                            extension = "application/*";
                            break;
                    }

                    if (Build.VERSION.SdkInt < BuildVersionCodes.N)
                    {
                        uri_path = Android.Net.Uri.FromFile(file);

                    }
                    else
                    {
                        uri_path = Android.Support.V4.Content.FileProvider.GetUriForFile(this, (PackageName + ".fileprovider"), file);

                    }
                    intent.SetDataAndType(uri_path, extension);
                    intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                    intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                    StartActivity(intent);
                }
                progressBar.Visibility = ViewStates.Gone;
            }
            catch (Exception exe)
            {
                reusables.generalInsight(exe, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                if (progressBar != null)
                    progressBar.Visibility = ViewStates.Gone;
            }
        }
    }
}
