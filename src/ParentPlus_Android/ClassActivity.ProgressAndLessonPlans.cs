/*
 * Fills the class screen's progress, scores and lesson plan views from data held on the student
 * object of the CyteRix.cyteRix() singleton, using the reusables helper for shared state and error
 * reporting. markingPeriodSplit narrows the student's marking periods using portal specification
 * values and stores the current period's index in reusables.CurrentYearMpId. Depending on the
 * frmProgressMPChk and ib_MP_nullFill flags, it then loads progress through ProgressPopulate,
 * starts a grade level download, or calls markingPeriodSetup. ProgressPopulate downloads progress
 * for the selected period and attaches onClickDetails, which either jumps to the performance tab
 * for the tapped section or shows that score's note in a popup. PopulateLessonPlanDetail renders
 * the lesson summary tab, and populateSectionsLesson builds the section spinner whose selection
 * reloads lessons; each method body runs inside a try block that reports exceptions through
 * reusables.generalInsight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Graphics;
using Android.Support.V4.Content;
using Fragment = Android.App.Fragment;
using VelbeTix;
using ParentPlus_Android.Activities;
using System.Globalization;
using Android.Webkit;

namespace ParentPlus_Android
{
    public partial class ClassActivity : CommonActivity, iCyteRixervice, NavigationView.IOnNavigationItemSelectedListener
    {
        /// <summary>
        /// Inflates one gpa_block view, writes the label and value into it and appends it to
        /// myScrollRC; nothing is removed first, so every call adds one more block to whatever the
        /// container already holds.
        /// </summary>
        public void studentGpaDetails(string gpaText, string gpaValue)
        {
            try
            {
                //upper header layout: gpas
                myScrollRC = FindViewById<LinearLayout>(Resource.Id.myScrollRC);
                TextView headerGPA;
                TextView headerValue;
                // The layout is inflated with no root and only gets its parent when AddView runs
                // at the end of the method.
                LinearLayout sub_layout = (LinearLayout)((LayoutInflater)GetSystemService(Activity.LayoutInflaterService)).Inflate(Resource.Layout.gpa_block, null);
                headerGPA = sub_layout.FindViewById<TextView>(Resource.Id.gpa_type_text);
                headerGPA.Text = gpaText;
                headerValue = sub_layout.FindViewById<TextView>(Resource.Id.gpa_value_text);
                // The comparison is exact and case-sensitive; any other RegisteredSchool value,
                // including null, gets the default clickable background.
                if (reusables.RegisteredSchool == "MIS")
                {

                    headerValue.SetBackgroundResource(Resource.Drawable.gpavalueclickable_mis);
                }
                else
                {
                    headerValue.SetBackgroundResource(Resource.Drawable.gpavalueclickable);
                }
                headerValue.Text = gpaValue;
                myScrollRC.AddView(sub_layout);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Splits the student's marking periods into report card periods, comment periods and score
        /// periods, works out the index of the current period, then picks the next loading step
        /// from the flags; the order of these steps matters because the score filter overwrites the
        /// array the other two filters read.
        /// </summary>
        public void markingPeriodSplit()
        {

            try
            {
                // A null specification list is replaced on the singleton with an empty array, so
                // the Where calls below never run on null.
                if (CyteRix.cyteRix().portalSpecInfo == null)
                {
                    CyteRix.cyteRix().portalSpecInfo = new PortalSpecificationInfo[0];
                }

                // Only the first matching specification of each kind is used below; its
                // SpecificationValue holds the comma-separated marking period ids.
                PortalSpecificationInfo[] ReportCardColumnSpecs = CyteRix.cyteRix().portalSpecInfo.Where(r => r.SpecificationDescription == "MARKING_PERIODS_COLUMN" && r.SpecificationSubGroup == "SCORES_TAB").ToArray();
                PortalSpecificationInfo[] ReportCardSpecs = CyteRix.cyteRix().portalSpecInfo.Where(r => r.SpecificationDescription == "RC_COLUMN" && r.SpecificationSubGroup == "GRADES_TAB").ToArray();

                // When the student has no marking periods, filtering and index lookup are skipped
                // and CurrentYearMpId keeps whatever value it had.
                if (CyteRix.cyteRix().student.markingPeriods != null)
                {
                    List<int> TagIds = new List<int>();
                    List<int> RCTagIds = new List<int>();
                    // The current marking period id is read before filtering so it can be looked
                    // up in the filtered list.
                    int crrMPid = CyteRix.cyteRix().currentMarkingPeriodId;

                    // With no matching specification the value is empty, TagIds stays empty, and
                    // the score filter below leaves markingPeriods with no entries.
                    string tagValue = (ReportCardColumnSpecs == null || ReportCardColumnSpecs.Count() == 0) ? "" : ReportCardColumnSpecs[0].SpecificationValue;
                    string reportCardValue = (ReportCardSpecs == null || ReportCardSpecs.Count() == 0) ? "" : ReportCardSpecs[0].SpecificationValue;
                    if (tagValue.Length > 0)
                    {
                        // For example "3,7,12" becomes [3, 7, 12]; an entry int.Parse cannot read,
                        // such as an empty one from "3,,7", throws into the catch block before any
                        // marking period array is changed.
                        TagIds = tagValue.Split(',').Select(int.Parse).ToList();
                    }
                    if (reportCardValue.Length > 0)
                    {
                        RCTagIds = reportCardValue.Split(',').Select(int.Parse).ToList();
                    }
                    // Report cards and comments are filtered from the unfiltered array before it
                    // is overwritten. Example: ids 1 (type Q), 2 (COMMENT), 3 (UNUSED), RC ids
                    // "1,2" and tag ids "1,3" give report cards [1], comments [2] and marking
                    // periods [1].
                    CyteRix.cyteRix().student.markingReportCards = CyteRix.cyteRix().student.markingPeriods.Where(r => r.MarkingperiodType != "UNUSED" && r.MarkingperiodType != "COMMENT" && RCTagIds.Contains(r.MarkingPeriodId)).ToArray();
                    CyteRix.cyteRix().student.markingComments = CyteRix.cyteRix().student.markingPeriods.Where(r => r.MarkingperiodType != "UNUSED" && r.MarkingperiodType == "COMMENT" && RCTagIds.Contains(r.MarkingPeriodId)).ToArray();
                    CyteRix.cyteRix().student.markingPeriods = CyteRix.cyteRix().student.markingPeriods.Where(r => r.MarkingperiodType != "UNUSED" && r.MarkingperiodType != "COMMENT" && TagIds.Contains(r.MarkingPeriodId)).ToArray();


                    // CurrentYearMpId stores a position in the filtered array, not an id: with
                    // filtered ids [4, 9, 12] and current id 9 it becomes 1.
                    MarkingPeriodInfo[] crrArray = CyteRix.cyteRix().student.markingPeriods.Where(r => r.MarkingPeriodId == crrMPid).ToArray();
                    if (crrArray == null)
                    {

                        // If the current period was filtered out, the first period (index 0) is
                        // used when any remain, and -5 is stored when the filtered array is empty.
                        if (CyteRix.cyteRix().student.markingPeriods.Length != 0)
                        {
                            reusables.CurrentYearMpId = 0;
                        }
                        else
                        {
                            reusables.CurrentYearMpId = -5;
                        }
                    }
                    else if (crrArray.Length == 0)
                    {
                        if (CyteRix.cyteRix().student.markingPeriods.Length != 0)
                        {
                            reusables.CurrentYearMpId = 0;
                        }
                        else
                        {
                            reusables.CurrentYearMpId = -5;
                        }
                    }
                    else
                    {

                        // crrArray[0] is an element taken from this same array, so IndexOf returns
                        // its position.
                        reusables.CurrentYearMpId = Array.IndexOf(CyteRix.cyteRix().student.markingPeriods, crrArray[0]);

                    }

                }

                // From the progress path the computed index becomes the selected period and
                // progress is loaded at once.
                if (frmProgressMPChk == true)
                {
                    reusables.currentMPId = reusables.CurrentYearMpId;
                    ProgressPopulate();
                }
                else if (ib_MP_nullFill == true)
                {
                    if (Common.isReachable())
                    {
                        // Requests the student's grade level id instead of setting up marking
                        // periods on this call.
                        StudentsService studentService = new StudentsService(ServiceTag.studentGradeID, this);
                        studentService.downloadGradeLevelIdByStudentId();
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowNetworkAlertMessage(this);
                    }
                    // The flag is cleared whether or not the network was reachable, so the next
                    // call takes another branch.
                    ib_MP_nullFill = false;
                }
                else
                {
                    // Default path when neither flag is set.
                    markingPeriodSetup();
                }
                // Cleared after every call, so the progress branch runs only once per time the
                // flag is set.
                frmProgressMPChk = false;

                // This copy runs after the branch above, so code reached synchronously from
                // ProgressPopulate or markingPeriodSetup still sees the previous
                // reusables.markingReportCards; a null student array leaves it null.
                if (CyteRix.cyteRix().student.markingReportCards != null)
                {
                    reusables.markingReportCards = CyteRix.cyteRix().student.markingReportCards.ToList();
                }
                else
                {
                    reusables.markingReportCards = null;
                }


            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Shows a no-information list when there are no marking periods; otherwise starts the
        /// progress download for the period at reusables.currentMPId and makes sure list taps go to
        /// onClickDetails.
        /// </summary>
        public void ProgressPopulate()
        {
            try
            {
                bool ib_mp_check = false;
                // ib_mp_check is true only for a non-null, non-empty marking period array.
                if (CyteRix.cyteRix().student.markingPeriods == null)
                {
                    ib_mp_check = false;
                }
                else if (CyteRix.cyteRix().student.markingPeriods.Length == 0)
                {
                    ib_mp_check = false;
                }
                else { ib_mp_check = true; }

                if (!ib_mp_check)
                {
                    // The early return also skips attaching the item click handler below.
                    tabPref(3);
                    List<string> list = new List<string>() { GetString(Resource.String.tab_Scores), "test" };
                    datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", list);
                    progressBar.Visibility = (ViewStates)ViewStates.Gone;
                    return;
                }

                // On the online path this method leaves the progress bar visible; only the offline
                // branch and the catch block hide it.
                progressBar.Visibility = (ViewStates)ViewStates.Visible;
                if (Common.isReachable())
                {
                    StudentsService studentService = new StudentsService(ServiceTag.StudentProgressMarkingPeriod, this);
                    // currentMPId is used as an index; the -5 that markingPeriodSplit can store
                    // only occurs with an empty array, which returned above.
                    studentService.downloadStudentProgressByMarkingPeriod(CyteRix.cyteRix().student.markingPeriods[reusables.currentMPId].MarkingPeriodId);
                }
                else
                {
                    progressBar.Visibility = (ViewStates)ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this);
                }
                // Removing the handler before adding it keeps repeated calls from attaching
                // onClickDetails more than once.
                datalist.ItemClick -= onClickDetails;
                datalist.ItemClick += onClickDetails;
            }
            catch (Exception ex)
            {
                // The null check keeps the error path from throwing again if the failure happened
                // before the progress bar was assigned.
                if (progressBar != null)
                {
                    progressBar.Visibility = (ViewStates)ViewStates.Gone;
                }
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Handles list taps according to current_tag: on Progress it remembers the tapped section
        /// and switches to the performance tab with the score button checked, and on score lists it
        /// shows the tapped score's note.
        /// </summary>
        public void onClickDetails(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                reusables.TimerReset(this);
                var itempos = e.Position;
                // Negative positions are ignored for the Progress tab but still reach the score
                // branches, where ScoreAnnotationPopup compares them against the score count.
                if (e.Position >= 0 && current_tag == "Progress")
                {

                    frmProgress = true;
                    // A position greater than the summary count leaves prgs_sel_CourseId at its
                    // previous value, yet the tab switch below still happens.
                    if (itempos > CyteRix.cyteRix().student.studentProgressSummary.Count() || itempos < 0)
                    {
                        progressBar.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        //store the Section Id to fetch by MP id
                        prgs_sel_CourseId = CyteRix.cyteRix().student.studentProgressSummary[itempos].SectionId;
                    }
                    // The sender is the list view itself, so its Tag is changed to "Performance"
                    // and stays that way after tabchange.
                    View v = (View)sender;
                    v.Tag = "Performance";
                    tabchange(v);
                    rb = FindViewById<RadioButton>(score_btn_ref);
                    rb.Checked = true;
                    // While this flag is true, taps on the SectionScores list do not open note
                    // popups.
                    scoreProgressHandling = true;
                }
                else if (current_tag == "CLSScores")
                {
                    ScoreAnnotationPopup(e.Position);
                }
                else if (current_tag == "SectionScores" && !scoreProgressHandling)
                {
                    ScoreAnnotationPopup(e.Position);
                }

            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Shows the note of the score at the given position in a full-screen popup; positions at
        /// or past the score count and empty notes show nothing.
        /// </summary>
        private void ScoreAnnotationPopup(int selectedPosition)
        {
            try
            {
                if (selectedPosition < CyteRix.cyteRix().student.studentScoresInfoMPbase.Count())
                {

                    string notes = CyteRix.cyteRix().student.studentScoresInfoMPbase[selectedPosition].Note;
                    // Only the empty string is skipped here; any other note value, including null,
                    // opens the popup.
                    if (notes != "")
                    {

                        RelativeLayout viewGroup = (RelativeLayout)((LayoutInflater)GetSystemService(Activity.LayoutInflaterService)).Inflate(Resource.Layout.custom_popup_score, null);
                        // Keeps a reference to the popup's layout in popupWindow_layout.
                        popupWindow_layout = viewGroup;
                        viewGroup.FindViewById<TextView>(Resource.Id.custom_popup_score_content).Text = notes;
                        // The focusable argument is true, so the popup takes input focus while
                        // open.
                        var popupWindow = new PopupWindow(viewGroup, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, true);
                        popupWindow.ShowAtLocation(viewGroup, Android.Views.GravityFlags.Center, 0, 0);

                        // The close handler is attached to a newly inflated view, so each popup
                        // has exactly one handler; it also resets the reusables timer.
                        viewGroup.FindViewById<Button>(Resource.Id.custom_popup_score_close).Click += (send, es) =>
                        {
                            popupWindow.Dismiss();
                            reusables.TimerReset(this);
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// Switches the screen from the grades block to the lesson detail view, highlights the
        /// summary tab, fills the lesson name and dates, and shows the objective HTML or a
        /// no-information list.
        /// </summary>
        public void PopulateLessonPlanDetail()
        {
            try
            {
                FindViewById<FrameLayout>(Resource.Id.stu_grades_scr_lsn_block).Visibility = (ViewStates)ViewStates.Gone;
                lesson_detail.Visibility = (ViewStates)ViewStates.Visible;
                // The summary tab gets the highlight colours and the activity, digres and skst
                // tabs are reset to white backgrounds with action bar text.
                lessonSummary.SetBackgroundResource(Resource.Color.lessonPlanDetailColor);
                lessonActivity.SetBackgroundResource(Resource.Color.white);
                lessonDigres.SetBackgroundResource(Resource.Color.white);
                lessonSkst.SetBackgroundResource(Resource.Color.white);
                lessonSum.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.white)));
                lessonAct.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.action_bar_text)));
                lessonDig.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.action_bar_text)));
                lessonSks.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.action_bar_text)));


                TextView lessonName = (TextView)FindViewById(Resource.Id.lesson_name);
                TextView lessonStartDate = (TextView)FindViewById(Resource.Id.lesson_start_date);
                TextView lessonEndDate = (TextView)FindViewById(Resource.Id.lesson_end_date);

                lessonName.Text = CyteRix.cyteRix().student.lessonInfoDetails.LessonName;

                // A DateTimeFormatInfo built with the constructor is culture-independent, so month
                // names are always English whatever the device language.
                DateTimeFormatInfo months = new DateTimeFormatInfo();
                // endMonth holds the start date's month and startMonth the end date's month; each
                // is paired with its own date when the text is built below.
                var endMonthValue = CyteRix.cyteRix().student.lessonInfoDetails.StartDate.Month;
                string endMonth = months.GetMonthName(endMonthValue);
                var startMonthValue = CyteRix.cyteRix().student.lessonInfoDetails.EndDate.Month;
                string startMonth = months.GetMonthName(startMonthValue);

                // Day 5 of month 3 becomes "05-MAR-" followed by the year; the first three letters
                // of the month name are taken and upper-cased.
                lessonStartDate.Text = CyteRix.cyteRix().student.lessonInfoDetails.StartDate.Day.ToString().PadLeft(2, '0') + "-" + endMonth.Substring(0, 3).ToUpper() + "-" + CyteRix.cyteRix().student.lessonInfoDetails.StartDate.Year.ToString();
                lessonEndDate.Text = CyteRix.cyteRix().student.lessonInfoDetails.EndDate.Day.ToString().PadLeft(2, '0') + "-" + startMonth.Substring(0, 3).ToUpper() + "-" + CyteRix.cyteRix().student.lessonInfoDetails.EndDate.Year.ToString();
                lessonStartDate.Clickable = false;
                lessonEndDate.Clickable = false;

                lesson_Summary.Visibility = (ViewStates)ViewStates.Visible;
                lessondetail_list.Visibility = (ViewStates)ViewStates.Gone;

                // The objective is treated as HTML and shown in the WebView; with no objective,
                // the WebView is hidden and the list shows a no-information row instead.
                if (CyteRix.cyteRix().student.lessonInfoDetails.Objective != null)
                {
                    lesson_Summary.LoadDataWithBaseURL(null, CyteRix.cyteRix().student.lessonInfoDetails.Objective, "text/html", "FUTF-8", null);
                }
                else
                {
                    lesson_Summary.Visibility = (ViewStates)ViewStates.Gone;
                    lessondetail_list.Visibility = (ViewStates)ViewStates.Visible;
                    lessondetail_list.Adapter = new lessonplandetailadapter(this, "NO-INFO");
                }


            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Builds two parallel lists, DDcourse with display labels and section_list with section
        /// ids, so a spinner position indexes both, then binds the labels to the ScrollSections
        /// spinner.
        /// </summary>
        public void populateSectionsLesson()
        {
            try
            {

                // Both lists are recreated on every call, so the spinner gets an empty list when
                // the student has no sections.
                section_list = new List<int>();
                DDcourse = new List<string>();
                if (CyteRix.cyteRix().student.sections != null && CyteRix.cyteRix().student.sections.Length != 0)
                {
                    section_list = new List<int>();
                    DDcourse = new List<string>();
                    // i and arrayListenCnt end up equal to the number of sections, so each Insert
                    // below appends to the end of the list.
                    int i = 0;
                    int arrayListenCnt = 0;
                    i = 0;
                    int count = CyteRix.cyteRix().student.sections.Length;
                    for (int j = 0; j < count; j++)
                    {
                        string mDisplayNameOverride = "";
                        string displnameOver = CyteRix.cyteRix().student.sections[j].DisplayAsForPSName;
                        if (displnameOver != null && displnameOver.Length > 0)
                        {
                            mDisplayNameOverride = displnameOver;
                        }
                        String itemName;
                        // Without a display override the label is CourseName, then "(MeetingTime)
                        // " when the permission is on or a space otherwise, then CourseSection;
                        // for example Math, P2 and 01 give "Math(P2) 01" or "Math 01".
                        if (mDisplayNameOverride.Length == 0)
                        { mDisplayNameOverride = CyteRix.cyteRix().student.sections[j].CourseName; if (checkInnerPermissions("SHOW COURSE MEETING TIME FOR PARENT", "PARENT_LOGIN")) { mDisplayNameOverride = mDisplayNameOverride + "(" + CyteRix.cyteRix().student.sections[j].MeetingTime + ") "; } else { mDisplayNameOverride += " "; } itemName = mDisplayNameOverride + CyteRix.cyteRix().student.sections[j].CourseSection; }
                        else { itemName = mDisplayNameOverride; }
                        DDcourse.Insert(i, itemName);
                        section_list.Insert(i, CyteRix.cyteRix().student.sections[j].SectionId);
                        i++;
                        arrayListenCnt = i;
                    }

                    // Withdrawn courses are appended only outside the Classes menu and only when
                    // the permission check passes.
                    if (current_menu_option != "Classes")
                    {
                        if (checkInnerPermissions("SHOW_WITHDRWAN_COURSE_TO_PARENTS_AND_STUDENTS", "SHOW_WITHDRWAN_COURSE"))
                        {
                            if (CyteRix.cyteRix().student.withdrawnCourses != null)
                            {
                                count = CyteRix.cyteRix().student.withdrawnCourses.Length;
                                for (int withKi = 0; withKi < count; withKi++)
                                {
                                    string mDisplayNameOverride = "";
                                    string displnameOver = CyteRix.cyteRix().student.withdrawnCourses[withKi].DisplayAsForPSName;
                                    if (displnameOver != null && displnameOver.Length > 0)
                                    {
                                        mDisplayNameOverride = displnameOver;
                                    }
                                    if (mDisplayNameOverride.Length == 0)
                                    {
                                        mDisplayNameOverride = CyteRix.cyteRix().student.withdrawnCourses[withKi].CourseName;
                                    }


                                    // A non-empty delete status is appended in parentheses;
                                    // withdrawn course labels never include a section or meeting
                                    // time.
                                    if (CyteRix.cyteRix().student.withdrawnCourses[withKi].CourseDeleteStatus.Length > 0)
                                    {
                                        mDisplayNameOverride = mDisplayNameOverride + "(" + CyteRix.cyteRix().student.withdrawnCourses[withKi].CourseDeleteStatus + ") ";
                                    }
                                    // Indexes start at arrayListenCnt, so withdrawn courses are
                                    // appended after the enrolled sections and the two lists stay
                                    // aligned.
                                    DDcourse.Insert(arrayListenCnt + withKi, mDisplayNameOverride);
                                    section_list.Insert(arrayListenCnt + withKi, CyteRix.cyteRix().student.withdrawnCourses[withKi].SectionId);
                                }
                            }
                        }
                    }

                }
                else
                {
                    // No sections: the main list shows a no-information row, and the section
                    // block, heading block and progress bar are hidden.
                    List<string> tempDataEmpty = new List<string>() { GetString(Resource.String.tab_Scores), "test" };
                    datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", tempDataEmpty);
                    sectionBlock.Visibility = ViewStates.Gone;
                    listwithheading.FindViewById(Resource.Id.list_heading_red_block).Visibility = ViewStates.Gone;
                    progressBar.Visibility = (ViewStates)ViewStates.Gone;
                }
                // sectionPos indexes DDcourse and section_list and is reset to the first entry.
                sectionPos = 0;
                var adapter = new ArrayAdapter<string>(this, Resource.Layout.multiline_spinner_dropdown, DDcourse);
                adapter.SetDropDownViewResource(Resource.Layout.multiline_spinner_dropdown);
                ScrollSections.Adapter = adapter;
                // Selection changes load lessons only while unitServiceCall is true: the new
                // position is stored, previous data cleared, section buttons rebuilt and that
                // section's lessons displayed.
                ScrollSections.ItemSelected += (object sender, AdapterView.ItemSelectedEventArgs e) =>
                {
                    if (unitServiceCall)
                    {
                        Spinner sectionSp = (Spinner)sender;
                        sectionPos = sectionSp.SelectedItemPosition;
                        clearPrevData();
                        sectionButtons();
                        DisplaySection_Lessons();
                    }

                };
                // Selects the first entry; any ItemSelected event this causes still loads lessons
                // only when unitServiceCall is true.
                ScrollSections.SetSelection(0);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
