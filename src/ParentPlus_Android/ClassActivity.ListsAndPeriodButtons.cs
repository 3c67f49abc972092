/*
 * Drives the class screen's list area and its period and unit arrows. tabPref and listswap pick
 * which radio groups, lists and header widgets are visible for a numeric mode, and
 * LUnitsscrollBtns sets the screen up for browsing lesson-plan units. The exported arrow handlers
 * move the shared indexes reusables.currentMPId (marking period or report card) and
 * reusables.currentUnitId (lesson unit) by one step. They then reload data for current_tag and
 * call MpscrollBtns or LUnitsscrollBtns to redraw the arrows and heading text. Each method catches
 * its own exceptions and hands them to reusables.generalInsight with the class and method names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;
using VelbeTix;
using Java.Interop;
using ParentPlus_Android.Activities;
using Exception = System.Exception;

namespace ParentPlus_Android
{
    public partial class ClassActivity : CommonActivity, iCyteRixervice, NavigationView.IOnNavigationItemSelectedListener
    {
        /// <summary>
        /// Toggles the marking-mode widgets. Mode 1 shows FacultyMark and hides FacultyHSMark, and
        /// mode 2 does the reverse. Mode 3 hides both groups together with the mpHeaderBtn header
        /// and scoresSpinner. Any other value changes nothing.
        /// </summary>
        public void tabPref(int type)
        {
            try
            {
                if (type == 1)
                {
                    this.FindViewById<RadioGroup>(Resource.Id.FacultyHSMark).Visibility = ViewStates.Gone;
                    this.FindViewById<RadioGroup>(Resource.Id.FacultyMark).Visibility = ViewStates.Visible;
                }
                else if (type == 2)
                {

                    this.FindViewById<RadioGroup>(Resource.Id.FacultyMark).Visibility = ViewStates.Gone;
                    this.FindViewById<RadioGroup>(Resource.Id.FacultyHSMark).Visibility = ViewStates.Visible;
                }
                else if (type == 3)
                {
                    this.FindViewById<LinearLayout>(Resource.Id.mpHeaderBtn).Visibility = ViewStates.Gone;
                    this.FindViewById<RadioGroup>(Resource.Id.FacultyHSMark).Visibility = ViewStates.Gone;
                    this.FindViewById<RadioGroup>(Resource.Id.FacultyMark).Visibility = ViewStates.Gone;
                    this.scoresSpinner.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                // If a view id is not in the current layout, FindViewById returns null and the
                // Visibility set throws; that exception lands here instead of leaving the method.
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Picks which list container is visible. Mode 5 shows only the files layout. Modes 1 and 4
        /// show listwithheading, and 4 also shows its send button. Mode 2 shows the expandable list
        /// Exp_list. Every other value, 0 and 3 included, shows scd_list.
        /// </summary>
        public void listswap(int type)
        {
            try
            {
                // Hidden up front so only mode 5 ends with the files layout on screen; the other
                // branches never touch it.
                this.fileslayout.Visibility = ViewStates.Gone;
                if (type == 5)
                {
                    this.fileslayout.Visibility = ViewStates.Visible;
                    Exp_list.Visibility = ViewStates.Gone;
                    Exp_ProgressReport.Visibility = ViewStates.Gone;
                    listwithheading.Visibility = ViewStates.Gone;
                    scd_list.Visibility = ViewStates.Gone;
                }

                else if (type == 1 || type == 4)
                {
                    Exp_list.Visibility = ViewStates.Gone;
                    Exp_ProgressReport.Visibility = ViewStates.Gone;
                    listwithheading.Visibility = ViewStates.Visible;
                    View sendbtn = listwithheading.FindViewById(Resource.Id.sendbtn);
                    // The survey button is hidden in list modes 1 and 4; LUnitsscrollBtns is what
                    // turns it back on for lesson units.
                    listwithheading.FindViewById(Resource.Id.serveybtn).Visibility = ViewStates.Gone;

                    if (type == 4)
                    {
                        sendbtn.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        sendbtn.Visibility = ViewStates.Gone;
                    }
                    // Modes 1 and 4 and the fallback branch turn the progress bar on, while modes
                    // 2 and 5 leave it as it was; this method never hides it.
                    progressBar.Visibility = ViewStates.Visible;
                    scd_list.Visibility = ViewStates.Gone;

                }
                else if (type == 2)
                {
                    listwithheading.Visibility = ViewStates.Gone;
                    // The heading and progress view above Exp_list appear only for the "RCGrades"
                    // tag; any other tag hides them.
                    if (current_tag == "RCGrades")
                    {
                        Exp_heading.Visibility = ViewStates.Visible;
                        progressview.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        Exp_heading.Visibility = ViewStates.Gone;
                        progressview.Visibility = ViewStates.Gone;
                    }
                    Exp_list.Visibility = ViewStates.Visible;
                    Exp_ProgressReport.Visibility = ViewStates.Gone;
                    scd_list.Visibility = ViewStates.Gone;
                }
                else
                {
                    scd_list.Visibility = ViewStates.Visible;
                    Exp_list.Visibility = ViewStates.Gone;
                    Exp_ProgressReport.Visibility = ViewStates.Gone;
                    listwithheading.Visibility = ViewStates.Gone;
                    progressBar.Visibility = ViewStates.Visible;

                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Export registers this method with Java under the name mpNextBtnLesson, so a layout
        /// android:onClick can call it by that name; the View argument is not read.
        /// </summary>
        [Export("mpNextBtnLesson")]
        public void mpNextBtnLesson(View v)
        {
            try
            {
                var mpNext = 0;
                mpNext = reusables.currentUnitId;
                // Advances only while a next unit exists. Example: with 3 units and currentUnitId
                // 1, 3 > 2 holds, so the index becomes 2. At 2, 3 > 3 fails and the tap does
                // nothing, not even showing the progress bar.
                if (CyteRix.cyteRix().student.unitAndLessonPlanNameInfo.Length > mpNext + 1)
                {
                    progressBar.Visibility = ViewStates.Visible;
                    mpNext++;
                    // Stored back into reusables before the redraw, because LUnitsscrollBtns reads
                    // reusables.currentUnitId itself for the heading, arrows and adapter.
                    reusables.currentUnitId = mpNext;
                    LUnitsscrollBtns(reusables.currentUnitId);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        [Export("mpPrevBtnLesson")]
        public void mpPrevBtnLesson(View v)
        {
            try
            {
                var mpPrevBtn = 0;
                // Both checks test the same condition, so at unit 0 the tap does nothing;
                // otherwise the index drops by one, for example from 2 to 1.
                if (reusables.currentUnitId > 0)
                {
                    mpPrevBtn = reusables.currentUnitId;
                }
                if (reusables.currentUnitId > 0)
                {
                    progressBar.Visibility = ViewStates.Visible;
                    mpPrevBtn--;
                    reusables.currentUnitId = mpPrevBtn;
                    LUnitsscrollBtns(reusables.currentUnitId);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Shows or hides the two unit arrows from reusables.currentUnitId. Invisible rather than
        /// Gone keeps each arrow's space, so the header does not shift. Example: with 3 units,
        /// index 2 hides btnright and shows btnbleft, and index 0 hides btnbleft; a single unit
        /// hides both.
        /// </summary>
        public void unitButtons()
        {
            var currentpos = reusables.currentUnitId;
            var rightBtn = listwithheading.FindViewById<ImageView>(Resource.Id.btnright);
            if (currentpos + 1 >= CyteRix.cyteRix().student.unitAndLessonPlanNameInfo.Length)
            {
                rightBtn.Visibility = ViewStates.Invisible;
            }
            else
            {
                rightBtn.Visibility = ViewStates.Visible;
            }
            // The same variable is reused for the left arrow btnbleft, which is hidden only at the
            // first unit.
            rightBtn = listwithheading.FindViewById<ImageView>(Resource.Id.btnbleft);

            if (reusables.currentUnitId == 0)
            {
                rightBtn.Visibility = ViewStates.Invisible;
                return;
            }
            rightBtn.Visibility = ViewStates.Visible;

        }

        /// <summary>
        /// Steps back one marking period, or one report card when current_menu_option is
        /// "Reportcard". It reloads the data for current_tag and then redraws arrows and heading
        /// through MpscrollBtns.
        /// </summary>
        [Export("mpPrevBtn")]
        public void mpPrevBtn(View v)
        {
            try
            {
                progressBar.Visibility = ViewStates.Visible;
                // Lower bound handed to MpscrollBtns; only the online report-card narratives path
                // lowers it to -1.
                var MinLimit = 0;
                if (current_menu_option == "Reportcard")
                {
                    if (current_tag == "RCNarratives")
                    {

                        if (Common.isReachable())
                        {
                            // Index -1 is the course-level narrative, which MpscrollBtns labels
                            // "Course Narrative". Stepping back from 0 moves to -1 and downloads
                            // narratives with the section id in both id arguments and the "course"
                            // scope.
                            if (reusables.currentMPId == 0)
                            {
                                reusables.currentMPId--;
                                var serv14 = new CourseSevice(ServiceTag.Narrative, this);
                                serv14.downloadNarratives(section_list[sectionPos], section_list[sectionPos], "course");
                            }
                            else if (reusables.currentMPId > 0)
                            {
                                // From a positive index the narrative is requested for the earlier
                                // report card's MarkingPeriodId with the "markingPeriod" scope.
                                reusables.currentMPId--;
                                var serv15 = new CourseSevice(ServiceTag.Narrative, this);
                                serv15.downloadNarratives(section_list[sectionPos], CyteRix.cyteRix().student.markingReportCards[reusables.currentMPId].MarkingPeriodId, "markingPeriod");
                            }
                            else
                            {

                                // Already at -1 or below: nothing is loaded and the bar is
                                // cleared.
                                progressBar.Visibility = ViewStates.Gone;
                            }

                            // Set even when no step was taken, so at -1 the back arrow stays
                            // hidden; offline, MinLimit remains 0.
                            MinLimit = -1;
                            }
                            else
                            {
                            progressBar.Visibility = ViewStates.Gone;
                            reusables.ShowNetworkAlertMessage(this);
                            }

                        }


                    else if (reusables.currentMPId > 0)
                    {
                        // Other report-card tags only move when the index is above 0, so -1 is
                        // reached only through the narratives path.
                        reusables.currentMPId--;

                        if (current_tag == "RCSkills")
                        {

                            // Keeps only the cached skill rows for the chosen section and for the
                            // MarkingPeriodId of the new report card. The result is stored in
                            // student.courseSkillInfofiltered before the "RCSkills" adapter is
                            // built.
                            var selected_section = section_list[sectionPos];
                            var selected_mpid = CyteRix.cyteRix().student.markingReportCards[reusables.currentMPId].MarkingPeriodId;
                            if (reusables.StudentCourseSkillInfo != null)
                            {
                                CyteRix.cyteRix().student.courseSkillInfofiltered =
                                 reusables.StudentCourseSkillInfo.Where(skillrow => skillrow.SectionId == selected_section && skillrow.MarkingPeriodId == selected_mpid).ToArray();
                                


                                datalist.Adapter = new general_adapter_1(this, 0, "RCSkills", null);
                            }
                            else
                            {
                                // With no cached skill rows, a two-item list starting with the
                                // no-data string is bound through the "NO-INFO" adapter mode.
                                var testlist = new List<String>() { GetString(Resource.String.no_data), "test" };
                                datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", testlist);
                            }
                        }
                        progressBar.Visibility = ViewStates.Gone;

                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                    }

                }
                else
                {

                    if (reusables.currentMPId >= 0)
                    {

                        // btnright is the arrow MpscrollBtns hides at the lower bound, so its
                        // visibility serves as the can-go-back flag. When it is hidden, the tap
                        // only clears the progress bar.
                        if (listwithheading.FindViewById<ImageView>(Resource.Id.btnright).Visibility == ViewStates.Visible)
                        {
                            // This guard keeps the index at 0 or above; at 0 the current period's
                            // data is reloaded without moving.
                            if (reusables.currentMPId > 0)
                            {
                                reusables.currentMPId--;
                            }
                            if (current_tag == "CatAvg")
                            {

                               var ScoreCategoryAverageList = CyteRix.cyteRix().student.ScoresCategoryAverageInfo;
                                // Per-period category averages are derived from the full list and
                                // the current index, then stored in
                                // ScoresCategoryAverageInfoMPbase before the "CatAvg" adapter is
                                // built.
                                CyteRix.cyteRix().student.ScoresCategoryAverageInfoMPbase = CatInfoOnMarkingPeriodId(ScoreCategoryAverageList, reusables.currentMPId);

                                datalist.Adapter = new general_adapter_1(this, 0, "CatAvg", null);
                                progressBar.Visibility = ViewStates.Gone;
                            }
                            else if (current_tag == "SectionScores" || current_tag == "CLSScores")
                            {
                                showScores();
                            }
                            else if (current_tag == "Progress")
                            {
                                // Refreshes student.studentInfo with the getStudents() entry at
                                // reusables.lastSeenStu before ProgressPopulate runs.
                                var studentinfoList = CyteRix.cyteRix().getStudents();
                                CyteRix.cyteRix().student.studentInfo = studentinfoList[(reusables.lastSeenStu)];
                                ProgressPopulate();
                            }
                            else if (current_tag == "LiveNarratives")
                            {
                                LiveNarrativesService();
                            }
                            else
                            {
                                progressBar.Visibility = ViewStates.Gone;
                            }
                        }
                        else
                        {
                            progressBar.Visibility = ViewStates.Gone;
                        }

                    }
                }
                // Reached on every path that does not throw, including taps that changed nothing,
                // so the arrows and heading follow the current currentMPId.
                MpscrollBtns(MinLimit);
            }
            catch (Exception ex)
            {
                // The bar is hidden only when the field is set, so the handler does not throw a
                // second time while reporting.
                if(this.progressBar != null)
                {
                this.progressBar.Visibility = ViewStates.Gone; }
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Redraws the period arrows and heading for reusables.currentMPId. MaxLimit is the last
        /// index of markingReportCards for the report-card menu and of markingPeriods otherwise.
        /// btnright is hidden at min_limit and btnleft at MaxLimit, by equality only. Example: with
        /// 4 report cards, min_limit -1 and index 3, the back arrow shows, the forward arrow hides,
        /// and the heading reads markingReportCards[3].Description.
        /// </summary>
        public void MpscrollBtns(int min_limit)
        {
            try
            {
                var MaxLimit = 0;
                if (current_menu_option == "Reportcard")
                {
                    MaxLimit = CyteRix.cyteRix().student.markingReportCards.Length - 1;
                }
                else
                {
                    MaxLimit = CyteRix.cyteRix().student.markingPeriods.Length - 1;
                }
                var btn = listwithheading.FindViewById<ImageView>(Resource.Id.btnright);
                if (reusables.currentMPId == min_limit)
                {
                    btn.Visibility = ViewStates.Gone;
                }
                else
                {
                    btn.Visibility = ViewStates.Visible;
                }
                btn = listwithheading.FindViewById<ImageView>(Resource.Id.btnleft);
                if (MaxLimit == reusables.currentMPId)
                {
                    btn.Visibility = ViewStates.Gone;
                }
                else
                {
                    btn.Visibility = ViewStates.Visible;
                }
                // -1 has no array entry, so a fixed label replaces Description; any other index
                // outside the array throws and goes to generalInsight.
                if (reusables.currentMPId == -1)
                {
                    currentMPtext.Text = "Course Narrative";
                }
                else
                {
                    if (current_menu_option == "Reportcard")
                    {
                        currentMPtext.Text = CyteRix.cyteRix().student.markingReportCards[reusables.currentMPId].Description;
                    }
                    else
                    {
                        currentMPtext.Text = CyteRix.cyteRix().student.markingPeriods[reusables.currentMPId].Description;
                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Switches the screen to lesson-plan unit browsing, with only listwithheading visible, the
        /// survey button shown and the send button hidden. Arrows, heading and adapter then follow
        /// reusables.currentUnitId, and the min_limit argument is not read.
        /// </summary>
        public void LUnitsscrollBtns(int min_limit)
        {
            try
            {
                Exp_list.Visibility = ViewStates.Gone;
                Exp_ProgressReport.Visibility = ViewStates.Gone;
                listwithheading.Visibility = ViewStates.Visible;
                scd_list.Visibility = ViewStates.Gone;

                this.fileslayout.Visibility = ViewStates.Gone;
                var btn = listwithheading.FindViewById(Resource.Id.sendbtn);
                var serveybtn = listwithheading.FindViewById(Resource.Id.serveybtn);
                serveybtn.Visibility = ViewStates.Visible;
                btn.Visibility = ViewStates.Gone;
                // The list fills its parent with a top margin of 10 pixels and 10-pixel dividers
                // between unit rows.
                var param = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                param.TopMargin = 10;
                datalist.LayoutParameters = param;
                unitButtons();
                datalist.DividerHeight = 10;
                // The index comes straight from reusables.currentUnitId, so the bounds checks in
                // the lesson arrow handlers are what keep it inside unitAndLessonPlanNameInfo.
                currentLUnitsHeadtext.Text = CyteRix.cyteRix().student.unitAndLessonPlanNameInfo[reusables.currentUnitId].UnitName;

                datalist.Adapter = new lessonplandetailadapter(this, "LessonPlanUits");
                progressBar.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                if (this.progressBar != null)
                {
                this.progressBar.Visibility = ViewStates.Gone;
}
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Forward counterpart of mpPrevBtn: it raises the index while it is below the last report
        /// card or marking period, reloads per current_tag and redraws the arrows.
        /// </summary>
        [Export("mpNextBtn")]
        public void mpNextBtn(View v)
        {
            try
            {
                progressBar.Visibility = ViewStates.Visible;

                if (current_menu_option == "Reportcard")
                {
                    // Example: with 4 report cards the index moves up only from values below 3;
                    // from -1 it goes to 0 and the narrative for markingReportCards[0] is
                    // requested.
                    if (reusables.currentMPId < (CyteRix.cyteRix().student.markingReportCards.Length - 1))
                    {
                        // The increment happens before the tag branch, so offline narratives still
                        // advance the index even though nothing is downloaded.
                        reusables.currentMPId++;

                        if (current_tag == "RCSkills")
                        {
                            var selected_section = section_list[sectionPos];
                            var selected_mpid = CyteRix.cyteRix().student.markingReportCards[reusables.currentMPId].MarkingPeriodId;

                            if (reusables.StudentCourseSkillInfo != null)
                            {
                                CyteRix.cyteRix().student.courseSkillInfofiltered =
                                 reusables.StudentCourseSkillInfo.Where(skillrow => skillrow.SectionId == selected_section && skillrow.MarkingPeriodId == selected_mpid).ToArray();

                                datalist.Adapter = new general_adapter_1(this, 0, "RCSkills", null);
                            }
                            else
                            {
                                var testlist = new List<String>() { GetString(Resource.String.no_data), "test" };
                                datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu,"NO-INFO", testlist);
                            }
                            progressBar.Visibility = ViewStates.Gone;
                        }
                        else if (current_tag == "RCNarratives")
                        {
                            if (Common.isReachable())
                            {
                                var al9 = new CourseSevice(ServiceTag.Narrative, this);
                                al9.downloadNarratives(section_list[sectionPos], CyteRix.cyteRix().student.markingReportCards[reusables.currentMPId].MarkingPeriodId, "markingPeriod");
                            }
                            else
                            {
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowNetworkAlertMessage(this);
                            }

                        }
                        else
                        {
                            progressBar.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                    }
                }
                else
                {

                    // Outside the report-card menu the bound is markingPeriods, and the index here
                    // starts at 0 or above because mpPrevBtn stops at 0 on this path.
                    if (reusables.currentMPId < CyteRix.cyteRix().student.markingPeriods.Length - 1)
                    {
                        reusables.currentMPId++;
                        if (current_tag == "CatAvg")
                        {
                            var ScoreCategoryAverageList = CyteRix.cyteRix().student.ScoresCategoryAverageInfo;

                            CyteRix.cyteRix().student.ScoresCategoryAverageInfoMPbase = CatInfoOnMarkingPeriodId(ScoreCategoryAverageList, reusables.currentMPId);

                            // listswap(4) shows listwithheading with its send button and turns the
                            // progress bar on; the next lines bind the adapter and hide the bar
                            // again.
                            listswap(4);
                            datalist.Adapter = new general_adapter_1(this, 0, "CatAvg", null);
                            progressBar.Visibility = ViewStates.Gone;
                        }
                        else if (current_tag == "SectionScores" || current_tag == "CLSScores")
                        {
                            showScores();
                        }
                        else if (current_tag == "Progress")
                        {
                            var studentinfoList = CyteRix.cyteRix().getStudents();
                            CyteRix.cyteRix().student.studentInfo = studentinfoList[(reusables.lastSeenStu)];
                            ProgressPopulate();
                        }
                        else if (current_tag == "LiveNarratives")
                        {
                            LiveNarrativesService();
                        }
                        else
                        {
                            // Tags with no per-period view only clear the progress bar, but the
                            // index has still moved and MpscrollBtns updates the heading.
                            progressBar.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                    }
                }
                // Report card narratives use -1 as the lower bound, so after moving forward from -1
                // the back arrow is shown again.
                MpscrollBtns(current_menu_option == "Reportcard" && current_tag == "RCNarratives" ? -1 : 0);
            }
            catch (Exception ex)
            {
                if (this.progressBar != null)
                {
                this.progressBar.Visibility = ViewStates.Gone;
                }
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }



    }
}
