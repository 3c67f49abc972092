/*
 * Routes a tap on a tagged view to one screen of the student detail page. tabchange resets shared
 * UI state and the two service-call flags, then takes a route name from the view's Tag, which two
 * static navigation flags can override. For top-level routes it clears current_tag, so sub-tab
 * state left from the previous screen cannot capture the tap. Each route sets up its radio groups,
 * tab strip and title, then does one of three things: shows a restriction or no-info message
 * through general_adapter_1, starts a VelbeTix service download with this activity passed in, or
 * calls downloadComplete directly with the matching ServiceTag when VelbeTix.CyteRix.cyteRix()
 * already holds the data. current_tag, current_menu_option, tags and several reusables fields
 * carry state from one call to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Text;
using System.Reflection;
using Android.Webkit;
using Java.Interop;
using RadioGroup = Android.Widget.RadioGroup;
namespace ParentPlus_Android
{
    public partial class ClassActivity : Activities.CommonActivity,VelbeTix.iCyteRixervice, NavigationView.IOnNavigationItemSelectedListener
    {
        /// <summary>
        /// Export publishes this method to Java under the name tabchange, so layout onClick
        /// attributes can call it by that name; the name and the single View parameter must stay as
        /// they are for those bindings to resolve.
        /// </summary>
        [Export("tabchange")]
        public void tabchange(View v)
        {
            // A route's own try catches errors inside that route. Anything thrown outside those
            // blocks lands in the outer catch, which hides the spinner before logging. An example
            // is a view with no Tag, where v.Tag.ToString() throws.
            try
            {
                // The spinner is shown and the list adapter cleared before any routing, so the
                // previous screen's rows are not left on display while the new content is built;
                // the message and offline paths below hide the spinner again.
                progressBar.Visibility = ViewStates.Visible;
                datalist.Visibility = ViewStates.Visible;
                datalist.Adapter = null;
                scoresSpinner.Visibility = ViewStates.Visible;
                // Both flags start false on each tap and only the Lesson Plans route sets them
                // back to true, so a value left from an earlier Lesson Plans visit cannot reach
                // any other route.
                unitServiceCall = false;
                sectionServiceCall = false;
                nav_drawer.CloseDrawers();
                reusables.TimerReset(this);
                // The demo tag goes straight to openDemo, before the navigation overrides are
                // read. For that reason the demo path keeps the spinner visible as set just above,
                // while every other path hides it on the next lines.
                if (v.Tag.ToString() == "demo")
                {
                    openDemo(v);
                }
                else
                {
                    // Every non-demo route starts from the tab strip scrolled back to its
                    // beginning, with GPA, the score spinner and the menu hidden and the top tab
                    // row shown. Individual routes then turn back on only what they need, for
                    // example GPA in Report Card.
                    FindViewById<HorizontalScrollView>(Resource.Id.sv).ScrollTo(0, 0);
                    GPA.Visibility = ViewStates.Gone;
                    scoresSpinner.Visibility = ViewStates.Gone;
                    mMenu.Visibility = ViewStates.Invisible;
                    FindViewById(Resource.Id.rgTabs).Visibility = ViewStates.Visible;
                    string tagname = v.Tag.ToString();
                    // The two static overrides are applied in this order, so when both are set the
                    // progress-report value wins and tagname becomes "PR". Either override
                    // replaces the view's own Tag. The PR route stores "PROGRESSREPORTS" itself,
                    // so later taps keep landing on PR for as long as reusables holds that value.
                    // Both comparisons are exact and case-sensitive.
                    if (HomeActivity.attendenceNavigation)
                    {
                        tagname = "Attendance";
                    }
                    if(reusables.handlingProgressReportNavigation == "PROGRESSREPORTS")
                    {
                        tagname = "PR";
                    }
                    // Top-level routes clear current_tag because the group checks below test
                    // current_tag before the top-level names. For example, after Daily attendance
                    // current_tag is "Daily"; a tap tagged "Clas" clears it, so the Attendance
                    // branch no longer matches and the Classes branch runs. Tags outside this
                    // list, such as a sub-tab tagged "1", keep current_tag and so stay inside the
                    // current group.
                    if (tagname.Equals("Clas") || tagname.Equals("dis") || tagname.Equals("Performance") || tagname.Equals("Repcard") || tagname.Equals("MainProgress") || tagname.Equals("Attendance") || tagname.Equals("Schedule") || tagname.Equals("Lesson") || tagname.Equals("PR"))
                    {
                        current_tag = "";
                    }
                    // The Progress group is entered either from the top-level MainProgress tag or
                    // from a sub-tab tap while current_tag is Progress or RecentScores. Inside,
                    // tagname "0" selects Progress and any other value selects Recent Scores. For
                    // example, with current_tag "Progress" a view tagged "1" reaches the Recent
                    // Scores path.
                    if (tagname == "MainProgress" || current_tag == "Progress" || current_tag == "RecentScores")
                    {
                        try
                        {
                            // Only the top-level entry relabels both radio buttons, checks the
                            // left one and rewrites tagname to "0", so the group always opens on
                            // Progress and current_menu_option is cleared.
                            if (tagname == "MainProgress")
                            {
                                tagname = "0";
                                rb = (RadioButton)FindViewById(Resource.Id.rbLeft);
                                rb.Text = "Progress";
                                rb.Visibility = ViewStates.Visible;
                                rb.Checked = true;
                                rb = (RadioButton)FindViewById(Resource.Id.rbRight);
                                rb.Text = "Recent Scores";
                                current_menu_option = "";
                                rb.Visibility = ViewStates.Visible;
                                // The student at index reusables.lastSeenStu becomes the model's
                                // current student. An index outside the returned array throws, and
                                // the catch below logs it with no further setup.
                                VelbeTix.StudentInfo[] lastclickedstudent = VelbeTix.CyteRix.cyteRix().getStudents();
                                VelbeTix.CyteRix.cyteRix().student.studentInfo = lastclickedstudent[reusables.lastSeenStu];
                            }
                            // rgScores first holds the rg group, which is hidden, and is then
                            // reassigned to the two-button rgScores group, which is shown. Every
                            // later use in this branch refers to the second group.
                            RadioGroup rgScores = (RadioGroup)FindViewById(Resource.Id.rg);
                            rgScores.Visibility = ViewStates.Gone;
                            rgScores = (RadioGroup)FindViewById(Resource.Id.rgScores);
                            rgScores.Visibility = ViewStates.Visible;
                            tabName.Text = "Progress";
                            // listswap is called with 1 by most routes here. Schedule is the only
                            // route that passes 3, and the unrestricted Lesson Plans path calls it
                            // not at all.
                            listswap(1);
                            if (tagname == "0")
                            {
                                current_tag = "Progress";
                                // The checks run in priority order. Any restriction info replaces
                                // the content with its message. A grade validation value of "fail"
                                // shows the no-info message. After that, the scores-tab
                                // permissions decide whether progress loads.
                                if (VelbeTix.CyteRix.cyteRix().restrictionListInfo != null)
                                {
                                    // A restricted account also loses both radio rows, so the
                                    // one-line message is the only content left on this screen.
                                    rgScores.Visibility = ViewStates.Gone;
                                    FindViewById(Resource.Id.rgTabs).Visibility = ViewStates.Gone;
                                    // A null CustomMessage falls back to the fixed restriction
                                    // text. In both cases the adapter gets a single-entry list in
                                    // RESTRICTION-LIST mode, the same pattern every restricted
                                    // route below repeats.
                                    if (VelbeTix.CyteRix.cyteRix().restrictionListInfo.CustomMessage != null)
                                    {
                                        List<string> NoInteractions = new List<string> { VelbeTix.CyteRix.cyteRix().restrictionListInfo.CustomMessage };
                                        datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "RESTRICTION-LIST", NoInteractions);
                                    }
                                    else
                                    {
                                        List<string> NoInteractions = new List<string> { "Your account has been restricted. Please contact your school’s administration for more information." };
                                        datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "RESTRICTION-LIST", NoInteractions);
                                    }
                                    progressBar.Visibility = ViewStates.Gone;
                                }
                                else if (reusables.gradevalidated == "fail")
                                {
                                    // The NO-INFO list holds the localized validation string
                                    // followed by a second fixed entry, and both go to
                                    // general_adapter_1 as they are.
                                    List<string> validationResult = new List<string> { GetString(Resource.String.progressValidationFail), "test" };
                                    datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", validationResult);
                                    progressBar.Visibility = ViewStates.Gone;
                                }
                                else if ((checkInnerPermissions("SHOW_AVERAGE_COLUMN_FOR_GRADELEVEL", "SCORES_TAB")) || (checkInnerPermissions("SHOW_GRADE_COLUMN_FOR_GRADELEVEL", "SCORES_TAB")))
                                {
                                    progressBar.Visibility = ViewStates.Visible;
                                    // If marking periods are already on the model, the
                                    // current-year period is selected and ProgressPopulate runs at
                                    // once. Otherwise frmProgressMPChk is raised before the
                                    // all-marking-periods download starts; it stays raised even
                                    // when the device is offline and no download happens.
                                    if (VelbeTix.CyteRix.cyteRix().student.markingPeriods != null)
                                    {
                                        reusables.currentMPId = reusables.CurrentYearMpId;
                                        ProgressPopulate();
                                    }
                                    else
                                    {
                                        frmProgressMPChk = true;
                                        if (VelbeTix.Common.isReachable())
                                        {
                                            VelbeTix.CourseSevice Obj_allmarking = new VelbeTix.CourseSevice(VelbeTix.ServiceTag.AllMarkingPeriods, this);
                                            Obj_allmarking.downloadAllMarkingPeriods();
                                        }
                                        else
                                        {
                                            progressBar.Visibility = ViewStates.Gone;
                                            reusables.ShowNetworkAlertMessage(this);
                                        }
                                    }
                                }
                                else
                                {
                                    List<string> validationResult = new List<string> { GetString(Resource.String.progressValidationFail), "test" };
                                    datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", validationResult);
                                    progressBar.Visibility = ViewStates.Gone;
                                }
                            }
                            else
                            {
                                // Recent Scores uses the same restriction and validation checks as
                                // Progress but has no permission check. It reuses nothing from the
                                // model and downloads the progress summary on each visit while the
                                // network is reachable.
                                current_tag = "RecentScores";
                                if (VelbeTix.CyteRix.cyteRix().restrictionListInfo != null)
                                {
                                    if (VelbeTix.CyteRix.cyteRix().restrictionListInfo.CustomMessage != null)
                                    {
                                        List<string> NoInteractions = new List<string> { VelbeTix.CyteRix.cyteRix().restrictionListInfo.CustomMessage };
                                        datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "RESTRICTION-LIST", NoInteractions);
                                    }
                                    else
                                    {
                                        List<string> NoInteractions = new List<string> { "Your account has been restricted. Please contact your school’s administration for more information." };
                                        datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "RESTRICTION-LIST", NoInteractions);
                                    }
                                    progressBar.Visibility = ViewStates.Gone;
                                }
                                else if (reusables.gradevalidated == "fail")
                                {
                                    List<string> validationResult = new List<string> { GetString(Resource.String.progressValidationFail), "test" };
                                    datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", validationResult);
                                    progressBar.Visibility = ViewStates.Gone;
                                }
                                else
                                {
                                    // Each download in this method is guarded by
                                    // VelbeTix.Common.isReachable(). When the device is offline,
                                    // the spinner is hidden, reusables.ShowNetworkAlertMessage is
                                    // shown and no content is loaded.
                                    if (VelbeTix.Common.isReachable())
                                    {
                                        VelbeTix.StudentsService obj_recentscores = new VelbeTix.StudentsService(VelbeTix.ServiceTag.RecentScores, this);
                                        obj_recentscores.downloadStudentProgressSummary();
                                    }
                                    else
                                    {
                                        progressBar.Visibility = ViewStates.Gone;
                                        reusables.ShowNetworkAlertMessage(this);
                                    }

                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The inner catches only log through reusables.generalInsight, using
                            // this class name and the method name; the spinner stays in whatever
                            // state the route left it.
                            reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                        }
                    }
                    else if (tagname == "Attendance" || current_tag == "Daily" || current_tag == "Period")
                    {
                        try
                        {
                            listswap(1);
                            FindViewById<RadioGroup>(Resource.Id.rg).Visibility = ViewStates.Gone;
                            FindViewById<RadioGroup>(Resource.Id.rgScores).Visibility = ViewStates.Visible;
                            // Each button is shown only when its PARENT_LOGIN permission allows
                            // it, and daily takes precedence when both are allowed. Example: daily
                            // denied and period allowed hides the left button, checks the right
                            // one and sets tagname "1". With both denied, both buttons are hidden
                            // and tagname stays "Attendance", which is not "0", so the Period path
                            // still runs.
                            if (tagname == "Attendance")
                            {
                                rb = (RadioButton)FindViewById(Resource.Id.rbLeft);
                                rb.Text = "Daily Attendance";
                                if (checkInnerPermissions("SHOW_DAILY_ATTENDANCE", "PARENT_LOGIN") == true)
                                {
                                    rb.Visibility = ViewStates.Visible;
                                    rb.Checked = true;
                                    tagname = "0";
                                }
                                else
                                {
                                    rb.Visibility = ViewStates.Gone;
                                }

                                // The right button is checked only when daily attendance is
                                // denied; with both allowed, the left button stays checked and
                                // tagname stays "0".
                                rb = (RadioButton)FindViewById(Resource.Id.rbRight);
                                rb.Text = "Period Attendance";
                                if (checkInnerPermissions("SHOW_PERIOD_ATTENDANCE", "PARENT_LOGIN") == true)
                                {
                                    rb.Visibility = ViewStates.Visible;
                                    if (checkInnerPermissions("SHOW_DAILY_ATTENDANCE", "PARENT_LOGIN") == false)
                                    {
                                        rb.Checked = true;
                                        tagname = "1";
                                    }
                                }
                                else
                                {
                                    rb.Visibility = ViewStates.Gone;
                                }
                                tabName.Text = "Attendance";
                            }
                            // Sub-tab taps reach this point with their own tag and skip the button
                            // setup: "0" shows daily attendance and any other value shows period
                            // attendance, and current_tag records which one is showing.
                            if (tagname == "0")
                            {
                                current_tag = "Daily";
                                ShowDailyATT();
                            }
                            else
                            {
                                current_tag = "Period";
                                ShowPeriodAtt();
                            }
                        }
                        catch (Exception ex)
                        {
                            reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                        }
                    }
                    else if (tagname == "Schedule")
                    {
                        // Schedule hides the list and the score controls and shows the rotation
                        // block; its content does not come through datalist.
                        try
                        {
                            progressBar.Visibility = ViewStates.Visible;
                            listswap(3);
                            datalist.Visibility = ViewStates.Gone;
                            mMenu.Visibility = ViewStates.Invisible;
                            RadioGroup rg = (RadioGroup)FindViewById(Resource.Id.rg);
                            // rg is cleared of any tab buttons a previous route built with
                            // TabDesign and then shown empty, so tabs from Classes or Report Card
                            // cannot carry over into Schedule.
                            rg.RemoveAllViews();
                            rg.Visibility = ViewStates.Visible;
                            FindViewById<RadioGroup>(Resource.Id.rgScores).Visibility = ViewStates.Gone;
                            scoresSpinner.Visibility = ViewStates.Gone;
                            rotationBlock.Visibility = ViewStates.Visible;
                            VelbeTix.StudentInfo[] lastclickedstudent = VelbeTix.CyteRix.cyteRix().getStudents();
                            VelbeTix.CyteRix.cyteRix().student.studentInfo = lastclickedstudent[reusables.lastSeenStu];
                            // Rotations are requested only when the portal specifications contain
                            // at least one row matching all four fields exactly, including the
                            // value "Y".
                            if ((from s in VelbeTix.CyteRix.cyteRix().portalSpecInfo where s.SpecificationGroup == "STUDENT SCHEDULE" && s.SpecificationSubGroup == "ROTATIONS" && s.SpecificationDescription == "SHOW ROTATIONS" && s.SpecificationValue == "Y" select s).Count() > 0)
                            {
                                if (VelbeTix.Common.isReachable())
                                {
                                    VelbeTix.AdministrativeWebService Obj_normalschedule = new VelbeTix.AdministrativeWebService(VelbeTix.ServiceTag.rotations, this);
                                    Obj_normalschedule.downloadRotationforSchedule();
                                }
                                else
                                {
                                    progressBar.Visibility = ViewStates.Gone;
                                    reusables.ShowNetworkAlertMessage(this);
                                }
                            }
                            else
                            {
                                // Without the rotations setting, any stored rotation info is set
                                // to null and downloadComplete is called with the same rotations
                                // tag the download request is built with. The schedule flow
                                // therefore goes through the same entry point with no rotation
                                // data and no network call.
                                VelbeTix.CyteRix.cyteRix().ScheduleRotationinfo = null;
                                downloadComplete(VelbeTix.ServiceTag.rotations);
                            }
                            // The title is set only after the download starts or downloadComplete
                            // returns; if either throws, the catch runs and the title keeps its
                            // previous text.
                            tabName.Text = "Schedule";
                        }
                        catch (Exception ex)
                        {
                            reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                        }
                    }
                    else if (tagname.Equals("dis"))
                    {
                        // Discipline has no restriction check and uses no cached data. It hides
                        // all three tab rows and starts the discipline download on each visit
                        // while the network is reachable.
                        try
                        {
                            listswap(1);
                            FindViewById(Resource.Id.rgTabs).Visibility = ViewStates.Gone;
                            FindViewById<RadioGroup>(Resource.Id.rg).Visibility = ViewStates.Gone;
                            FindViewById<RadioGroup>(Resource.Id.rgScores).Visibility = ViewStates.Gone;
                            progressBar.Visibility = ViewStates.Visible;
                            mMenu.Visibility = ViewStates.Invisible;
                            VelbeTix.StudentInfo[] lastclickedstudent = VelbeTix.CyteRix.cyteRix().getStudents();
                            VelbeTix.CyteRix.cyteRix().student.studentInfo = lastclickedstudent[reusables.lastSeenStu];
                            tabName.Text = "Discipline";
                            if (VelbeTix.Common.isReachable())
                            {
                                VelbeTix.DisciplineService Obj_disc = new VelbeTix.DisciplineService(VelbeTix.ServiceTag.Disciplines, this);
                                Obj_disc.downloadDiscipline();
                            }
                            else
                            {
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowNetworkAlertMessage(this);
                            }
                        }
                        catch (Exception ex)
                        {
                            reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                        }
                    }
                    else if ((tagname.Equals("Performance")))
                    {
                        try
                        {
                            // When frmProgress is true, the period already in
                            // reusables.currentMPId is kept; otherwise Performance starts from the
                            // current-year period.
                            if (frmProgress == false) { reusables.currentMPId = reusables.CurrentYearMpId; }
                            // Performance, Report Card and the Progress group block on any
                            // non-null restriction info. Classes and Lesson Plans block only when
                            // ClassPagePermission is "Y".
                            if (VelbeTix.CyteRix.cyteRix().restrictionListInfo != null)
                            {
                                listswap(1);
                                // The restricted paths pass 3 to tabPref and the tabbed paths pass
                                // 2. Lesson Plans passes 3 in both of its paths.
                                tabPref(3);
                                if (VelbeTix.CyteRix.cyteRix().restrictionListInfo.CustomMessage != null)
                                {
                                    List<string> NoInteractions = new List<string> { VelbeTix.CyteRix.cyteRix().restrictionListInfo.CustomMessage };
                                    datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "RESTRICTION-LIST", NoInteractions);
                                }
                                else
                                {
                                    List<string> NoInteractions = new List<string> { "Your account has been restricted. Please contact your school’s administration for more information." };
                                    datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "RESTRICTION-LIST", NoInteractions);
                                }

                                progressBar.Visibility = ViewStates.Gone;
                            }
                            else
                            {
                                progressBar.Visibility = ViewStates.Visible;
                                listswap(1);

                                tabPref(2);
                                // Labels and tag values are built as parallel lists, so
                                // sectiontabs[i] is the label for tags[i]; each label must be
                                // added together with its value or the two arrays fall out of
                                // step. Example: with the category box allowed, narratives off and
                                // neither grade-level column allowed, the strip is Scores and
                                // Categories, with tags SectionScores and CatAvg.
                                List<string> allTabs = new List<string>();
                                List<string> allTabValues = new List<string>();
                                allTabs.Add("Scores");
                                allTabValues.Add("SectionScores");

                                if (checkInnerPermissions("SHOW CATEGORY AVERAGE BOX", "SCORES_TAB"))
                                {
                                    allTabs.Add("Categories");
                                    allTabValues.Add("CatAvg");
                                }
                                if (VelbeTix.CyteRix.cyteRix().narrativesTabPermission)
                                {
                                    allTabs.Add("Narratives");
                                    allTabValues.Add("LiveNarratives");
                                }
                                if ((checkInnerPermissions("SHOW_AVERAGE_COLUMN_FOR_GRADELEVEL", "SCORES_TAB")) || (checkInnerPermissions("SHOW_GRADE_COLUMN_FOR_GRADELEVEL", "SCORES_TAB")))
                                {
                                    allTabs.Add("Progress");
                                    allTabValues.Add("scoreProgress");
                                }
                                // tags is the shared field, overwritten on each tabbed route, and
                                // TabDesign receives the label array, 1 and that same array.
                                var sectiontabs = allTabs.ToArray();
                                tags = allTabValues.ToArray();
                                TabDesign(sectiontabs, 1,tags);
                                // current_menu_option holds the active screen group across calls:
                                // Scorecard here, Reportcard and Classes in their routes, Progress
                                // Reports in PR, and an empty value in the Progress group and
                                // Lesson Plans.
                                current_menu_option = "Scorecard";
                                scoresSpinner.Visibility = ViewStates.Visible;
                                sectionBlock.Visibility = ViewStates.Gone;
                                rotationBlock.Visibility = ViewStates.Gone;
                                courseIds.Visibility = ViewStates.Visible;
                                VelbeTix.StudentInfo[] lastclickedstudent = VelbeTix.CyteRix.cyteRix().getStudents();
                                VelbeTix.CyteRix.cyteRix().student.studentInfo = lastclickedstudent[reusables.lastSeenStu];
                                // Performance always starts with the grade-level download, even if
                                // the model already holds section or score data.
                                if (VelbeTix.Common.isReachable())
                                {
                                    VelbeTix.StudentsService Obj_gradelvid = new VelbeTix.StudentsService(VelbeTix.ServiceTag.GradeLvlId_scores, this);
                                    Obj_gradelvid.downloadGradeLevelIdByStudentId();
                                }
                                else
                                {
                                    progressBar.Visibility = ViewStates.Gone;
                                    reusables.ShowNetworkAlertMessage(this);
                                }
                            }
                            tabName.Text = "Performance";
                        }
                        catch (Exception ex)
                        {
                            reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                        }
                    }
                    else if ((tagname.Equals("Repcard")))
                    {
                        try
                        {
                            // Report Card sets currentMPId to 0, while Classes, Progress Reports
                            // and Progress use the current-year id.
                            reusables.currentMPId = 0;
                            tabName.Text = "Report Card";
                            if (VelbeTix.CyteRix.cyteRix().restrictionListInfo != null)
                            {
                                listswap(1);
                                tabPref(3);
                                if (VelbeTix.CyteRix.cyteRix().restrictionListInfo.CustomMessage != null)
                                {
                                    List<string> NoInteractions = new List<string> { VelbeTix.CyteRix.cyteRix().restrictionListInfo.CustomMessage };
                                    datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "RESTRICTION-LIST", NoInteractions);
                                }
                                else
                                {
                                    List<string> NoInteractions = new List<string> { "Your account has been restricted. Please contact your school’s administration for more information." };
                                    datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "RESTRICTION-LIST", NoInteractions);
                                }

                                progressBar.Visibility = ViewStates.Gone;
                            }
                            else
                            {
                                // Unlike Performance, this route sets the current student before
                                // building the tabs, so an out-of-range lastSeenStu leaves the
                                // previous tab strip in place when the catch runs.
                                VelbeTix.StudentInfo[] lastclickedstudent = VelbeTix.CyteRix.cyteRix().getStudents();
                                VelbeTix.CyteRix.cyteRix().student.studentInfo = lastclickedstudent[reusables.lastSeenStu];
                                progressBar.Visibility = ViewStates.Visible;
                                listswap(1);
                                tabPref(2);
                                List<string> allTabs = new List<string>();
                                List<string> allTabValues = new List<string>();
                                allTabs.Add("Grades");
                                allTabValues.Add("RCGrades");
                                if (checkInnerPermissions("SKILLS_COLUMN", "REPORTCARD_TAB"))
                                {
                                    allTabs.Add("Skills");
                                    allTabValues.Add("RCSkills");
                                }
                                if (checkInnerPermissions("NARRETIVES_COLUMN", "REPORTCARD_TAB"))
                                {
                                    allTabs.Add("Narratives");
                                    allTabValues.Add("RCNarratives");
                                }
                                // The Comments tab is added only when markingComments is non-null
                                // and has at least one entry; an empty array adds nothing.
                                // Example: Skills allowed, Narratives denied and two comments give
                                // Grades, Skills and Comments.
                                if (VelbeTix.CyteRix.cyteRix().student.markingComments != null)
                                {
                                    if (VelbeTix.CyteRix.cyteRix().student.markingComments.Length > 0)
                                    {
                                        allTabs.Add("Comments");
                                        allTabValues.Add("RCComments");
                                    }
                                }

                                var sectiontabs = allTabs.ToArray();
                                tags = allTabValues.ToArray();
                                TabDesign(sectiontabs, 1,tags);
                                current_menu_option = "Reportcard";
                                scoresSpinner.Visibility = ViewStates.Visible;
                                sectionBlock.Visibility = ViewStates.Gone;
                                rotationBlock.Visibility = ViewStates.Gone;
                                courseIds.Visibility = ViewStates.Visible;
                                // Report Card is the only route that shows GPA again after the
                                // reset near the top.
                                GPA.Visibility = ViewStates.Visible;
                                // GPA info is downloaded only if the model has none. Otherwise
                                // downloadComplete is called directly with the StudentGPA tag, the
                                // same tag the download uses.
                                if (VelbeTix.CyteRix.cyteRix().student.studentGPAInfo == null)
                                {
                                    if (VelbeTix.Common.isReachable())
                                    {
                                        VelbeTix.StudentsService Obj_gpa = new VelbeTix.StudentsService(VelbeTix.ServiceTag.StudentGPA, this);
                                        Obj_gpa.downloadStudentGPA();
                                    }
                                    else
                                    {
                                        progressBar.Visibility = ViewStates.Gone;
                                        reusables.ShowNetworkAlertMessage(this);
                                    }
                                }
                                else
                                {
                                    downloadComplete(VelbeTix.ServiceTag.StudentGPA);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                        }
                    }
                    else if (tagname.Equals("Clas"))
                    {
                        try
                        {
                            // The spinner is shown and the current-year period selected before the
                            // restriction check, so the restricted message path has to hide the
                            // spinner again itself.
                            progressBar.Visibility = ViewStates.Visible;
                            reusables.currentMPId = reusables.CurrentYearMpId;
                            tabName.Text = "Classes";
                            if (VelbeTix.CyteRix.cyteRix().restrictionListInfo != null && VelbeTix.CyteRix.cyteRix().restrictionListInfo.ClassPagePermission == "Y")
                            {
                                listswap(1);
                                tabPref(3);
                                if (VelbeTix.CyteRix.cyteRix().restrictionListInfo.CustomMessage != null)
                                {
                                    List<string> NoInteractions = new List<string> { VelbeTix.CyteRix.cyteRix().restrictionListInfo.CustomMessage };
                                    datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "RESTRICTION-LIST", NoInteractions);
                                }
                                else
                                {
                                    List<string> NoInteractions = new List<string> { "Your account has been restricted. Please contact your school’s administration for more information." };
                                    datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "RESTRICTION-LIST", NoInteractions);
                                }

                                progressBar.Visibility = ViewStates.Gone;
                            }
                            else
                            {
                                listswap(1);

                                tabPref(2);

                                // HW, News, Links, Files and Summary are always present. Scores
                                // needs TABSTUSCORES, and Att needs both TABSTUATTENDANCE and the
                                // period attendance permission. Example: with all three the strip
                                // has seven tabs in the order HW, Scores, Att, News, Links, Files,
                                // Summary; with none it has five.
                                List<string> allTabs = new List<string>();
                                List<string> allTabValues = new List<string>();
                                allTabs.Add("HW");
                                allTabValues.Add("CLSHW");
                                if (checkPermissions("TABSTUSCORES"))
                                {
                                    allTabs.Add("Scores");
                                    allTabValues.Add("CLSScores");
                                }
                                if (checkPermissions("TABSTUATTENDANCE") && checkInnerPermissions("SHOW_PERIOD_ATTENDANCE", "PARENT_LOGIN"))
                                {
                                    allTabs.Add("Att");
                                    allTabValues.Add("CLSPATT");
                                }
                                allTabs.Add("News");
                                allTabValues.Add("CLSAlerts");
                                allTabs.Add("Links");
                                allTabValues.Add("CLSLinks");
                                allTabs.Add("Files");
                                allTabValues.Add("CLSFiles");
                                allTabs.Add("Summary");
                                allTabValues.Add("CLSSummary");

                                var sectiontabs = allTabs.ToArray();
                                tags = allTabValues.ToArray();
                                TabDesign(sectiontabs, 1,tags);
                                // Classes shows the section block and hides the course id
                                // selector, the reverse of Performance and Report Card.
                                current_menu_option = "Classes";
                                scoresSpinner.Visibility = ViewStates.Visible;
                                sectionBlock.Visibility = ViewStates.Visible;
                                rotationBlock.Visibility = ViewStates.Gone;
                                courseIds.Visibility = ViewStates.Gone;
                                VelbeTix.StudentInfo[] lastclickedstudent = VelbeTix.CyteRix.cyteRix().getStudents();
                                VelbeTix.CyteRix.cyteRix().student.studentInfo = lastclickedstudent[reusables.lastSeenStu];
                                // Sections are downloaded only when the model has none; once
                                // loaded, they are reused by Classes, Lesson Plans and Progress
                                // Reports.
                                if (VelbeTix.CyteRix.cyteRix().student.sections == null)
                                {
                                    if (VelbeTix.Common.isReachable())
                                    {
                                        VelbeTix.CourseSevice Obj_course = new VelbeTix.CourseSevice(VelbeTix.ServiceTag.StudentSections, this);
                                        Obj_course.downloadStudentSections();
                                    }
                                    else
                                    {
                                        progressBar.Visibility = ViewStates.Gone;
                                        reusables.ShowNetworkAlertMessage(this);
                                    }

                                }
                                else
                                {
                                    downloadComplete(VelbeTix.ServiceTag.StudentSections);
                                }

                            }
                        }
                        catch (Exception ex)
                        {
                            reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                        }
                    }
                    else if (tagname.Equals("Lesson"))
                    {
                        try
                        {
                            progressBar.Visibility = ViewStates.Visible;
                            // Lesson Plans is the only route that raises unitServiceCall and
                            // starts from unit 0.
                            unitServiceCall = true;
                            reusables.currentUnitId = 0;
                            tabName.Text = "Lesson Plans";
                            current_menu_option = "";
                            // A restricted account stops here with only unitServiceCall raised;
                            // sectionServiceCall stays false.
                            if (VelbeTix.CyteRix.cyteRix().restrictionListInfo != null && VelbeTix.CyteRix.cyteRix().restrictionListInfo.ClassPagePermission == "Y")
                            {
                                listswap(1);
                                tabPref(3);
                                if (VelbeTix.CyteRix.cyteRix().restrictionListInfo.CustomMessage != null)
                                {
                                    List<string> NoInteractions = new List<string> { VelbeTix.CyteRix.cyteRix().restrictionListInfo.CustomMessage };
                                    datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "RESTRICTION-LIST", NoInteractions);
                                }
                                else
                                {
                                    List<string> NoInteractions = new List<string> { "Your account has been restricted. Please contact your school’s administration for more information." };
                                    datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "RESTRICTION-LIST", NoInteractions);
                                }

                                progressBar.Visibility = ViewStates.Gone;
                            }
                            else
                            {
                                // The unrestricted path builds no tab strip and calls no listswap.
                                tabPref(3);
                                scoresSpinner.Visibility = ViewStates.Visible;
                                sectionBlock.Visibility = ViewStates.Visible;
                                rotationBlock.Visibility = ViewStates.Gone;
                                courseIds.Visibility = ViewStates.Gone;
                                VelbeTix.StudentInfo[] lastclickedstudent = VelbeTix.CyteRix.cyteRix().getStudents();
                                VelbeTix.CyteRix.cyteRix().student.studentInfo = lastclickedstudent[reusables.lastSeenStu];
                                // sectionServiceCall is raised in both the download path and the
                                // cached path. It is set before the reachability check, so it is
                                // true even when the device is offline.
                                if (VelbeTix.CyteRix.cyteRix().student.sections == null)
                                {
                                    sectionServiceCall = true;
                                    if (VelbeTix.Common.isReachable())
                                    {
                                        // The StudentSectionsForLesson tag separates this section
                                        // download from the StudentSections download used by
                                        // Classes and Progress Reports, even though both call
                                        // downloadStudentSections.
                                        VelbeTix.CourseSevice Obj_course = new VelbeTix.CourseSevice(VelbeTix.ServiceTag.StudentSectionsForLesson, this);
                                        Obj_course.downloadStudentSections();
                                    }
                                    else
                                    {
                                        progressBar.Visibility = ViewStates.Gone;
                                        reusables.ShowNetworkAlertMessage(this);
                                    }

                                }
                                else
                                {
                                    sectionServiceCall = true;
                                    reusables.currentUnitId = 0;
                                    downloadComplete(VelbeTix.ServiceTag.StudentSectionsForLesson);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                        }
                    }
                    else if (tagname.Equals("PR"))
                    {
                        try
                        {
                            // rg is hidden and rgemptytabs is reassigned to the rgScores group,
                            // which is hidden with tabPref(3) for a restricted account and shown
                            // with tabPref(2) otherwise. This route puts up no restriction message
                            // and goes on to the sections step in both cases.
                            RadioGroup rgemptytabs = (RadioGroup)FindViewById(Resource.Id.rg);
                            rgemptytabs.Visibility = ViewStates.Gone;
                            rgemptytabs = (RadioGroup)FindViewById(Resource.Id.rgScores);
                            if(VelbeTix.CyteRix.cyteRix().restrictionListInfo != null)
                            {
                                rgemptytabs.Visibility = ViewStates.Gone;
                                tabPref(3);
                            }
                            else
                            {
                                rgemptytabs.Visibility = ViewStates.Visible;
                                tabPref(2);
                            }
                            // Storing this value is what makes the override near the top of the
                            // method send later taps to this route.
                            reusables.handlingProgressReportNavigation = "PROGRESSREPORTS";
                            reusables.currentMPId = reusables.CurrentYearMpId;
                            tabName.Text = "Progress Reports";
                            listswap(1);
                            current_menu_option = "Progress Reports";
                            VelbeTix.StudentInfo[] lastclickedstudent = VelbeTix.CyteRix.cyteRix().getStudents();
                            VelbeTix.CyteRix.cyteRix().student.studentInfo = lastclickedstudent[reusables.lastSeenStu];
                            // The same cached-sections rule applies as in Classes, with the shared
                            // StudentSections tag.
                            if (VelbeTix.CyteRix.cyteRix().student.sections == null)
                            {
                                if (VelbeTix.Common.isReachable())
                                {
                                    VelbeTix.CourseSevice Obj_course = new VelbeTix.CourseSevice(VelbeTix.ServiceTag.StudentSections, this);
                                    Obj_course.downloadStudentSections();
                                }
                                else
                                {
                                    progressBar.Visibility = ViewStates.Gone;
                                    reusables.ShowNetworkAlertMessage(this);
                                }
                            }
                            else
                            {
                                downloadComplete(VelbeTix.ServiceTag.StudentSections);
                            }
                        }
                        catch (Exception ex)
                        {
                            reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                        }
                    }
                    else
                    {
                        // Any tag that matches no route shows the menu, hides the spinner and
                        // displays a Coming soon alert.
                        mMenu.Visibility = ViewStates.Visible;
                        progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowErrorMessage(this, "Alert", "Coming soon..");
                    }
                }
            }
            catch (Exception ex)
            {
                // The null check lets this catch hide the spinner only if progressBar is set, and
                // logging then runs either way.
                if (progressBar != null) { progressBar.Visibility = ViewStates.Gone; }
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
