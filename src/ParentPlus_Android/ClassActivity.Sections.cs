/*
 * Builds the student's list of course sections, shows it in one of two spinners depending on the
 * current menu, and on each selection clears or downloads the data for the chosen section and the
 * active tab. populateSections fills two index-aligned lists: DDcourse holds the display names and
 * section_list holds the section ids. It also wires the spinner handlers that move sectionPos,
 * which the Display* methods, the next and previous buttons and the download calls all read.
 * Active sections are listed first and withdrawn courses after them, so a position at or past
 * sections.Length maps to withdrawnCourses[position - sections.Length]. Most methods catch every
 * exception and pass it to reusables.generalInsight with the class and method name, so failures
 * are logged and not shown to the user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Text.Style;
using Android.Widget;

namespace ParentPlus_Android
{
    public partial class ClassActivity : Activities.CommonActivity, VelbeTix.iCyteRixervice
    {
        /// <summary>
        /// Kept as fields so the exact delegate attached last time can be removed before a new one
        /// is attached. Detaching a freshly written lambda would remove nothing, because two
        /// separate lambdas never compare equal.
        /// </summary>
        private EventHandler<AdapterView.ItemSelectedEventArgs> courseIdsItemSelected;
        private EventHandler<AdapterView.ItemSelectedEventArgs> scrollSectionsItemSelected;

        /// <summary>
        /// Rebuilds DDcourse and section_list from the student held by VelbeTix.CyteRix.cyteRix(),
        /// then binds them to a spinner chosen by current_menu_option. Classes uses ScrollSections
        /// and returns early. Progress Reports sets up ScrollSections and then also continues into
        /// the courseIds setup below. Every other menu uses only courseIds. Calling it again
        /// replaces both lists and every handler it attaches, so repeated calls do not stack
        /// handlers.
        /// </summary>
        public void populateSections()
        {
            try
            {
                // scrollSectionCount ends equal to the number of active sections. Withdrawn
                // courses are inserted from that offset, which keeps them after the active ones.
                int scrollSectionCount = 0;
                int originalcrollSectionCount = 0;
                // The position selected in courseIds at the end. It stays 0 unless a section
                // matching prgs_sel_CourseId is found while frmProgress is set.
                int provideIndex = 0;
                section_list = new List<int>();
                DDcourse = new List<string>();
                int countIdx = 0;

                // Report cards take names and ids from studentGrades, not from sections, so the
                // sections/withdrawnCourses position mapping used by the Display* methods does not
                // apply to this list.
                if (current_menu_option == "Reportcard")
                {
                    List<VelbeTix.StudentGradeInfo> stdGrdInfo = VelbeTix.CyteRix.cyteRix().student.studentGrades.ToList();
                    DDcourse = stdGrdInfo.Select(row => row.CourseName).ToList();
                    section_list = stdGrdInfo.Select(row => row.SectionId).ToList();
                }
                else
                {
                    int numberOfCourses = VelbeTix.CyteRix.cyteRix().student.sections.Length;
                    for (int i = 0; i < numberOfCourses; i++)
                    {
                        int APCourseId = VelbeTix.CyteRix.cyteRix().student.sections[i].APCourseID;
                        string secName = "";
                        // The display name is preferred when it is non-null and non-empty.
                        // Otherwise the name is built as course name, optional meeting time in
                        // parentheses, then the course section.
                        string tempName = VelbeTix.CyteRix.cyteRix().student.sections[i].DisplayAsForPSName;
                        if (tempName != null && tempName.Length > 0)
                        {
                            secName = tempName;
                        }
                        if (secName.Length == 0)
                        {
                            secName = VelbeTix.CyteRix.cyteRix().student.sections[i].CourseName;
                            // With the meeting-time permission, "Algebra" meeting "P3" in section
                            // "02" becomes "Algebra(P3) 02". Without it the result is "Algebra
                            // 02".
                            if (checkInnerPermissions("SHOW COURSE MEETING TIME FOR PARENT", "PARENT_LOGIN"))
                            {
                                secName = secName + "(" + VelbeTix.CyteRix.cyteRix().student.sections[i].MeetingTime + ") ";
                            }
                            else
                            {
                                secName = secName + " ";
                            }
                            secName = secName + VelbeTix.CyteRix.cyteRix().student.sections[i].CourseSection;
                        }
                        // The same countIdx is used for both lists, which keeps a name and its
                        // section id at the same position.
                        DDcourse.Insert(countIdx, secName);
                        section_list.Insert(countIdx, VelbeTix.CyteRix.cyteRix().student.sections[i].SectionId);
                        // Remembers where the section chosen on the progress screen landed. For
                        // example, ids [101, 205, 330] with prgs_sel_CourseId 205 give
                        // provideIndex 1.
                        if (frmProgress && prgs_sel_CourseId == VelbeTix.CyteRix.cyteRix().student.sections[i].SectionId)
                        {
                            provideIndex = countIdx;
                        }
                        countIdx++;
                        scrollSectionCount = countIdx;
                    }
                    // Withdrawn courses are added on every menu except Classes, and only when the
                    // permission check passes.
                    if (current_menu_option != "Classes" && checkInnerPermissions("SHOW_WITHDRWAN_COURSE_TO_PARENTS_AND_STUDENTS", "SHOW_WITHDRWAN_COURSE"))
                    {
                        if (VelbeTix.CyteRix.cyteRix().student.withdrawnCourses != null)
                        {
                            numberOfCourses = VelbeTix.CyteRix.cyteRix().student.withdrawnCourses.Length;
                            for (int i = 0; i < numberOfCourses; i++)
                            {
                                String secName = "";
                                String tempName = VelbeTix.CyteRix.cyteRix().student.withdrawnCourses[i].DisplayAsForPSName;
                                if (tempName != null && tempName.Length > 0)
                                {
                                    secName = tempName;
                                }
                                if (secName.Length == 0)
                                {
                                    // Withdrawn courses fall back to the bare course name, with no
                                    // meeting time or section suffix.
                                    secName = VelbeTix.CyteRix.cyteRix().student.withdrawnCourses[i].CourseName;
                                }
                                // A non-empty delete status is appended in parentheses, so
                                // "Biology" with status "Dropped" becomes "Biology(Dropped) ".
                                if (VelbeTix.CyteRix.cyteRix().student.withdrawnCourses[i].CourseDeleteStatus.Length > 0)
                                {
                                    secName = secName + "(" + VelbeTix.CyteRix.cyteRix().student.withdrawnCourses[i].CourseDeleteStatus + ") ";
                                }
                                // With 3 active sections, withdrawn course i = 1 sits at position
                                // 4, and that becomes provideIndex when its id matches.
                                if (frmProgress && prgs_sel_CourseId == VelbeTix.CyteRix.cyteRix().student.withdrawnCourses[i].SectionId)
                                {
                                    originalcrollSectionCount = scrollSectionCount + i;
                                    provideIndex = originalcrollSectionCount;
                                }
                                // Inserting at scrollSectionCount + i is the same as appending,
                                // because the list already holds exactly scrollSectionCount active
                                // entries.
                                DDcourse.Insert(scrollSectionCount + i, secName);
                                section_list.Insert(scrollSectionCount + i, VelbeTix.CyteRix.cyteRix().student.withdrawnCourses[i].SectionId);
                            }
                        }
                    }
                }
                // The progress bar is shown first. Each path below either hides it directly or
                // leaves that to the code run by the selection it triggers.
                if (current_menu_option == "Progress Reports")
                {
                    try
                    {
                        progressBar.Visibility = Android.Views.ViewStates.Visible;
                        // A restriction record replaces the whole progress-report view with a
                        // single message. The selectors are hidden and restrictionListInfo's
                        // CustomMessage is shown if present, otherwise a fixed text.
                        if(VelbeTix.CyteRix.cyteRix().restrictionListInfo != null)
                        {
                            scoresSpinner.Visibility = Android.Views.ViewStates.Gone;
                            sectionBlock.Visibility = Android.Views.ViewStates.Gone;
                            rotationBlock.Visibility = Android.Views.ViewStates.Gone;
                            courseIds.Visibility = Android.Views.ViewStates.Gone;
                            if (VelbeTix.CyteRix.cyteRix().restrictionListInfo.CustomMessage != null){
                                List<string> data = new List<string> { VelbeTix.CyteRix.cyteRix().restrictionListInfo.CustomMessage};
                                datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "RESTRICTION-LIST", data);
                            }else{
                                List<string> data = new List<string> { "Your account has been restricted. Please contact your school’s administration for more information."};
                                datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "RESTRICTION-LIST", data);
                            }
                            progressBar.Visibility = Android.Views.ViewStates.Gone;
                            // Clears the pending navigation marker, because no report will be
                            // opened while the account is restricted.
                            reusables.handlingProgressReportNavigation = "";
                        }else{
                            // tabs and tabsKey are parallel: each visible title sits at the same
                            // index as the key later read back as current_tag ("PReports" or
                            // "CPReports").
                            List<string> tabs = new List<string>();
                            List<string> tabsKey = new List<string>();
                            tabs.Add("Progress Reports");
                            tabsKey.Add("PReports");
                            tabs.Add("Combined Progress Reports");
                            tabsKey.Add("CPReports");
                            string[] stringArray = tabs.ToArray();
                            tags = tabsKey.ToArray();
                            TabDesign(stringArray, 1, tags);
                            scoresSpinner.Visibility = Android.Views.ViewStates.Visible;
                            sectionBlock.Visibility = Android.Views.ViewStates.Visible;
                            rotationBlock.Visibility = Android.Views.ViewStates.Gone;
                            courseIds.Visibility = Android.Views.ViewStates.Gone;
                            // sectionPos starts at 0 until the spinner reports its selection.
                            sectionPos = 0;
                            var coursebinding = new ArrayAdapter<string>(this, Resource.Layout.course_spinner_layout_ios, DDcourse);
                            coursebinding.SetDropDownViewResource(Resource.Layout.course_spinner_layout_ios);
                            ScrollSections.Adapter = coursebinding;

                            // Removing before adding keeps exactly one OnScrollSectionForPR
                            // subscription. A method group compares equal to the one already
                            // attached, so the removal matches it.
                            ScrollSections.ItemSelected -= OnScrollSectionForPR;
                            ScrollSections.ItemSelected += OnScrollSectionForPR;
                            if (current_menu_option == "Progress Reports")
                            {
                                // Restores the position saved in ClassesSelectionAPCouresID by
                                // OnScrollSectionForPR, so returning to progress reports reopens
                                // the last section viewed.
                                ScrollSections.SetSelection(ClassesSelectionAPCouresID);
                            }
                            else
                            {
                                ScrollSections.SetSelection(0);
                            }
                        }               
                    }
                    catch (Exception ex)
                    {
                        // Errors in this branch are logged here and populateSections continues
                        // with the courseIds setup.
                        reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                    }
                }
                if (current_menu_option == "Classes")
                {
                    try
                    {
                        sectionPos = 0;
                        // The drop-down rows use course_spinner_layout while the closed spinner
                        // uses the _ios layout.
                        ArrayAdapter<string> coursebinding = new ArrayAdapter<string>(this, Resource.Layout.course_spinner_layout_ios, DDcourse);
                        coursebinding.SetDropDownViewResource(Resource.Layout.course_spinner_layout);
                        ScrollSections.Adapter = coursebinding;

                        // The previous Classes handler is detached first. Otherwise each
                        // repopulation would add another handler and one selection would load the
                        // section several times.
                        if (scrollSectionsItemSelected != null)
                        {
                            ScrollSections.ItemSelected -= scrollSectionsItemSelected;
                        }
                        // On each selection the handler resets the marking period to the current
                        // year and records the position. It then clears data cached for the old
                        // section, updates the arrow buttons and draws the new section, in that
                        // order, so stale data is not drawn.
                        scrollSectionsItemSelected = (object sender, AdapterView.ItemSelectedEventArgs e) =>
                        {
                            reusables.currentMPId = reusables.CurrentYearMpId;
                            Spinner spinner = (Spinner)sender;

                            sectionPos = spinner.SelectedItemPosition;
                            clearPrevData();
                            sectionButtons();
                            DisplaySection();
                        };
                        ScrollSections.ItemSelected += scrollSectionsItemSelected;
                        ScrollSections.SetSelection(0);
                    }
                    catch (Exception e) {
                        reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                    }
                    // Classes never reaches the courseIds setup below.
                    return;
                }

                // Every menu except Classes reaches here, Progress Reports included, and binds the
                // same names to the courseIds spinner.
                spinnerArrayAdapter = new ArrayAdapter<string>(this, Resource.Layout.support_simple_spinner_dropdown_item, DDcourse);
                spinnerArrayAdapter.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item);

                // Same detach-then-attach pattern as for ScrollSections, using the stored
                // delegate.
                if (courseIdsItemSelected != null)
                {
                    courseIds.ItemSelected -= courseIdsItemSelected;
                }
                // Dispatches on current_menu_option and then current_tag. Each download starts
                // from the section id at the selected position, with the progress bar shown first
                // and hidden at once on a missing connection or an unknown tag.
                courseIdsItemSelected = (object sender, AdapterView.ItemSelectedEventArgs e) =>
                {
                    Spinner spinner = (Spinner)sender;

                    sectionPos = spinner.SelectedItemPosition;
                    if (current_menu_option == "Reportcard")
                    {
                        progressBar.Visibility = Android.Views.ViewStates.Visible;
                        if (current_tag == "RCGrades")
                        {
                            if (VelbeTix.CyteRix.cyteRix().student.markingReportCards != null)
                            {
                                // displayRcGrades reads sectionPos after it has been lowered by
                                // one, so spinner position 2 is seen as 1 there.
                                sectionPos = sectionPos - 1;
                                displayRcGrades();
                            }
                        }
                        else if (current_tag == "RCSkills")
                        {
                            if (VelbeTix.Common.isReachable())
                            {
                                // The id comes from section_list at the selected position. For
                                // report cards that list was built from studentGrades.
                                int sctnId = section_list[sectionPos];
                                VelbeTix.CourseSevice downloader = new VelbeTix.CourseSevice(VelbeTix.ServiceTag.ReportCardSkills, this);
                                downloader.downloadSkillGrades(sctnId);
                            }
                            else
                            {
                                progressBar.Visibility = Android.Views.ViewStates.Gone;
                                reusables.ShowNetworkAlertMessage(this);
                            }
                        }
                        else if (current_tag == "RCNarratives")
                        {
                            if (VelbeTix.Common.isReachable())
                            {
                                int sctnId = section_list[sectionPos];
                                VelbeTix.CourseSevice downloader = new VelbeTix.CourseSevice(VelbeTix.ServiceTag.Narrative, this);
                                // The section id is passed as both of the first two arguments,
                                // with "course" as the scope.
                                downloader.downloadNarratives(sctnId, sctnId, "course");
                            }
                            else
                            {
                                progressBar.Visibility = Android.Views.ViewStates.Gone;
                                reusables.ShowNetworkAlertMessage(this);
                            }
                        }
                        else if (current_tag == "RCComments")
                        {
                            DisplayComments();
                        }
                        else
                        {
                            progressBar.Visibility = Android.Views.ViewStates.Gone;
                        }
                    }
                    else
                    {
                        progressBar.Visibility = Android.Views.ViewStates.Visible;
                        if (current_tag == "scoreProgress")
                        {
                            if (VelbeTix.Common.isReachable())
                            {
                                VelbeTix.StudentsService downloader = new VelbeTix.StudentsService(VelbeTix.ServiceTag.StudentProgress, this);
                                // The section-grade request is made only when marking periods have
                                // already been loaded on the student.
                                if (VelbeTix.CyteRix.cyteRix().student.markingPeriods != null)
                                {
                                    int sectionId;
                                    sectionId = section_list[spinner.SelectedItemPosition];
                                    downloader.downloadSectionGrades(sectionId);
                                }
                            }
                            else
                            {
                                progressBar.Visibility = Android.Views.ViewStates.Gone;
                                reusables.ShowNetworkAlertMessage(this);
                            }
                        }
                        else if (current_tag == "CatAvg")
                        {
                            if (VelbeTix.Common.isReachable())
                            {
                                // Category averages and scores both restart at the current-year
                                // marking period. MpscrollBtns(0) is then called after the request
                                // has been started.
                                reusables.currentMPId = reusables.CurrentYearMpId;
                                VelbeTix.CourseSevice downloader = new VelbeTix.CourseSevice(VelbeTix.ServiceTag.ScoreCategoryAverage, this);
                                int sectionId;
                                sectionId = section_list[spinner.SelectedItemPosition];
                                downloader.downloadScoresCategoryAverage(sectionId);
                                MpscrollBtns(0);
                            }
                            else
                            {
                                progressBar.Visibility = Android.Views.ViewStates.Gone;
                                reusables.ShowNetworkAlertMessage(this);
                            }
                        }
                        else if (current_tag == "SectionScores")
                        {
                            if (VelbeTix.Common.isReachable())
                            {
                                reusables.currentMPId = reusables.CurrentYearMpId;
                                VelbeTix.CourseSevice downloader = new VelbeTix.CourseSevice(VelbeTix.ServiceTag.Scores, this);
                                int sectionId;
                                sectionId = section_list[spinner.SelectedItemPosition];
                                downloader.downloadSectionScore(sectionId);
                                MpscrollBtns(0);
                            }
                            else
                            {
                                progressBar.Visibility = Android.Views.ViewStates.Gone;
                                reusables.ShowNetworkAlertMessage(this);
                            }
                        }
                        else if (current_tag == "LiveNarratives")
                        {
                            // Live narratives take their connectivity check inside
                            // LiveNarrativesService. That method reads reusables.currentMPId, so
                            // the reset must come before the call.
                            reusables.currentMPId = reusables.CurrentYearMpId;
                            LiveNarrativesService();
                            MpscrollBtns(0);
                        }
                        else
                        {
                            progressBar.Visibility = Android.Views.ViewStates.Gone;
                        }
                    }
                };
                // The handler is attached before the adapter is set, so it is already in place
                // when the spinner reports a selection.
                courseIds.ItemSelected += courseIdsItemSelected;

                courseIds.Adapter = spinnerArrayAdapter;

                // With no sections, a "no info" row is shown and the progress bar is hidden,
                // because no selection handler will run to hide it.
                if (section_list.Count == 0)
                {

                    List<string> data = new List<string> { GetString(Resource.String.no_info_available), "test" };
                    datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", data);
                    progressBar.Visibility = Android.Views.ViewStates.Gone;
                }
                else
                {
                    // Preselects the section carried over from the progress screen, or the first
                    // entry.
                    courseIds.SetSelection(provideIndex);
                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }

           
        }

       

        /// <summary>
        /// Requests live narratives for the marking period at index reusables.currentMPId in
        /// markingPeriods and for the section at sectionPos. That index must be valid for the
        /// student's markingPeriods array.
        /// </summary>
        private void LiveNarrativesService()
        {
            try
            {
                if (VelbeTix.Common.isReachable())
                {
                    VelbeTix.CourseSevice downloader = new VelbeTix.CourseSevice(VelbeTix.ServiceTag.LiveNarratives, this);
                    downloader.GetLiveNarrativesDetails(VelbeTix.CyteRix.cyteRix().student.markingPeriods[reusables.currentMPId].MarkingPeriodId, section_list[sectionPos]);
                }
                else
                {
                    progressBar.Visibility = Android.Views.ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this);
                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// ScrollSections handler on the progress-reports screen. It follows the same clear,
        /// buttons, draw order as the Classes handler.
        /// </summary>
        private void OnScrollSectionForPR(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;

            int Idx = spinner.SelectedItemPosition;
            sectionPos = spinner.SelectedItemPosition;

            clearPrevData();
            sectionButtons();
            DisplaySectionForPR();

            // Saving the position lets the next populateSections restore it through
            // SetSelection(ClassesSelectionAPCouresID).
            if (current_menu_option == "Progress Reports") {
                ClassesSelectionAPCouresID = Idx;
            }
    }
        /// <summary>
        /// Shows the single or combined progress report for the current tab, then fills the teacher
        /// line in the section header.
        /// </summary>
        private void DisplaySectionForPR()
        {
           
            try
            {
                if (section_list.Count == 0)
                {


                    List<string> data = new List<string> { GetString(Resource.String.no_info_available), "test" };

                    datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", data);
                    progressBar.Visibility = Android.Views.ViewStates.Gone;

                }
                else
                {
                    // Maps sectionPos back onto the source arrays: with 4 active sections,
                    // position 5 selects withdrawnCourses[1], and position 2 selects sections[2].
                    VelbeTix.StudentSectionInfo course = null;
                    int numberOfSections = 0;
                    if (VelbeTix.CyteRix.cyteRix().student.sections != null)
                    {
                        numberOfSections = VelbeTix.CyteRix.cyteRix().student.sections.Length;
                    }
                    if (sectionPos >= numberOfSections)
                    {
                        if (VelbeTix.CyteRix.cyteRix().student.withdrawnCourses != null)
                        {
                            course = VelbeTix.CyteRix.cyteRix().student.withdrawnCourses[sectionPos - numberOfSections];
                        }
                    }
                    else
                    {
                        if (VelbeTix.CyteRix.cyteRix().student.sections != null)
                        {
                            course = VelbeTix.CyteRix.cyteRix().student.sections[sectionPos];
                        }
                    }
                    if (current_tag == "PReports")
                    {
                        // The single report needs the selected course's section id. The combined
                        // report takes no section.
                        ProgressReportDataDisplay(course.SectionId);
                    }
                    else if (current_tag == "CPReports")
                    {
                        CombindProgressReportDataDisplay();
                    }

                    if (course != null)
                    {
                        string tempSectionName = course.DisplayAsForPSName;

                        TextView teacher = scoresSpinner.FindViewById<TextView>(Resource.Id.sec_teacher);
                        teacher.Text = course.Teacher;
                        // Room labels are hidden on progress reports. DisplaySection shows them
                        // again for Classes.
                        scoresSpinner.FindViewById<TextView>(Resource.Id.sec_room).Visibility = Android.Views.ViewStates.Gone;
                        scoresSpinner.FindViewById<TextView>(Resource.Id.sec_room_value).Visibility = Android.Views.ViewStates.Gone;
                    }
                }

            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Exported so a layout can name it in an onClick attribute. Moving ScrollSections to the
        /// next entry fires its selection handler, which loads the new section.
        /// </summary>
        [Java.Interop.Export("nextSection")]
        public void nextSection(Android.Views.View v)
        {
            try
            {
                // Advances only when another entry exists: with 3 entries, sectionPos 2 stays at
                // 2.
                if(section_list.Count() > sectionPos + 1){
                    progressBar.Visibility = Android.Views.ViewStates.Visible;
                    sectionPos = sectionPos + 1;
                    ScrollSections.SetSelection(sectionPos);
                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The clicked view's Tag must hold the address as a string. It is parsed and opened with
        /// an ACTION_VIEW intent for whichever app handles it.
        /// </summary>
        [Java.Interop.Export("openInBrowser")]
        public void openInBrowser(Android.Views.View v)
        {
            try
            {
                var uri = Android.Net.Uri.Parse(v.Tag.ToString());
                var intent = new Intent(Intent.ActionView, uri);
                StartActivity(intent);
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Exported for a layout onClick. It steps back one entry and stops at position 0.
        /// </summary>
        [Java.Interop.Export("prevSection")]
        public void prevSection(Android.Views.View v)
        {
            try
            {
                if(sectionPos > 0){
                    progressBar.Visibility = Android.Views.ViewStates.Visible;
                    sectionPos = sectionPos - 1;
                    ScrollSections.SetSelection(sectionPos);
                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Updates the header arrows. Invisible, rather than Gone, keeps their space in the layout
        /// so the header does not shift.
        /// </summary>
        public void sectionButtons()
        {
            ImageView aImage = scoresSpinner.FindViewById<ImageView>(Resource.Id.sec_next_btn);
            // The next arrow hides on the last entry: with 3 entries, sectionPos 2 hides it. With
            // 0 entries it is hidden as well.
            if ((sectionPos + 1) >= section_list.Count())
            {
                aImage.Visibility = Android.Views.ViewStates.Invisible;
            }
            else
            {
                aImage.Visibility = Android.Views.ViewStates.Visible;
            }


            aImage = scoresSpinner.FindViewById<ImageView>(Resource.Id.sec_prevbtn);
            if (sectionPos == 0)
            {
                aImage.Visibility = Android.Views.ViewStates.Invisible;
            }
            else
            {
                aImage.Visibility = Android.Views.ViewStates.Visible;
            }
        }

        /// <summary>
        /// Drops homework, class, file-folder and link-folder data cached on the shared student, so
        /// the next section drawn does not show the previous section's content.
        /// </summary>
        public void clearPrevData()
        {
            VelbeTix.CyteRix.cyteRix().student.stdntHWDetailsInformation = null;
            VelbeTix.CyteRix.cyteRix().student.stdntClassInformation = null;
            VelbeTix.CyteRix.cyteRix().student.ClassesAllFolderInfo = null;
            VelbeTix.CyteRix.cyteRix().student.ClassesLinksFolderInfo = null;
        }
        /// <summary>
        /// Report-card comments for the selected position. The adapter is given sectionPos directly
        /// instead of the last-seen student and runs in "RCComments" mode once report cards are
        /// loaded.
        /// </summary>
        public void DisplayComments()
        {
            try
            {
                if (VelbeTix.CyteRix.cyteRix().student.markingReportCards != null)
                {

                    List<string> data = new List<string> { GetString(Resource.String.no_info_available), "test" };

                    datalist.Adapter = new general_adapter_1(this, sectionPos, "RCComments", data);
                    progressBar.Visibility = Android.Views.ViewStates.Gone;
                }
                else
                {

                    List<string> data = new List<string> { GetString(Resource.String.no_info_available), "test" };

                    datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", data);
                    progressBar.Visibility = Android.Views.ViewStates.Gone;
                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// Draws the content for the active Classes tab, then fills the header with teacher and
        /// room. "CLSSummary" and "CLSAlerts" share showClasses. Any other tag draws no content and
        /// only updates the header.
        /// </summary>
        public void DisplaySection()
        {
            try
            {
                if (section_list.Count == 0)
                {


                    List<string> data = new List<string> { GetString(Resource.String.no_info_available), "test" };

                    datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", data);
                    progressBar.Visibility = Android.Views.ViewStates.Gone;

                }
                else
                {
                    if (current_tag == "CLSSummary" || current_tag == "CLSAlerts")
                    {
                        showClasses();
                    }
                    else if (current_tag == "CLSLinks")
                    {
                        showLinks();
                    }
                    else if (current_tag == "CLSFiles")
                    {
                        showFiles();
                    }
                    else if (current_tag == "CLSHW")
                    {
                        showHomeWork();
                    }
                    else if (current_tag == "CLSScores")
                    {
                        showScores();
                    }
                    else if (current_tag == "CLSPATT")
                    {
                        ShowPeriodAtt();
                    }

                    VelbeTix.StudentSectionInfo course = null;
                    int numberOfSections = 0;
                    if (VelbeTix.CyteRix.cyteRix().student.sections != null)
                    {
                        numberOfSections = VelbeTix.CyteRix.cyteRix().student.sections.Length;
                    }
                    // Same position mapping as in DisplaySectionForPR: positions past the active
                    // sections index into withdrawnCourses.
                    if (sectionPos >= numberOfSections)
                    {
                        if (VelbeTix.CyteRix.cyteRix().student.withdrawnCourses != null)
                        {
                            course = VelbeTix.CyteRix.cyteRix().student.withdrawnCourses[sectionPos - numberOfSections];
                        }
                    }
                    else
                    {
                        if (VelbeTix.CyteRix.cyteRix().student.sections != null)
                        {
                            course = VelbeTix.CyteRix.cyteRix().student.sections[sectionPos];
                        }
                    }

                    if (course != null)
                    {
                        string tempSectionName = course.DisplayAsForPSName;

                        TextView teacher = scoresSpinner.FindViewById<TextView>(Resource.Id.sec_teacher);
                        teacher.Text = course.Teacher;
                        // The same variable is reused for the room value and then the room label.
                        // The value view is always made visible, and the label is made visible
                        // only when a room exists.
                        teacher = scoresSpinner.FindViewById<TextView>(Resource.Id.sec_room_value);
                        teacher.Visibility = Android.Views.ViewStates.Visible;
                        // A null or empty room blanks both the value and the "Room:" label, so the
                        // header does not show a label with nothing after it.
                        if (course.Room != null)
                        {
                            if (course.Room.Length > 0)
                            {
                                teacher.Text = course.Room;

                                teacher = scoresSpinner.FindViewById<TextView>(Resource.Id.sec_room);
                                teacher.Visibility = Android.Views.ViewStates.Visible;
                                teacher.Text = "Room:";
                            }
                            else
                            {
                                teacher.Text = "";

                                teacher = scoresSpinner.FindViewById<TextView>(Resource.Id.sec_room);
                                teacher.Text = "";
                            }
                        }
                        else
                        {
                            teacher.Text = "";

                            teacher = scoresSpinner.FindViewById<TextView>(Resource.Id.sec_room);
                            teacher.Text = "";
                        }
                    }
                }

            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Lessons variant of DisplaySection. It asks for the unit and lesson-plan list of the
        /// selected section instead of drawing a tab, then fills the same teacher and room header.
        /// </summary>
        public void DisplaySection_Lessons()
        {
            try
            {
                if (section_list.Count == 0)
                {


                    List<string> data = new List<string> { GetString(Resource.String.no_info_available), "test" };

                    datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", data);
                    progressBar.Visibility = Android.Views.ViewStates.Gone;

                }
                else
                {
                    progressBar.Visibility = Android.Views.ViewStates.Visible;
                    // Flags the pending unit request and resets the current unit to 0 before the
                    // download starts.
                    unitServiceCall = true;
                    reusables.currentUnitId = 0;
                    if (VelbeTix.Common.isReachable())
                    {
                        VelbeTix.CourseSevice downloader = new VelbeTix.CourseSevice(VelbeTix.ServiceTag.UnitAndLessonPlanName, this);
                        int sectionId;
                        sectionId = section_list[sectionPos];
                        downloader.getLessonPlanUnitsAndLessonsForStudent(sectionId);
                    }
                    else
                    {
                        progressBar.Visibility = Android.Views.ViewStates.Gone;
                        reusables.ShowNetworkAlertMessage(this);
                    }
                    // The header is filled whether or not the request could be sent.
                    VelbeTix.StudentSectionInfo course = null;
                    int numberOfSections = 0;
                    if (VelbeTix.CyteRix.cyteRix().student.sections != null)
                    {
                        numberOfSections = VelbeTix.CyteRix.cyteRix().student.sections.Length;
                    }
                    if (sectionPos >= numberOfSections)
                    {
                        if (VelbeTix.CyteRix.cyteRix().student.withdrawnCourses != null)
                        {
                            course = VelbeTix.CyteRix.cyteRix().student.withdrawnCourses[sectionPos - numberOfSections];
                        }
                    }
                    else
                    {
                        if (VelbeTix.CyteRix.cyteRix().student.sections != null)
                        {
                            course = VelbeTix.CyteRix.cyteRix().student.sections[sectionPos];
                        }
                    }

                    if (course != null)
                    {
                        string tempSectionName = course.DisplayAsForPSName;

                        TextView teacher = scoresSpinner.FindViewById<TextView>(Resource.Id.sec_teacher);
                        teacher.Text = course.Teacher;
                        teacher = scoresSpinner.FindViewById<TextView>(Resource.Id.sec_room_value);
                        teacher.Visibility = Android.Views.ViewStates.Visible;
                        if (course.Room != null)
                        {
                            if (course.Room.Length > 0)
                            {
                                teacher.Text = course.Room;

                                teacher = scoresSpinner.FindViewById<TextView>(Resource.Id.sec_room);
                                teacher.Visibility = Android.Views.ViewStates.Visible;
                                teacher.Text = "Room:";
                            }
                            else
                            {
                                teacher.Text = "";

                                teacher = scoresSpinner.FindViewById<TextView>(Resource.Id.sec_room);
                                teacher.Text = "";
                            }
                        }
                        else
                        {
                            teacher.Text = "";

                            teacher = scoresSpinner.FindViewById<TextView>(Resource.Id.sec_room);
                            teacher.Text = "";
                        }
                    }
                }

            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Starts the first downloads for a screen. Report cards fetch the student's grades for
        /// marking period 0. Other menus fetch section grades, category averages and scores for
        /// prgs_sel_CourseId.
        /// </summary>
        public void markingPeriodSetup()
        {
            try
            {
                if (VelbeTix.Common.isReachable())
                {

                    if (current_menu_option == "Reportcard")
                    {
                        reusables.currentMPId = 0;
                        VelbeTix.StudentsService downloader = new VelbeTix.StudentsService(VelbeTix.ServiceTag.ReportCardGrades, this);
                        downloader.downloadStudentGrades();
                    }
                    else
                    {

                        // Without a section carried over from the progress screen, the first
                        // active section and marking period 0 are used, which needs at least one
                        // entry in sections.
                        if (frmProgress == false)
                        {
                            reusables.currentMPId = 0;
                            prgs_sel_CourseId = VelbeTix.CyteRix.cyteRix().student.sections[0].SectionId;
                        }

                        // The three requests use the same section id, each with its own service
                        // tag.
                        VelbeTix.StudentsService downloader = new VelbeTix.StudentsService(VelbeTix.ServiceTag.StudentProgress, this);
                        downloader.downloadSectionGrades(prgs_sel_CourseId);

                        VelbeTix.CourseSevice downloader2 = new VelbeTix.CourseSevice(VelbeTix.ServiceTag.ScoreCategoryAverage, this);
                        downloader2.downloadScoresCategoryAverage(prgs_sel_CourseId);

                        VelbeTix.CourseSevice downloader3 = new VelbeTix.CourseSevice(VelbeTix.ServiceTag.Scores, this);
                        downloader3.downloadSectionScore(prgs_sel_CourseId);
                    }
                }
                else
                {
                    progressBar.Visibility = Android.Views.ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this);
                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
    }
}
