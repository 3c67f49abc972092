/*
 * Backs many different list screens with one BaseAdapter, and a string tag given at construction
 * chooses how it behaves. For each refresh, Count runs first. It reads the matching array from the
 * shared CyteRix() or CyteRix().student data, sets the row count, the empty-state message and the
 * grade and average display flags, and switches the tag to "NO-INFO" when it finds nothing.
 * GetView then inflates a layout for the tag. In a second pass it fills the rows of the tags that
 * share the generic alerts layout, relying on the counters and flags Count left in fields. The
 * recipient-picker tags keep a filterable copy of the address list, and two nested listeners turn
 * check-box changes into additions and removals on the shared recipient lists and the recipient
 * strings.
 */
using System;
using VelbeTix;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Java.Interop;
using Microsoft.AppCenter.Analytics;

namespace ParentPlus_Android
{
    /// <summary>
    /// One instance serves one tag for its whole life, except that Count may rewrite _tag to
    /// "NO-INFO". To show a different kind of list, build a new adapter rather than changing the
    /// tag.
    /// </summary>
    public class general_adapter_1 : BaseAdapter
    {
        /// <summary>
        /// Activity used to inflate rows, start the email and dial intents and show toasts. The
        /// recipient rows pass it on to the nested listeners.
        /// </summary>
        Activity _activity;
        /// <summary>
        /// Row counters shared between Count and GetView. For "All Messages" and "All Alerts",
        /// anounceCnt and alrtcnt mark where announcements end and alerts begin, so GetView's index
        /// arithmetic depends on Count having run first. None of the three is reset at the start of
        /// Count, so a branch that finds null data returns the value left by the previous call.
        /// </summary>
        int cnt, anounceCnt, alrtcnt;
        /// <summary>
        /// Selects the branch in both Count and GetView. It is compared by exact, case-sensitive
        /// string equality. Count overwrites it with "NO-INFO" when the count comes out zero.
        /// </summary>
        string _tag;
        /// <summary>
        /// Scratch text reused inside the "scoreProgress" fill: first the marking-period
        /// description, then the average, then the grade symbol. Because it is a field, a period
        /// lookup that fails leaves the text from the previous row.
        /// </summary>
        string scoresDetails;
        /// <summary>
        /// Its meaning depends on the tag. For "DirectoryInfo" it is the audience (0 staff, 1
        /// contact, 2 student). For "schedule" it is the day number. For "disciplinedetail" it is
        /// the index of the selected incident. For "RCGrades" and "RCComments" it is the index into
        /// reusables.AllGradesSorted. For the three section homework tags, 0 selects the staff
        /// handling of the section-class text.
        /// </summary>
        int _sturef;

        /// <summary>
        /// Both flags start true. Only the score tags in Count change them, through
        /// checkInnerPermissions. GetView hides the grade-symbol or average views when the matching
        /// flag is false.
        /// </summary>
        bool disp_grade = true;
        bool disp_avg = true;

        /// <summary>
        /// Message placed in the no-information layout. Count sets it per tag. Many GetView
        /// branches treat an empty value as the signal to draw real rows instead of the message.
        /// </summary>
        string _no_info_text = "";
        /// <summary>
        /// Field definitions for the directory rows, taken in Count from
        /// student.directoryFieldInfo. GetView pairs entries 0 to 5 with DI.Item1 to DI.Item6 and
        /// uses each FieldName as a line label.
        /// </summary>
        DirectoryFieldInfo[] DFI;
        /// <summary>
        /// Caller-supplied strings whose use depends on the tag. For "disciplinedetail" they are
        /// the label and value lines. For "RESTRICTION-LIST", "NO-INFO" and "NOT-ENABLED" the
        /// message is element 0. "NO-PERMISSION" only checks that the list is non-null.
        /// </summary>
        List<string> DispDetail;
        /// <summary>
        /// Created in Count for "DirectoryInfo", with this adapter passed to the StudentsService
        /// constructor.
        /// </summary>
        VelbeTix.StudentsService service;
        /// <summary>
        /// The directory audience Count chose from _sturef. GetView uses it to pick the image cache
        /// and to decide whether to show the View Students link.
        /// </summary>
        ApplicationEnumsUserType fiterType;
        ListView _lisitem;
        /// <summary>
        /// tempEmails is the list the rows are drawn from, and Filter narrows it in place.
        /// tempEmailsFilteredList keeps the full list so that Filter can rebuild tempEmails after
        /// each search. The two message lists below work the same way for "AddRecipients_Message".
        /// </summary>
        List<EmailAddressList> tempEmails;
        List<EmailAddressList> tempEmailsFilteredList;
        List<MessageRecipientsList> tempMessages;
        List<MessageRecipientsList> tempMessagesFilteredList;
        /// <summary>
        /// Holds the row built by the latest GetView call. Because it is a field and not a local, a
        /// GetView path that inflates nothing returns the row built for an earlier position.
        /// </summary>
        View view;

        /// <summary>
        /// Stores the context and tag. For "AddRecipients" it copies the shared EmailAddresses into
        /// tempEmails, so Filter can change the copy without touching the source, and keeps a
        /// second copy as the unfiltered master. Any exception is logged through
        /// reusables.generalInsight, and the adapter keeps whatever fields were set before the
        /// failure.
        /// </summary>
        public general_adapter_1(Activity context, int stu_ref, string arg_tag, List<string> DisDtil = null)
        {
            try
            {
                _activity = context;
                _tag = arg_tag;
                _sturef = stu_ref;
                // DisDtil defaults to null; the tags that read DispDetail either test for null or
                // rely on the caller supplying it.
                DispDetail = DisDtil;
                if (_tag == "AddRecipients")
                {
                    // ToList builds a new list, so the Insert below and later Filter calls change
                    // only this copy and not CyteRix().EmailAddresses.
                    tempEmails = VelbeTix.CyteRix.cyteRix().EmailAddresses.ToList();
                    // Select All is added only when there are at least two addresses. With a
                    // single address, position 0 is a real recipient, and the listener tells these
                    // cases apart by checking the name at index 0.
                    if (tempEmails != null && tempEmails.Count > 1)
                    {
                        // The Select All row has an empty EmailAddress and default recipient IDs.
                        // The listeners start their loops at index 1 so this row is never added as
                        // a recipient.
                        EmailAddressList temp = new EmailAddressList();
                        temp.Name = "Select All";
                        temp.EmailAddress = "";
                        tempEmails.Insert(0, temp);
                    }
                    // Master copy used by Filter. It includes the Select All row, so the search
                    // can filter that row out like any other.
                    tempEmailsFilteredList = new List<EmailAddressList>();
                    // AddRange copies references, so both lists hold the same EmailAddressList
                    // objects.
                    tempEmailsFilteredList.AddRange(tempEmails);
                }
            }
            catch (Exception ex)
            {
                // Constructor errors are logged with the class and method name instead of being
                // thrown, so the adapter is still created.
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Works like the shorter constructor, but also keeps the ListView reference, cleans the
        /// address list before use and supports the "AddRecipients_Message" tag. The fields are
        /// assigned before the try, so the tag and context are set even if loading the lists
        /// throws.
        /// </summary>
        public general_adapter_1(Activity context, int stu_ref, string arg_tag, List<string> DisDtil, ListView lisitem)
        {
            _activity = context;
            _tag = arg_tag;
            _sturef = stu_ref;
            DispDetail = DisDtil;
            _lisitem = lisitem;
            try
            {
                if (_tag == "AddRecipients")
                {
                    // ToList copies the shared collection, so the Where and Remove steps below
                    // leave CyteRix().EmailAddresses untouched.
                    List<EmailAddressList> tempemailAddress = VelbeTix.CyteRix.cyteRix().EmailAddresses.ToList();
                    // Drops entries whose address is null or a single space. Every remaining row
                    // then has an address string for GetView and the listener to compare.
                    tempEmails = tempemailAddress.Where(item => item.EmailAddress != null && !item.EmailAddress.Equals(" ")).ToList();
                    // Removes the entry whose address is exactly "plusportalAdmin". Single needs
                    // exactly one such entry; with two it throws, and the catch logs it before
                    // tempEmailsFilteredList is built.
                    if (tempEmails.Exists(s => s.EmailAddress.Equals("plusportalAdmin")))
                    {
                        tempEmails.Remove(tempEmails.Single(s => s.EmailAddress.Equals("plusportalAdmin")));
                    }
                    // The two-entry rule is applied after the cleaning above. Example: three raw
                    // entries, one with a blank address, leave two rows, so Select All is inserted
                    // and the list ends with three rows.
                    if (tempEmails != null && tempEmails.Count > 1)
                    {
                        EmailAddressList temp = new EmailAddressList();
                        temp.Name = "Select All";
                        temp.EmailAddress = "";
                        tempEmails.Insert(0, temp);
                    }
                    // Master list for Filter, built after the Select All row is in place, so it
                    // contains that row too.
                    tempEmailsFilteredList = new List<EmailAddressList>();
                    tempEmailsFilteredList.AddRange(tempEmails);
                }
                else if (_tag == "AddRecipients_Message")
                {
                    // Message recipients are copied the same way. Their Select All row sets only
                    // RecipientName, so its RecipientID and RecipientTypeID keep their default
                    // values.
                    tempMessages = VelbeTix.CyteRix.cyteRix().MsgRecipientsList.ToList();
                    if (tempMessages != null && tempMessages.Count > 1)
                    {
                        MessageRecipientsList temp = new MessageRecipientsList();
                        temp.RecipientName = "Select All";
                        tempMessages.Insert(0, temp);
                    }
                    // Unfiltered master copy for Filter on the message tag, Select All row
                    // included.
                    tempMessagesFilteredList = new List<MessageRecipientsList>();
                    tempMessagesFilteredList.AddRange(tempMessages);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Reports whether a portal setting allows a feature. For the two grade-level keys it
        /// returns true only when the first matching setting lists the student's grade level in its
        /// comma-separated value, so a missing setting gives false. For any other key it returns
        /// false only when some matching setting has the value "N", so a missing setting gives
        /// true.
        /// </summary>
        public bool checkInnerPermissions(string modulename, string sub_grp)
        {
            // Takes every setting whose description and subgroup both match; for the grade-level
            // keys only the first one is read.
            var f = VelbeTix.CyteRix.cyteRix().portalSpecInfo.Where(r => r.SpecificationDescription == modulename && r.SpecificationSubGroup == sub_grp).ToArray();
            if (modulename == "SHOW_AVERAGE_COLUMN_FOR_GRADELEVEL" || modulename == "SHOW_GRADE_COLUMN_FOR_GRADELEVEL")
            {
                bool out_1 = false;
                if (f.Count() > 0)
                {
                    // Both strings are wrapped in commas so that whole entries are compared.
                    // Example: the value "9,10,11" becomes ",9,10,11,". Grade 10 gives ",10,",
                    // which is found. Grade 1 gives ",1,", which is not found, although a bare "1"
                    // would match inside "10".
                    string _gradLvl = "," + f[0].SpecificationValue + ",";
                    string _curgrd = "," + VelbeTix.CyteRix.cyteRix().student.studentGrdLvlID + ",";
                    if (_gradLvl.Contains(_curgrd))
                    {
                        out_1 = true;
                    }
                }
                // False when no setting exists for the key, so for these two keys the grade or
                // average column is hidden unless the setting names the student's grade.
                return out_1;
            }
            else if (VelbeTix.CyteRix.cyteRix().portalSpecInfo.Where(r => r.SpecificationDescription == modulename && r.SpecificationSubGroup == sub_grp && r.SpecificationValue == "N").Count() > 0)
            {
                // Only an explicit "N" disables a feature. Any other value, or no matching row at
                // all, falls through to true.
                return false;
            }
            return true;
        }

        /// <summary>
        /// The ListView reads this before it draws rows. Besides returning the count, it prepares
        /// the state GetView needs: the counters for each source, _no_info_text and the two display
        /// flags. When the result would be zero it returns one row instead and, except for
        /// "NOT-ENABLED", switches _tag to "NO-INFO" permanently.
        /// </summary>
        public override int Count
        {
            get
            {
                try
                {
                    // One row that shows the loading layout; no data is read.
                    if (_tag == "loading")
                    {
                        return 1;
                    }
                    else if (_tag == "All Messages")
                    {
                        // Announcements come first, then alerts, then notifications. Example: 2
                        // announcements, 3 alerts and 1 notification give 6 rows. GetView maps
                        // positions 0–1 to announcements, 2–4 to alerts (position minus 2) and 5
                        // to notifications (position minus 5).
                        if (VelbeTix.CyteRix.cyteRix().announcements != null)
                            cnt = VelbeTix.CyteRix.cyteRix().announcements.Length;
                        // anounceCnt takes cnt, which holds the announcement length only when
                        // announcements is non-null; otherwise it keeps whatever cnt held before.
                        anounceCnt = cnt;
                        if (VelbeTix.CyteRix.cyteRix().alerts != null)
                            alrtcnt = VelbeTix.CyteRix.cyteRix().alerts.Length;
                        // Total so far, without notifications; it becomes the final count when
                        // notifications is null.
                        cnt = anounceCnt + alrtcnt;
                        // Notifications add to the total only when present.
                        if (VelbeTix.CyteRix.cyteRix().notifications != null)
                            cnt = anounceCnt + alrtcnt + VelbeTix.CyteRix.cyteRix().notifications.Length;
                    }
                    else if (_tag == "All Alerts")
                    {
                        // Alerts first, then notifications. GetView uses alrtcnt as the offset
                        // into notifications, so a missing alerts array leaves the offset from an
                        // earlier call.
                        if (VelbeTix.CyteRix.cyteRix().alerts != null)
                            alrtcnt = VelbeTix.CyteRix.cyteRix().alerts.Length;
                        // The row count before notifications are added.
                        cnt = alrtcnt;
                        if (VelbeTix.CyteRix.cyteRix().notifications != null)
                            cnt = alrtcnt + VelbeTix.CyteRix.cyteRix().notifications.Length;
                    }
                    else if (_tag == "DirectoryInfo")
                    {
                        // The service receives this adapter and is recreated on every Count call
                        // for this tag.
                        service = new VelbeTix.StudentsService(VelbeTix.ServiceTag.StudentImage, this);
                        // DFI keeps its earlier value when the field info is null, so rows may use
                        // definitions from a previous load.
                        if (VelbeTix.CyteRix.cyteRix().student.directoryFieldInfo != null)
                        {
                            DFI = VelbeTix.CyteRix.cyteRix().student.directoryFieldInfo;
                        }
                        if (VelbeTix.CyteRix.cyteRix().student.directoryPagedInfo.Directory != null)
                        {
                            // Counts every directory entry, including the header entries with ID 0
                            // that GetView draws as section titles.
                            cnt = VelbeTix.CyteRix.cyteRix().student.directoryPagedInfo.Directory.Length;
                        }
                        // _sturef picks the audience. Staff and student rows use image caches held
                        // in reusables. Each cache is created on first use and then shared by
                        // every adapter instance, so images fetched earlier are reused.
                        if (_sturef == 0)
                        {
                            // Staff mode; GetView reads staff bitmaps from reusables.DirStaffImgs.
                            fiterType = ApplicationEnumsUserType.STAFF;
                            if (reusables.DirStaffImgs == null)
                            {
                                // Requests a garbage collection before the cache list is created.
                                // The request is only a hint to the runtime and does not affect
                                // the count.
                                GC.Collect();
                                reusables.DirStaffImgs = new List<reusables.GUID_IMG>();
                            }
                        }
                        else if (_sturef == 1)
                        {
                            // Contacts have no image cache; GetView hides their picture and shows
                            // the View Students link.
                            fiterType = ApplicationEnumsUserType.CONTACT;
                        }
                        else if (_sturef == 2)
                        {
                            // Student
                            fiterType = ApplicationEnumsUserType.STUDENT;
                            if (reusables.DirStudentImgs == null)
                            {
                                GC.Collect();
                                reusables.DirStudentImgs = new List<reusables.GUID_IMG>();
                            }
                        }
                        // Another collection request after every directory count; it has no effect
                        // on the returned value.
                        GC.Collect();
                    }
                    else if (_tag == "SchoolNotification")
                    {
                        // School announcements only; GetView indexes the same array directly.
                        if (VelbeTix.CyteRix.cyteRix().announcements != null)
                            cnt = VelbeTix.CyteRix.cyteRix().announcements.Length;
                    }
                    else if (_tag == "LinksAndFiles")
                    {
                        // One row per link or file entry, drawn by the "LinksAndFiles" branch of
                        // GetView.
                        if (VelbeTix.CyteRix.cyteRix().student.LinksAndFilesDetailInfo != null)
                            cnt = VelbeTix.CyteRix.cyteRix().student.LinksAndFilesDetailInfo.Count();
                    }
                    else if (_tag == "ClassFiles")
                    {
                        // One row per class file entry, drawn by the "ClassFiles" branch of
                        // GetView.
                        if (VelbeTix.CyteRix.cyteRix().student.ClassLinksFilesInfo != null)
                            cnt = VelbeTix.CyteRix.cyteRix().student.ClassLinksFilesInfo.Count();
                    }
                    else if (_tag == "Notifications")
                    {
                        // Notifications only. The message below is shown if the array turns out
                        // missing or short when GetView runs.
                        if (VelbeTix.CyteRix.cyteRix().notifications != null)
                            cnt = VelbeTix.CyteRix.cyteRix().notifications.Length;
                        _no_info_text = "There are no Notifications.";
                    }
                    else if (_tag == "Alerts")
                    {
                        // Alerts only, with their own empty-state message.
                        if (VelbeTix.CyteRix.cyteRix().alerts != null)
                            cnt = VelbeTix.CyteRix.cyteRix().alerts.Length;
                        _no_info_text = "There are no Alerts.";
                    }
                    else if (_tag == "progress")
                    {
                        // Progress rows set a message, but GetView's "progress" fill shows it only
                        // when the summary is null or the position is out of range.
                        if (VelbeTix.CyteRix.cyteRix().student.studentProgressSummary != null)
                            cnt = VelbeTix.CyteRix.cyteRix().student.studentProgressSummary.Length;
                        _no_info_text = "No data to display.";
                        // Both columns are decided once per Count call from the portal settings
                        // and the current student's grade level; see checkInnerPermissions.
                        disp_grade = checkInnerPermissions("SHOW_GRADE_COLUMN_FOR_GRADELEVEL", "SCORES_TAB");
                        disp_avg = checkInnerPermissions("SHOW_AVERAGE_COLUMN_FOR_GRADELEVEL", "SCORES_TAB");
                    }
                    else if (_tag == "recentscores")
                    {
                        // studentDBInfo is dereferenced without a null check. If it is null, the
                        // access throws, the catch logs it and the previous cnt is returned.
                        if (VelbeTix.CyteRix.cyteRix().student.studentDBInfo.StudentRecentScore != null)
                            cnt = VelbeTix.CyteRix.cyteRix().student.studentDBInfo.StudentRecentScore.Length;
                    }
                    else if (_tag == "dailyattendance")
                    {
                        // Daily attendance rows. As with the scores above, the parent attendance
                        // object is read without a null check.
                        if (VelbeTix.CyteRix.cyteRix().student.attendance.AttendanceList != null)
                            cnt = VelbeTix.CyteRix.cyteRix().student.attendance.AttendanceList.Length;
                    }
                    else if (_tag == "schedule")
                    {
                        // One row per period; GetView matches each row with the schedule entry for
                        // that period.
                        if (VelbeTix.CyteRix.cyteRix().student.periodInfo != null)
                            cnt = VelbeTix.CyteRix.cyteRix().student.periodInfo.Length;
                    }
                    else if (_tag == "periodATT")
                    {
                        // "periodATT" has no GetView branch of its own, so its rows fall into the
                        // generic alerts layout and get no content fill.
                        if (VelbeTix.CyteRix.cyteRix().student.periodAttendance != null)
                            cnt = VelbeTix.CyteRix.cyteRix().student.periodAttendance.Length;
                    }
                    else if (_tag == "demographics")
                    {
                        // One row per demographic field and value pair.
                        if (VelbeTix.CyteRix.cyteRix().student.StudentDemographics != null)
                            cnt = VelbeTix.CyteRix.cyteRix().student.StudentDemographics.Length;
                    }
                    else if (_tag == "discipline")
                    {
                        // The message is cleared only when incidents are present, so GetView draws
                        // real rows exactly when _no_info_text is empty.
                        _no_info_text = "No data to display.";
                        if (VelbeTix.CyteRix.cyteRix().student.disciplineInfo != null)
                        {
                            // One row per incident.
                            cnt = VelbeTix.CyteRix.cyteRix().student.disciplineInfo.Length;
                            _no_info_text = "";
                        }
                        else
                        {
                            // When discipline data is null, there is still one row so that the "No
                            // data to display." message can appear.
                            cnt = 1;
                        }
                    }
                    else if (_tag == "disciplinedetail")
                    {
                        // One row per prepared string; GetView turns row 0 into the incident
                        // header.
                        if (DispDetail != null)
                            cnt = DispDetail.Count;
                    }
                    else if (_tag == "scoreProgress")
                    {
                        // Null data gives one row carrying the message, so the tag stays
                        // "scoreProgress" instead of falling through to "NO-INFO" below.
                        _no_info_text = "No data to display.";
                        if (VelbeTix.CyteRix.cyteRix().student.studentProgressSummary != null)
                        {
                            // Real progress rows; clearing the message tells GetView to inflate
                            // the score layout.
                            cnt = VelbeTix.CyteRix.cyteRix().student.studentProgressSummary.Length;
                            _no_info_text = "";
                        }
                        else
                        {
                            // One row keeps the message visible without switching the tag.
                            cnt = 1;
                        }

                        // The same permission checks as for "progress", run on every Count call.
                        disp_grade = checkInnerPermissions("SHOW_GRADE_COLUMN_FOR_GRADELEVEL", "SCORES_TAB");
                        disp_avg = checkInnerPermissions("SHOW_AVERAGE_COLUMN_FOR_GRADELEVEL", "SCORES_TAB");
                    }
                    else if (_tag == "CatAvg")
                    {
                        // The message is set but not cleared for this tag. GetView's "CatAvg"
                        // branch reads it only when the array is null or the position is out of
                        // range.
                        _no_info_text = "No data to display.";
                        if (VelbeTix.CyteRix.cyteRix().student.ScoresCategoryAverageInfoMPbase != null)
                        {
                            // A null array leaves cnt as it was. If that value is 0, the fallback
                            // below switches the tag.
                            cnt = VelbeTix.CyteRix.cyteRix().student.ScoresCategoryAverageInfoMPbase.Length;
                        }
                        disp_grade = checkInnerPermissions("SHOW_GRADE_COLUMN_FOR_GRADELEVEL", "SCORES_TAB");
                        disp_avg = checkInnerPermissions("SHOW_AVERAGE_COLUMN_FOR_GRADELEVEL", "SCORES_TAB");
                    }
                    else if (_tag == "SectionScores")
                    {
                        // Section score rows share the empty-state text of the other score tags.
                        _no_info_text = "No data to display.";
                        if (VelbeTix.CyteRix.cyteRix().student.studentScoresInfoMPbase != null)
                        {
                            // One row per scored assignment in the selected marking period.
                            cnt = VelbeTix.CyteRix.cyteRix().student.studentScoresInfoMPbase.Length;
                        }
                        // Section scores depend only on the average setting; disp_grade keeps its
                        // previous value.
                        disp_avg = checkInnerPermissions("SHOW_AVERAGE_COLUMN_FOR_GRADELEVEL", "SCORES_TAB");
                    }
                    else if (_tag == "LiveNarratives")
                    {
                        // Always one row: the narrative HTML in a WebView, or this message when
                        // there is no narrative text.
                        _no_info_text = "There is currently no narrative for the selected marking period.";
                        // Non-empty narrative data clears the message, which makes GetView load
                        // the WebView instead of the message row.
                        if (VelbeTix.CyteRix.cyteRix().liveNarrativesData != null && VelbeTix.CyteRix.cyteRix().liveNarrativesData.Length > 0)
                        {
                            _no_info_text = "";
                        }
                        // The row count does not depend on the data, so this tag never falls to
                        // "NO-INFO".
                        cnt = 1;
                    }
                    else if (_tag == "RCGrades")
                    {
                        // Report-card marking periods come from reusables rather than from the
                        // student data.
                        if (reusables.markingReportCards != null)
                        {
                            cnt = reusables.markingReportCards.Count();
                        }
                    }
                    else if (_tag == "RCSkills")
                    {
                        // Skills already filtered elsewhere; one row per skill.
                        if (VelbeTix.CyteRix.cyteRix().student.courseSkillInfofiltered != null)
                        {
                            cnt = VelbeTix.CyteRix.cyteRix().student.courseSkillInfofiltered.Length;
                        }
                    }
                    else if (_tag == "AddRecipients")
                    {
                        // At least one row is always returned, so this tag never becomes
                        // "NO-INFO". When a search matches nothing, GetView draws a "No Results"
                        // row, and clearing the search can bring the list back.
                        if (tempEmails != null)
                            cnt = tempEmails.Count;
                        if (cnt == 0)
                        {
                            cnt = 1;
                        }
                    }
                    else if (_tag == "AddRecipients_Message")
                    {
                        // tempMessages is the list Filter narrows, so the count follows the
                        // current search.
                        if (tempMessages != null)
                            cnt = tempMessages.Count;
                        // Keeps one row when no recipient matches the search, so the tag stays and
                        // clearing the search brings the list back.
                        if (cnt == 0)
                        {
                            cnt = 1;
                            // The message is set only for the empty case; GetView shows it in the
                            // no-information row.
                            _no_info_text = "No data to display.";
                        }
                    }
                    else if (_tag == "RCNarratives")
                    {
                        // One row: the narrative HTML, or the message when the narrative is null
                        // or empty.
                        _no_info_text = "No data to display.";
                        if (VelbeTix.CyteRix.cyteRix().student.Narrative != null && VelbeTix.CyteRix.cyteRix().student.Narrative.Length > 0)
                        {
                            _no_info_text = "";
                        }
                        // Always one row, whichever of the two views is shown.
                        cnt = 1;
                    }
                    else if (_tag == "CLSSummary")
                    {
                        // One row in every case; the message is cleared only when the class
                        // summary HTML is non-empty.
                        cnt = 1;
                        _no_info_text = "No data to display.";
                        // ClassSummary is read through .Length. A null summary inside a non-null
                        // class information object throws, and the catch logs it.
                        if (VelbeTix.CyteRix.cyteRix().student.stdntClassInformation != null && VelbeTix.CyteRix.cyteRix().student.stdntClassInformation.ClassSummary.Length > 0)
                        {
                            _no_info_text = "";
                        }
                    }
                    else if (_tag == "CLSLinks")
                    {
                        // A non-null links list clears the message even when it is empty. A count
                        // of zero then reaches the fallback below, and the tag becomes "NO-INFO"
                        // with an empty message.
                        cnt = 1;
                        _no_info_text = "No data to display.";
                        if (VelbeTix.CyteRix.cyteRix().student.ClassLinksInfo != null)
                        {
                            _no_info_text = "";
                            cnt = VelbeTix.CyteRix.cyteRix().student.ClassLinksInfo.Count();
                        }
                    }
                    else if (_tag == "CLSHW")
                    {
                        // The homework tags keep at least one row: a missing or empty list shows
                        // the message, and a non-empty list clears it. The same pattern repeats
                        // for the three section homework lists below.
                        cnt = 1;
                        _no_info_text = "No data to display.";
                        if (VelbeTix.CyteRix.cyteRix().student.stdntHWDetailsInformation != null)
                        {
                            // Count() can be zero; that case is turned back into one message row
                            // below.
                            cnt = VelbeTix.CyteRix.cyteRix().student.stdntHWDetailsInformation.Count();
                            if (cnt > 0)
                            {
                                _no_info_text = "";
                            }
                            else
                            {
                                cnt = 1;
                            }
                        }
                    }
                    else if (_tag == "HomeworkAll")
                    {
                        // Same one-row-minimum rule, applied to every homework item of the
                        // section.
                        cnt = 1;
                        _no_info_text = "No data to display.";
                        if (VelbeTix.CyteRix.cyteRix().student.sectionAllHomeWorkInfo != null)
                        {
                            cnt = VelbeTix.CyteRix.cyteRix().student.sectionAllHomeWorkInfo.Count();
                            if (cnt > 0)
                            {
                                _no_info_text = "";
                            }
                            else
                            {
                                cnt = 1;
                            }
                        }
                    }
                    else if (_tag == "HomeworkCurrent")
                    {
                        // Same rule for the current homework items.
                        cnt = 1;
                        _no_info_text = "No data to display.";
                        if (VelbeTix.CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo != null)
                        {
                            cnt = VelbeTix.CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo.Count();
                            if (cnt > 0)
                            {
                                _no_info_text = "";
                            }
                            else
                            {
                                cnt = 1;
                            }

                        }
                    }
                    else if (_tag == "HomeworkCompleted")
                    {
                        // Same rule for the completed homework items.
                        cnt = 1;
                        _no_info_text = "No data to display.";
                        if (VelbeTix.CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo != null)
                        {
                            cnt = VelbeTix.CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo.Count();
                            if (cnt > 0)
                            {
                                _no_info_text = "";
                            }
                            else
                            {
                                cnt = 1;
                            }
                        }
                    }
                    else if (_tag == "CLSAlerts")
                    {
                        // A missing class information object leaves one message row; a present one
                        // counts its announcements.
                        cnt = 1;
                        _no_info_text = "No data to display.";
                        if (VelbeTix.CyteRix.cyteRix().student.stdntClassInformation != null)
                        {
                            // ClassAnnouncements is counted without a null check; a null value
                            // throws and is logged.
                            cnt = VelbeTix.CyteRix.cyteRix().student.stdntClassInformation.ClassAnnouncements.Count();
                            if (cnt > 0)
                            {
                                _no_info_text = "";
                            } else {
                                cnt = 1;
                            }
                        }
                    }
                    else if (_tag == "RCComments")
                    {
                        // Unlike the homework tags, an empty markingComments array leaves cnt at
                        // 0. The fallback below then replaces the tag with "NO-INFO", and the
                        // message stays set.
                        cnt = 1;
                        _no_info_text = "No data to display.";
                        if (VelbeTix.CyteRix.cyteRix().student.markingComments != null)
                        {
                            if (VelbeTix.CyteRix.cyteRix().student.markingComments.Length > 0)
                            {
                                _no_info_text = "";
                            }
                            // One row per comment, each paired in GetView with the grade for its
                            // marking period.
                            cnt = VelbeTix.CyteRix.cyteRix().student.markingComments.Length;
                        }
                    }
                    else if (_tag == "NO-PERMISSION")
                    {
                        // The fixed text is used only when the caller passed a DispDetail list;
                        // the list's contents are not read.
                        cnt = 1;
                        if (DispDetail != null)
                        {
                            _no_info_text = "This feature is temporarily unavailable. It will be re-enabled once your school has completed its scheduling process.";
                        }
                    }
                    else if (_tag == "RESTRICTION-LIST")
                    {
                        // Element 0 of DispDetail is HTML that GetView renders in a WebView. An
                        // empty list makes the index throw, and the catch logs it.
                        cnt = 1;
                        if (DispDetail != null)
                        {
                            _no_info_text = DispDetail[0];
                        }
                    }
                    else if (_tag == "viewStudents")
                    {
                        // No message is set for this tag; an empty or missing array falls to
                        // "NO-INFO" below.
                        if (VelbeTix.CyteRix.cyteRix().student.viewStudentDetailsInfo != null)
                            cnt = VelbeTix.CyteRix.cyteRix().student.viewStudentDetailsInfo.Length;
                    }
                    else if (_tag == "NO-INFO")
                    {
                        // No branch here sets cnt, so the row count comes from the previous call
                        // or from the fallback below. The message is the first DispDetail entry
                        // when one is supplied.
                        _no_info_text = "No data to display.";
                        if (DispDetail != null && DispDetail.Count() > 0)
                        {
                            _no_info_text = DispDetail[0];
                        }
                    }
                    else if (_tag == "NOT-ENABLED")
                    {
                        // Like "NO-INFO", but the default message is empty; GetView then shows its
                        // own fixed text.
                        _no_info_text = "";
                        if (DispDetail != null && DispDetail.Count() > 0)
                        {
                            _no_info_text = DispDetail[0];
                        }
                    }

                    // Shared empty-state fallback for every tag: one row is returned so the
                    // ListView still has something to draw. The tag change is permanent for this
                    // adapter, so later Count and GetView calls take the "NO-INFO" branches even
                    // after data arrives.
                    if (cnt == 0)
                    {
                        // "NOT-ENABLED" keeps its tag so that its white, shrink-to-content message
                        // layout is used.
                        if (_tag == "NOT-ENABLED")
                        {
                            cnt = 1;
                            _tag = "NOT-ENABLED";
                        }
                        else
                        {
                            cnt = 1;
                            // From here on, GetView draws the no-information layout with whatever
                            // _no_info_text the branch above left.
                            _tag = "NO-INFO";
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged, and the current cnt is still returned so the list keeps
                    // drawing.
                    reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }

                return cnt;
            }
        }

        /// <summary>
        /// Builds one label-and-value line for a directory row. The label is the field name
        /// followed by ": " when the name is not blank. A value containing "@" with at most 50
        /// characters becomes an underlined link that opens an email composer. A value of 10 to 20
        /// characters that reduces to digits becomes an underlined link that opens the dialer.
        /// </summary>
        public View DirectoryItem(string Content, DirectoryFieldInfo dfi)
        {
            // Inflated without a parent; the caller adds the result to the row's container.
            View view = LayoutInflater.From(Application.Context).Inflate(Resource.Layout.general_directory_item_detail_layout, null);
            TextView Tv = (TextView)view.FindViewById(Resource.Id.explaintxt_dir_dir);

            Tv.Text = "";
            // A blank or whitespace-only field name leaves the label empty; a null FieldName would
            // throw here, which is why callers check for null first.
            if (dfi.FieldName.Trim().Length > 0)
            {
                Tv.Text = dfi.FieldName + ": ";
            }

            Tv = (TextView)view.FindViewById(Resource.Id.txt_dir_dir);

            // Email detection is only a "@" test plus the length limit; no other check is made.
            if (Content.Contains("@") && Content.Length<=50)
            {
                try
                {
                    Tv.Click += delegate
                    {
                        // ActionSend with type message/rfc822 asks Android for an app that can
                        // send mail, with the value pre-filled as the recipient. The NewTask flag
                        // starts it in a new task.
                        Intent email = new Intent(Intent.ActionSend);
                        email.PutExtra(Intent.ExtraEmail, new string[] { Content });
                        email.AddFlags(ActivityFlags.NewTask);
                        email.SetType("message/rfc822");
                        try
                        {
                            // When no app can handle the intent, a toast appears instead of an
                            // exception.
                            _activity.StartActivity(email);
                        }
                        catch (ActivityNotFoundException)
                        {
                            Toast.MakeText(_activity, "No compatible apps found.", ToastLength.Short).Show();
                        }
                    };
                    // The whole value is underlined and coloured darkishBlue to mark it as
                    // tappable.
                    var content = new SpannableString(Content);
                    content.SetSpan(new UnderlineSpan(), 0, content.Length(), 0);
                    Tv.TextFormatted = content;
                    Tv.SetTextColor(Color.ParseColor(Application.Context.GetString(Resource.Color.darkishBlue)));
                }
                catch (Exception ex)
                {
                    reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }

            }
            else {
                Tv.Text = Content;
            }

            // Phone detection strips parentheses, dashes, plus signs and spaces and checks whether
            // the rest parses as a long. Example: "(123) 456-7890" has 14 characters, becomes
            // "1234567890" and parses, so it is underlined and tapping it dials. "Main Office
            // Line" has 16 characters but fails the parse and stays plain.
            if (Content.Length >= 10 && Content.Length <= 20)
            {
                try
                {
                    long temp;
                    if (long.TryParse(Content.Replace("(", "").Replace(")", "").Replace("-", "").Replace("+", "").Replace(" ", "").Trim(), out temp))
                    {
                        // The underline is applied through an HTML <u> tag here rather than
                        // through a span.
                        string content = "<u>" + Content + "</u>";
                        Tv.SetText(Android.Support.V4.Text.HtmlCompat.FromHtml(content, 0), TextView.BufferType.Normal);
                        Tv.SetTextColor(Color.ParseColor(Application.Context.GetString(Resource.Color.darkishBlue)));
                        Tv.Click += delegate
                        {
                            // The number is read back from the TextView's text at tap time, so the
                            // dial string keeps the original formatting characters.
                            Android.Net.Uri ul = Android.Net.Uri.Parse("tel:" + Tv.Text);
                            Intent intent = new Intent(Intent.ActionDial, ul);
                            intent.AddFlags(ActivityFlags.NewTask);
                            try
                            {
                                _activity.StartActivity(intent);
                            }
                            catch (ActivityNotFoundException)
                            {
                                // Same fallback as for email when no dialer app is present.
                                Toast.MakeText(_activity, "No compatible apps found.", ToastLength.Short).Show();
                            }
                        };
                    }
                }
                catch (Exception ex)
                {
                    reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }
            else {
                // Values outside the 10–20 character range are written as plain text.
                Tv.Text = Content;
            }
            return view;
        }

        /// <summary>
        /// Items are not objects: GetItem returns the position boxed as a Java object, and
        /// GetItemId below returns the position as the ID.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        // This will be called when each row is being buit
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // GetView works in two passes. The first if-chain inflates a layout for the tag and,
            // for most tags, fills it completely, switching to the no-information layout when data
            // is missing or the position is out of range. The second chain fills layouts created
            // by the first, including the generic alerts layout used by "All Messages", "All
            // Alerts", "SchoolNotification", "Alerts" and "Notifications". convertView is never
            // reused; every call inflates a new row.
            try
            {
                // Set by the generic branch at the end of the first chain and used by the message
                // tags in the second chain.
                TextView txtTitle = null;
                TextView txtDetail = null;

                // A new DateTimeFormatInfo is culture-independent, so GetMonthName returns
                // invariant English month names whatever the device language. The rows then take
                // the first three letters in upper case.
                DateTimeFormatInfo mfi = new DateTimeFormatInfo();

                if (_tag == "loading")
                {
                    // Single placeholder row while data loads.
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.loading_list_item, parent, false);
                }
                else if (_tag == "NO-INFO")
                {
                    // Also reached after Count switched an empty tag to "NO-INFO".
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                    view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                }
                else if (_tag == "NOT-ENABLED")
                {
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                    // The message row gets a white background and may shrink to the height of its
                    // content.
                    View heightfix = (View)view.FindViewById<LinearLayout>(Resource.Id.mainBox);
                    heightfix.SetBackgroundColor(Android.Graphics.Color.White);
                    heightfix.SetMinimumHeight(0);
                    if (_no_info_text.Length > 0)
                    {
                        view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                    }
                    else
                    {
                        // Fixed text used when no DispDetail message was supplied.
                        view.FindViewById<TextView>(Resource.Id.txt_Message).Text = "Progress Reports are currently not enabled. ";
                    }
                }
                else if (_tag == "NO-PERMISSION")
                {
                    // Without a DispDetail list, the layout's own text stays.
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                    if (_no_info_text.Length > 0)
                    {
                        view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                    }
                }
                else if (_tag == "RESTRICTION-LIST")
                {
                    // This tag renders its message as HTML in the WebView of the progress layout.
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.general_progress_rc_layout, parent, false);
                    if (_no_info_text.Length > 0)
                    {
                        // The message is loaded as HTML with no base URL, so relative links inside
                        // it have nothing to resolve against.
                        view.FindViewById<WebView>(Resource.Id.txtmarkingperiod_progress1).LoadDataWithBaseURL(null, _no_info_text, "text/html", "UTF-8", null);
                    }
                }
                else if (_tag == "progress")
                {
                    // These tags only inflate their layout here; the second chain fills the
                    // content.
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.general_loginparentconsile_rc_layout, parent, false);
                }
                else if (_tag == "recentscores")
                {
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.general_recentscore_rc_layout, parent, false);
                }
                else if (_tag == "dailyattendance")
                {
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.general_attendancelist_rc_layout, parent, false);
                }
                else if (_tag == "schedule")
                {
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.general_schedulerc_item_layout, parent, false);
                }
                else if (_tag == "demographics")
                {
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.general_demographicsrc_layout, parent, false);
                }
                else if (_tag == "discipline")
                {
                    try
                    {
                        // A non-empty message means Count found no incidents, so the message row
                        // is drawn. The position guard also covers a list that shrank after Count
                        // ran.
                        if (_no_info_text.Length > 0 || VelbeTix.CyteRix.cyteRix().student.disciplineInfo != null)
                        {
                            if (_no_info_text.Length > 0 || position >= VelbeTix.CyteRix.cyteRix().student.disciplineInfo.Count() || position < 0)
                            {
                                view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                                view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                            }
                            else
                            {
                                // Incident row; every field comes from disciplineInfo[position].
                                view = _activity.LayoutInflater.Inflate(Resource.Layout.general_disciplinerc_layout, parent, false);

                                DisciplineHistoryInfo obj = VelbeTix.CyteRix.cyteRix().student.disciplineInfo[position];

                                // Date badge: the day number goes in one view and a hand-built
                                // "MMM yyyy" in the other. Example: an incident on 22 May 2019
                                // shows "22" and "MAY 2019". Formatting the year with "00" still
                                // prints all four digits.
                                string CurDate = VelbeTix.CyteRix.cyteRix().student.disciplineInfo[position].IncidentDate.Day.ToString(CultureInfo.InvariantCulture); // get day of the month; returns 22
                                txtDetail = view.FindViewById<TextView>(Resource.Id.explaintxt_dir_dir6);
                                txtDetail.Text = CurDate;

                                string CurYear = mfi.GetMonthName(VelbeTix.CyteRix.cyteRix().student.disciplineInfo[position].IncidentDate.Month); // get month name; returns May
                                txtDetail = view.FindViewById<TextView>(Resource.Id.forgot_textview3);
                                // When reusables.RegisteredSchool equals "MIS", the red drawables
                                // are used; any other value gets blue. The same switch recurs in
                                // most branches below.
                                if (reusables.RegisteredSchool == "MIS")
                                    txtDetail.SetBackgroundResource(Resource.Drawable.bg_red_circle);
                                else
                                    txtDetail.SetBackgroundResource(Resource.Drawable.bg_blue_circle);
                                string temp = VelbeTix.CyteRix.cyteRix().student.disciplineInfo[position].IncidentDate.Year.ToString("00", CultureInfo.InvariantCulture);
                                txtDetail.Text = CurYear.Substring(0, 3).ToUpper() + " " + temp;

                                CurDate = VelbeTix.CyteRix.cyteRix().student.disciplineInfo[position].Description;
                                txtDetail = view.FindViewById<TextView>(Resource.Id.explaintxt_dir_dir5);
                                txtDetail.Text = CurDate;
                                txtDetail = view.FindViewById<TextView>(Resource.Id.check_servedd);
                                // IsServed chooses between the two fixed status texts.
                                if (obj.IsServed == true)
                                    txtDetail.SetText("Action Completed", TextView.BufferType.Normal);
                                else
                                    txtDetail.SetText("Action Not Completed", TextView.BufferType.Normal);
                                // The row's position is stored in its Tag for whatever click
                                // handler reads it.
                                view.Tag = position;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The log label is the tag name instead of the method name.
                        reusables.generalInsight(ex, GetType().Name, "discipline");
                    }
                }
                else if (_tag == "disciplinedetail")
                {
                    try
                    {
                        // Row 0 is the incident header. Later rows use the b layout when their
                        // text is one of the fixed label names below and the a layout otherwise.
                        if (position >= DispDetail.Count() || position < 0 || DispDetail == null)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            if (position == 0)
                            {
                                // Header row; the second chain fills its date badge, description
                                // and status from disciplineInfo[_sturef].
                                view = _activity.LayoutInflater.Inflate(Resource.Layout.general_postdetailrc_layout, parent, false);
                            }
                            else
                            {
                                // Only exact, case-sensitive matches count; any other text is
                                // treated as a value line.
                                if (DispDetail[position] == "Infractions"
                                    || DispDetail[position] == "Action"
                                    || DispDetail[position] == "Teachers"
                                    || DispDetail[position] == "Served"
                                    || DispDetail[position] == "Place"
                                    || DispDetail[position] == "Comments"
                                    || DispDetail[position] == "Follow-up Date"
                                    || DispDetail[position] == "Incident Date")
                                {
                                    // Layout for label lines.
                                    view = _activity.LayoutInflater.Inflate(Resource.Layout.general_postdetailbrc_layout, parent, false);
                                }
                                else
                                {
                                    // Layout for value lines.
                                    view = _activity.LayoutInflater.Inflate(Resource.Layout.general_postdetailarc_layout, parent, false);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "disciplinedetail");
                    }
                }
                else if (_tag == "scoreProgress")
                {
                    try
                    {
                        // Count leaves the message non-empty only when the progress summary is
                        // null.
                        if (_no_info_text.Length > 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            // Score layout; the second chain fills the period name and the badges.
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_scoreprogressrc_layout, parent, false);
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "scoreProgress");
                    }
                }
                else if (_tag == "CatAvg")
                {
                    // Category-average layout; the second chain fills it or replaces it with a
                    // message row.
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.general_scoreavgcatrc_layout, parent, false);
                }
                else if (_tag == "SectionScores")
                {
                    // Section-score layout; the second chain fills it or replaces it with a
                    // message row.
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.general_scoresrc_layout, parent, false);
                }
                else if (_tag == "RCGrades")
                {
                    // Report-card grade layout, shared with "RCSkills".
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.general_progressitem_layout, parent, false);
                }
                else if (_tag == "CLSSummary")
                {
                    try
                    {
                        if (_no_info_text.Length > 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            // The class summary HTML goes into the WebView of the progress layout.
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_progress_rc_layout, parent, false);
                            WebView txtmarkingperiod_progress1 = view.FindViewById<WebView>(Resource.Id.txtmarkingperiod_progress1);
                            // JavaScript is enabled for the class summary HTML.
                            txtmarkingperiod_progress1.Settings.JavaScriptEnabled = true;
                            // Image sources that start with "/TeacherClassDetails/" are rewritten
                            // to an absolute address on the portal host. LoadDataWithBaseURL
                            // receives a null base URL, so the relative path could not be resolved
                            // otherwise.
                            var body = VelbeTix.CyteRix.cyteRix().student.stdntClassInformation.ClassSummary.Replace("src=\"/TeacherClassDetails/", "src=\"" + "https://www.portal.example" + "/TeacherClassDetails/");
                            txtmarkingperiod_progress1.LoadDataWithBaseURL(null, body, "text/html", "UTF-8", null);
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "CLSSummary");
                    }
                }
                else if (_tag == "CLSAlerts")
                {
                    try
                    {
                        // Shows the message when Count found nothing or when the position lies
                        // outside the announcements; otherwise the title and description go into
                        // the alerts layout.
                        if (_no_info_text.Length > 0 || VelbeTix.CyteRix.cyteRix().student.stdntClassInformation.ClassAnnouncements == null || position >= VelbeTix.CyteRix.cyteRix().student.stdntClassInformation.ClassAnnouncements.Count() || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.pro_general_alerts_rc, parent, false);
                            // The row's Tag holds its position.
                            view.Tag = position;
                            txtTitle = view.FindViewById<TextView>(Resource.Id.title_txt_gs_selectclass);
                            txtTitle.Text = VelbeTix.CyteRix.cyteRix().student.stdntClassInformation.ClassAnnouncements[position].Title;
                            txtDetail = view.FindViewById<TextView>(Resource.Id.content_txt_gs_change_password);
                            txtDetail.Text = VelbeTix.CyteRix.cyteRix().student.stdntClassInformation.ClassAnnouncements[position].Description;
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "CLSAlerts");
                    }
                }
                else if (_tag == "CLSHW")
                {
                    try
                    {
                        // Message row when there is no homework or the position is out of range;
                        // otherwise a homework row with a completion toggle.
                        if (_no_info_text.Length > 0 || VelbeTix.CyteRix.cyteRix().student.stdntHWDetailsInformation == null || position >= VelbeTix.CyteRix.cyteRix().student.stdntHWDetailsInformation.Count() || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_homeworkrc_layout, parent, false);
                            ((RelativeLayout)view.FindViewById(Resource.Id.bgview_gs_select)).Tag = position;
                            // The arrow icon follows the same "MIS" test as the badge colours.
                            ImageView bg = view.FindViewById<ImageView>(Resource.Id.arrow_gs_update);
                            if (reusables.RegisteredSchool == "MIS")
                                bg.SetImageResource(Resource.Drawable.icon_mis_list_arrow);
                            else
                                bg.SetImageResource(Resource.Drawable.icon_list_arrow);
                            txtTitle = view.FindViewById<TextView>(Resource.Id.common_welcom_text1);
                            txtTitle.Text = VelbeTix.CyteRix.cyteRix().student.stdntHWDetailsInformation[position].Title;
                            // Several views of the row carry the position in their Tag, so a tap
                            // on any of them can identify the row.
                            txtTitle.Tag = position;
                            txtTitle = view.FindViewById<TextView>(Resource.Id.common_welcom_text2);
                            // Due-date text: a set value is formatted with the invariant culture,
                            // slashes become dashes, and the time part is cut off at the first
                            // space. Example: 22 May 2019 gives "05/22/2019 00:00:00", then
                            // "05-22-2019 00:00:00", then "05-22-2019". A null DueDate gives an
                            // empty string, which is left unchanged.
                            string fd = VelbeTix.CyteRix.cyteRix().student.stdntHWDetailsInformation[position].DueDate.HasValue ? VelbeTix.CyteRix.cyteRix().student.stdntHWDetailsInformation[position].DueDate.Value.ToString(CultureInfo.InvariantCulture) : VelbeTix.CyteRix.cyteRix().student.stdntHWDetailsInformation[position].DueDate.ToString();
                            if (fd != null)
                            {
                                fd = fd.Replace("/", "-");
                                if (fd.Length > 10)
                                {
                                    fd = fd.Remove(fd.IndexOf(" "));
                                }
                            }
                            txtTitle.Text = fd;
                            txtTitle.Tag = position;
                            txtDetail = view.FindViewById<TextView>(Resource.Id.explaintxt_dir_dir);
                            txtDetail.Text = VelbeTix.CyteRix.cyteRix().student.stdntHWDetailsInformation[position].Description;
                            txtDetail.Tag = position;
                            ToggleButton sw = view.FindViewById<ToggleButton>(Resource.Id.switch1);
                            TextView txtstatus = view.FindViewById<TextView>(Resource.Id.txtstatus);
                            // The toggle starts from IsArchived, and the status text and colour
                            // mirror it: green "Completed" or orange "Not Completed".
                            if (VelbeTix.CyteRix.cyteRix().student.stdntHWDetailsInformation[position].IsArchived)
                            {
                                sw.Checked = true;
                                txtstatus.Text = "Completed";
                                txtstatus.SetTextColor(Color.ParseColor("#00FF00"));
                            }
                            else
                            {
                                sw.Checked = false;
                                txtstatus.Text = "Not Completed";
                                txtstatus.SetTextColor(Color.ParseColor("#FE9A2E"));
                            }
                            sw.Tag = position;
                            // For this tag the toggle only updates the label text and colour;
                            // nothing is recorded in shared state.
                            sw.CheckedChange += delegate (object sender, CompoundButton.CheckedChangeEventArgs e)
                            {
                                if (e.IsChecked)
                                {
                                    txtstatus.Text = "Completed";
                                    txtstatus.SetTextColor(Color.ParseColor("#00FF00"));
                                }
                                else
                                {
                                    txtstatus.Text = "Not Completed";
                                    txtstatus.SetTextColor(Color.ParseColor("#FE9A2E"));
                                }
                            };
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "CLSHW");
                    }
                }
                else if (_tag == "HomeworkAll")
                {
                    try
                    {
                        // All three section homework tags use the same layout and the same filling
                        // steps; they differ only in which student list they read.
                        if (_no_info_text.Length > 0 || VelbeTix.CyteRix.cyteRix().student.sectionAllHomeWorkInfo == null || position >= VelbeTix.CyteRix.cyteRix().student.sectionAllHomeWorkInfo.Count() || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_homework2rc_layout, parent, false);
                            // The picture box holds the arrow and carries the position in its Tag.
                            View vbox = (View)view.FindViewById<RelativeLayout>(Resource.Id.bgview_picture);
                            ImageView bg = vbox.FindViewById<ImageView>(Resource.Id.arrow_gs_update);
                            // txt_Content receives the section class at the end of the row fill.
                            TextView txtsecname = view.FindViewById<TextView>(Resource.Id.txt_Content);
                            if (reusables.RegisteredSchool == "MIS")
                                bg.SetImageResource(Resource.Drawable.icon_mis_list_arrow);
                            else
                                bg.SetImageResource(Resource.Drawable.icon_list_arrow);
                            vbox.Tag = position;
                            txtTitle = view.FindViewById<TextView>(Resource.Id.sec_nuber);
                            ToggleButton sw = view.FindViewById<ToggleButton>(Resource.Id.switch1);
                            TextView txtstatus = view.FindViewById<TextView>(Resource.Id.txtstatus);
                            // Initial toggle state and status label come from IsArchived, as in
                            // "CLSHW".
                            if (VelbeTix.CyteRix.cyteRix().student.sectionAllHomeWorkInfo[position].IsArchived)
                            {
                                sw.Checked = true;
                                txtstatus.Text = "Completed";
                                txtstatus.SetTextColor(Color.ParseColor("#00FF00"));
                            }
                            else
                            {
                                sw.Checked = false;
                                txtstatus.Text = "Not Completed";
                                txtstatus.SetTextColor(Color.ParseColor("#FE9A2E"));
                            }
                            sw.Tag = position;
                            // A toggle records the homework ID and the new state in reusables for
                            // code outside this adapter to read. The delegate captures position,
                            // so at tap time it reads the list entry at that index, whatever the
                            // list holds by then.
                            sw.CheckedChange += delegate (object sender, CompoundButton.CheckedChangeEventArgs e)
                            {
                                reusables.homworkAssignmentSelectedId = VelbeTix.CyteRix.cyteRix().student.sectionAllHomeWorkInfo[position].SectionHomeWorkId;
                                if (e.IsChecked)
                                {
                                    reusables.homeworkAssignmentChecked = true;
                                    txtstatus.Text = "Completed";
                                    txtstatus.SetTextColor(Color.ParseColor("#00FF00"));
                                }
                                else
                                {
                                    reusables.homeworkAssignmentChecked = false;
                                    txtstatus.Text = "Not Completed";
                                    txtstatus.SetTextColor(Color.ParseColor("#FE9A2E"));
                                }
                            };
                            // Empty title, due date and description views are collapsed with Gone
                            // so the row closes up.
                            if (VelbeTix.CyteRix.cyteRix().student.sectionAllHomeWorkInfo[position].Title != null && VelbeTix.CyteRix.cyteRix().student.sectionAllHomeWorkInfo[position].Title.Length > 0)
                            {
                                txtTitle.Visibility = ViewStates.Visible;
                                txtTitle.Text = VelbeTix.CyteRix.cyteRix().student.sectionAllHomeWorkInfo[position].Title;
                            }
                            else
                            {
                                txtTitle.Visibility = ViewStates.Gone;
                            }
                            txtTitle = view.FindViewById<TextView>(Resource.Id.sec_name);
                            if (VelbeTix.CyteRix.cyteRix().student.sectionAllHomeWorkInfo[position].DueDate != null)
                            {
                                txtTitle.Visibility = ViewStates.Visible;
                                // Due dates are shown as MM-dd-yyyy with the invariant culture;
                                // for example, 22 May 2019 becomes "05-22-2019".
                                DateTime mydt = VelbeTix.CyteRix.cyteRix().student.sectionAllHomeWorkInfo[position].DueDate == null ? DateTime.Now : (DateTime)VelbeTix.CyteRix.cyteRix().student.sectionAllHomeWorkInfo[position].DueDate;
                                string FormattedDt = "MM-dd-yyyy";
                                txtTitle.Text = VelbeTix.CyteRix.cyteRix().student.sectionAllHomeWorkInfo[position].DueDate == null ? "" : mydt.ToString(FormattedDt, CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                txtTitle.Visibility = ViewStates.Gone;
                            }
                            txtTitle = view.FindViewById<TextView>(Resource.Id.textView_gs_filestatus);
                            if (VelbeTix.CyteRix.cyteRix().student.sectionAllHomeWorkInfo[position].Description != null && VelbeTix.CyteRix.cyteRix().student.sectionAllHomeWorkInfo[position].Description.Length > 0)
                            {
                                txtTitle.Visibility = ViewStates.Visible;
                                txtTitle.Text = VelbeTix.CyteRix.cyteRix().student.sectionAllHomeWorkInfo[position].Description;
                            }
                            else
                            {
                                txtTitle.Visibility = ViewStates.Gone;
                            }
                            // For staff (_sturef 0) an empty section class is made Invisible,
                            // which keeps its space in the row. For everyone else the text is
                            // always shown, even when empty.
                            if (_sturef == 0)
                            {
                                // Staff
                                if (VelbeTix.CyteRix.cyteRix().student.sectionAllHomeWorkInfo[position].SectionClass != null && VelbeTix.CyteRix.cyteRix().student.sectionAllHomeWorkInfo[position].SectionClass.Length > 0)
                                {
                                    txtsecname.Visibility = ViewStates.Visible;
                                    txtsecname.Text = VelbeTix.CyteRix.cyteRix().student.sectionAllHomeWorkInfo[position].SectionClass;
                                }
                                else
                                {
                                    txtsecname.Visibility = ViewStates.Invisible;
                                }
                            }
                            else
                            {
                                txtsecname.Text = VelbeTix.CyteRix.cyteRix().student.sectionAllHomeWorkInfo[position].SectionClass;
                                txtsecname.Visibility = ViewStates.Visible;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "HomeworkAll");
                    }
                }
                else if (_tag == "HomeworkCurrent")
                {
                    // Same steps as "HomeworkAll", reading sectionCurrentHomeWorkInfo.
                    try
                    {
                        if (_no_info_text.Length > 0 || VelbeTix.CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo == null || position >= VelbeTix.CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo.Count() || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_homework2rc_layout, parent, false);
                            View vbox = (View)view.FindViewById<RelativeLayout>(Resource.Id.bgview_picture);
                            ImageView bg = vbox.FindViewById<ImageView>(Resource.Id.arrow_gs_update);
                            TextView txtsecname = view.FindViewById<TextView>(Resource.Id.txt_Content);
                            if (reusables.RegisteredSchool == "MIS")
                                bg.SetImageResource(Resource.Drawable.icon_mis_list_arrow);
                            else
                                bg.SetImageResource(Resource.Drawable.icon_list_arrow);
                            vbox.Tag = position;
                            txtTitle = view.FindViewById<TextView>(Resource.Id.sec_nuber);
                            ToggleButton sw = view.FindViewById<ToggleButton>(Resource.Id.switch1);
                            TextView txtstatus = view.FindViewById<TextView>(Resource.Id.txtstatus);
                            if (VelbeTix.CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo[position].IsArchived)
                            {
                                sw.Checked = true;
                                txtstatus.Text = "Completed";
                                txtstatus.SetTextColor(Color.ParseColor("#00FF00"));
                            }
                            else
                            {
                                sw.Checked = false;
                                txtstatus.Text = "Not Completed";
                                txtstatus.SetTextColor(Color.ParseColor("#FE9A2E"));
                            }
                            sw.Tag = position;
                            // Records the same shared homework ID and checked state as
                            // "HomeworkAll", taking the ID from the current-homework list.
                            sw.CheckedChange += delegate (object sender, CompoundButton.CheckedChangeEventArgs e)
                            {
                                reusables.homworkAssignmentSelectedId = VelbeTix.CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo[position].SectionHomeWorkId;
                                if (e.IsChecked)
                                {
                                    reusables.homeworkAssignmentChecked = true;
                                    txtstatus.Text = "Completed";
                                    txtstatus.SetTextColor(Color.ParseColor("#00FF00"));
                                }
                                else
                                {
                                    reusables.homeworkAssignmentChecked = false;
                                    txtstatus.Text = "Not Completed";
                                    txtstatus.SetTextColor(Color.ParseColor("#FE9A2E"));
                                }
                            };
                            if (VelbeTix.CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo[position].Title != null && VelbeTix.CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo[position].Title.Length > 0)
                            {
                                txtTitle.Visibility = ViewStates.Visible;
                                txtTitle.Text = VelbeTix.CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo[position].Title;
                            }

                            else
                            {
                                txtTitle.Visibility = ViewStates.Gone;
                            }
                            txtTitle = view.FindViewById<TextView>(Resource.Id.sec_name);
                            if (VelbeTix.CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo[position].DueDate != null)
                            {
                                txtTitle.Visibility = ViewStates.Visible;
                                DateTime mydt = VelbeTix.CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo[position].DueDate == null ? DateTime.Now : (DateTime)VelbeTix.CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo[position].DueDate;
                                string FormattedDt = "MM-dd-yyyy";
                                txtTitle.Text = VelbeTix.CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo[position].DueDate == null ? "" : mydt.ToString(FormattedDt, CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                txtTitle.Visibility = ViewStates.Gone;
                            }
                            txtTitle = view.FindViewById<TextView>(Resource.Id.textView_gs_filestatus);
                            if (VelbeTix.CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo[position].Description != null && VelbeTix.CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo[position].Description.Length > 0)
                            {
                                txtTitle.Visibility = ViewStates.Visible;
                                txtTitle.Text = VelbeTix.CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo[position].Description;
                            }
                            else
                            {
                                txtTitle.Visibility = ViewStates.Gone;
                            }
                            if (_sturef == 0)
                            {
                                // Staff
                                if (VelbeTix.CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo[position].SectionClass != null && VelbeTix.CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo[position].SectionClass.Length > 0)
                                {
                                    txtsecname.Visibility = ViewStates.Visible;
                                    txtsecname.Text = VelbeTix.CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo[position].SectionClass;
                                }
                                else
                                {
                                    txtsecname.Visibility = ViewStates.Invisible;
                                }
                            }
                            else
                            {
                                txtsecname.Text = VelbeTix.CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo[position].SectionClass;
                                txtsecname.Visibility = ViewStates.Visible;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "HomeworkCurrent");
                    }
                }
                else if (_tag == "HomeworkCompleted")
                {
                    // Same steps as "HomeworkAll", reading sectionCompletedHomeWorkInfo.
                    try
                    {
                        if (_no_info_text.Length > 0 || VelbeTix.CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo == null || position >= VelbeTix.CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo.Count() || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_homework2rc_layout, parent, false);
                            View vbox = (View)view.FindViewById<RelativeLayout>(Resource.Id.bgview_picture);
                            ImageView bg = vbox.FindViewById<ImageView>(Resource.Id.arrow_gs_update);
                            TextView txtsecname = view.FindViewById<TextView>(Resource.Id.txt_Content);
                            if (reusables.RegisteredSchool == "MIS")
                                bg.SetImageResource(Resource.Drawable.icon_mis_list_arrow);
                            else
                                bg.SetImageResource(Resource.Drawable.icon_list_arrow);
                            vbox.Tag = position;
                            txtTitle = view.FindViewById<TextView>(Resource.Id.sec_nuber);
                            ToggleButton sw = view.FindViewById<ToggleButton>(Resource.Id.switch1);
                            TextView txtstatus = view.FindViewById<TextView>(Resource.Id.txtstatus);
                            if (VelbeTix.CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo[position].IsArchived)
                            {
                                sw.Checked = true;
                                txtstatus.Text = "Completed";
                                txtstatus.SetTextColor(Color.ParseColor("#00FF00"));
                            }
                            else
                            {
                                sw.Checked = false;
                                txtstatus.Text = "Not Completed";
                                txtstatus.SetTextColor(Color.ParseColor("#FE9A2E"));
                            }
                            sw.Tag = position;
                            // Records the shared homework ID and checked state from the
                            // completed-homework list.
                            sw.CheckedChange += delegate (object sender, CompoundButton.CheckedChangeEventArgs e)
                            {
                                reusables.homworkAssignmentSelectedId = VelbeTix.CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo[position].SectionHomeWorkId;
                                if (e.IsChecked)
                                {
                                    reusables.homeworkAssignmentChecked = true;
                                    txtstatus.Text = "Completed";
                                    txtstatus.SetTextColor(Color.ParseColor("#00FF00"));
                                }
                                else
                                {
                                    reusables.homeworkAssignmentChecked = false;
                                    txtstatus.Text = "Not Completed";
                                    txtstatus.SetTextColor(Color.ParseColor("#FE9A2E"));
                                }
                            };
                            if (VelbeTix.CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo[position].Title != null && VelbeTix.CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo[position].Title.Length > 0)
                            {
                                txtTitle.Visibility = ViewStates.Visible;
                                txtTitle.Text = VelbeTix.CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo[position].Title;
                            }
                            else
                            {
                                txtTitle.Visibility = ViewStates.Gone;
                            }
                            txtTitle = view.FindViewById<TextView>(Resource.Id.sec_name);
                            if (VelbeTix.CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo[position].DueDate != null)
                            {
                                txtTitle.Visibility = ViewStates.Visible;
                                DateTime mydt = VelbeTix.CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo[position].DueDate == null ? DateTime.Now : (DateTime)VelbeTix.CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo[position].DueDate;
                                string FormattedDt = "MM-dd-yyyy";
                                txtTitle.Text = VelbeTix.CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo[position].DueDate == null ? "" : mydt.ToString(FormattedDt, CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                txtTitle.Visibility = ViewStates.Gone;
                            }
                            txtTitle = view.FindViewById<TextView>(Resource.Id.textView_gs_filestatus);
                            if (VelbeTix.CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo[position].Description != null && VelbeTix.CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo[position].Description.Length > 0)
                            {
                                txtTitle.Visibility = ViewStates.Visible;
                                txtTitle.Text = VelbeTix.CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo[position].Description;
                            }
                            else
                            {
                                txtTitle.Visibility = ViewStates.Gone;
                            }
                            if (_sturef == 0)
                            {
                                // Staff
                                if (VelbeTix.CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo[position].SectionClass != null && VelbeTix.CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo[position].SectionClass.Length > 0)
                                {
                                    txtsecname.Visibility = ViewStates.Visible;
                                    txtsecname.Text = VelbeTix.CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo[position].SectionClass;
                                }
                                else
                                {
                                    txtsecname.Visibility = ViewStates.Invisible;
                                }
                            }
                            else
                            {
                                txtsecname.Text = VelbeTix.CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo[position].SectionClass;
                                txtsecname.Visibility = ViewStates.Visible;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "HomeworkCompleted");
                    }
                }
                else if (_tag == "ClassFiles")
                {
                    try
                    {
                        // Message row when the file list is missing or the position is out of
                        // range.
                        if (_no_info_text.Length > 0 || VelbeTix.CyteRix.cyteRix().student.ClassLinksFilesInfo == null || position >= VelbeTix.CyteRix.cyteRix().student.ClassLinksFilesInfo.Count() || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_classfilesrc_layout, parent, false);
                            // The row stores its position on the arrow container's Tag and shows
                            // the description and the file name. A null entry leaves the layout's
                            // default text.
                            SectionClassFileInfo result = VelbeTix.CyteRix.cyteRix().student.ClassLinksFilesInfo[position];
                            RelativeLayout viewbox = view.FindViewById<RelativeLayout>(Resource.Id.arrowview_gs_updaterc);
                            ImageView viewarrow = viewbox.FindViewById<ImageView>(Resource.Id.arrow_gs_update);
                            if (reusables.RegisteredSchool == "MIS")
                                viewarrow.SetImageResource(Resource.Drawable.icon_mis_list_arrow);
                            else
                                viewarrow.SetImageResource(Resource.Drawable.icon_list_arrow);
                            if (result != null)
                            {
                                viewbox.Tag = position;
                                view.FindViewById<TextView>(Resource.Id.common_welcom_text1).Text = result.Description;
                                view.FindViewById<TextView>(Resource.Id.common_welcom_text2).Text = result.SectionFileName;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "ClassFiles");
                    }
                }
                else if (_tag == "LinksAndFiles")
                {
                    try
                    {
                        // Message row when the links-and-files list is missing or the position is
                        // out of range.
                        if (_no_info_text.Length > 0 || VelbeTix.CyteRix.cyteRix().student.LinksAndFilesDetailInfo == null || position >= VelbeTix.CyteRix.cyteRix().student.LinksAndFilesDetailInfo.Count() || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_linkandfilesrc_layout, parent, false);
                            SectionClassLinksNFiles result_1 = VelbeTix.CyteRix.cyteRix().student.LinksAndFilesDetailInfo[position];
                            LinearLayout viewbox = view.FindViewById<LinearLayout>(Resource.Id.arrowview_gs_updaterc_1);
                            ImageView viewarrow = viewbox.FindViewById<ImageView>(Resource.Id.arrow_gs_update);
                            if (reusables.RegisteredSchool == "MIS")
                                viewarrow.SetImageResource(Resource.Drawable.icon_mis_list_arrow);
                            else
                                viewarrow.SetImageResource(Resource.Drawable.icon_list_arrow);
                            if (result_1 != null)
                            {
                                viewbox.Tag = position;
                                TextView tx = view.FindViewById<TextView>(Resource.Id.common_welcom_text1);
                                tx.Text = result_1.Description;
                                tx = view.FindViewById<TextView>(Resource.Id.file_status);
                                // A link shows underlined link text in darkishBlue and keeps the
                                // URL in that TextView's Tag for a click handler to open. A file
                                // shows plain black text whose click is forwarded to the arrow
                                // container.
                                if (result_1.IsLink)
                                {
                                    tx.Text = "";
                                    tx = view.FindViewById<TextView>(Resource.Id.common_welcom_text2);
                                    string tempurl = "";
                                    string content = result_1.LinkText;
                                    tempurl = result_1.LinkURL;
                                    SpannableString c = new SpannableString(content);
                                    c.SetSpan(new UnderlineSpan(), 0, c.Length(), 0);
                                    tx.TextFormatted = c;
                                    tx.Tag = tempurl;
                                    tx.SetTextColor(Color.ParseColor(Application.Context.GetString(Resource.Color.darkishBlue)));
                                }
                                else
                                {
                                    tx.Text = "";
                                    tx = view.FindViewById<TextView>(Resource.Id.common_welcom_text2);
                                    tx.Text = result_1.LinkText;
                                    tx.SetTextColor(Color.ParseColor("#000000"));
                                    // Forwarding the click makes the file name behave like the
                                    // arrow container, whose Tag holds the position.
                                    tx.Click += (send, e) => { viewbox.PerformClick(); };
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "LinksAndFiles");
                    }
                }
                else if (_tag == "CLSLinks")
                {
                    try
                    {
                        // Message row when the class links are missing or the position is out of
                        // range.
                        if (_no_info_text.Length > 0 || VelbeTix.CyteRix.cyteRix().student.ClassLinksInfo == null || position >= VelbeTix.CyteRix.cyteRix().student.ClassLinksInfo.Count() || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_classlinksrc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.common_welcom_text1).Text = VelbeTix.CyteRix.cyteRix().student.ClassLinksInfo[position].Description;
                            TextView tx = view.FindViewById<TextView>(Resource.Id.common_welcom_text2);
                            string tempurl = "";
                            string content = VelbeTix.CyteRix.cyteRix().student.ClassLinksInfo[position].LinkText;
                            tempurl = VelbeTix.CyteRix.cyteRix().student.ClassLinksInfo[position].LinkURL;
                            SpannableString c = new SpannableString(content);
                            c.SetSpan(new UnderlineSpan(), 0, c.Length(), 0);
                            tx.TextFormatted = c;
                            // The link URL is stored on the whole row's Tag for whatever reads it
                            // when the row is tapped.
                            view.Tag = tempurl;
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "CLSLinks");
                    }
                }
                else if (_tag == "LiveNarratives")
                {
                    try
                    {
                        if (_no_info_text.Length > 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_progress_rc_layout, parent, false);
                            WebView wv = view.FindViewById<WebView>(Resource.Id.txtmarkingperiod_progress1);
                            // JavaScript is enabled, and the live narrative HTML is loaded with no
                            // base URL.
                            wv.Settings.JavaScriptEnabled = true;
                            wv.LoadDataWithBaseURL(null, VelbeTix.CyteRix.cyteRix().liveNarrativesData, "text/html", "UTF-8", null);
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "LiveNarratives");
                    }
                }
                else if (_tag == "RCNarratives")
                {
                    try
                    {
                        if (_no_info_text.Length > 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_progress_rc_layout, parent, false);
                            WebView wv = view.FindViewById<WebView>(Resource.Id.txtmarkingperiod_progress1);
                            wv.Settings.JavaScriptEnabled = true;

                            // The student's report-card narrative HTML is loaded with no base URL.
                            wv.LoadDataWithBaseURL(null, VelbeTix.CyteRix.cyteRix().student.Narrative, "text/html", "UTF-8", null);
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "RCNarratives");
                    }
                }

                else if (_tag == "RCSkills")
                {
                    // Skills reuse the report-card item layout; the second chain fills them.
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.general_progressitem_layout, parent, false);
                }
                else if (_tag == "AddRecipients")
                {
                    // Recipient rows are filled in the second chain, which also attaches the
                    // check-box listener.
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.general_addrecipients_layout, parent, false);
                }
                else if (_tag == "AddRecipients_Message")
                {
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.general_addmessagerecipients_layout, parent, false);
                }
                else if (_tag == "RCComments")
                {
                    try
                    {
                        // Message row when Count found no comments or the position is out of
                        // range.
                        if (_no_info_text.Length > 0 || VelbeTix.CyteRix.cyteRix().student.markingComments == null || position >= VelbeTix.CyteRix.cyteRix().student.markingComments.Length || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_progress2_rc_layout, parent, false);
                            TextView ert = view.FindViewById<TextView>(Resource.Id.txtmarkingperiod_progress11);
                            // The grade shown next to a comment is the one in
                            // reusables.AllGradesSorted[_sturef] for the comment's marking period.
                            // If no grade has that period, Find returns null, reading GradeSymbol
                            // throws and the catch logs it.
                            var mpid = VelbeTix.CyteRix.cyteRix().student.markingComments[position].MarkingPeriodId;
                            if (reusables.AllGradesSorted == null || _sturef >= reusables.AllGradesSorted.Count() || _sturef < 0 || reusables.AllGradesSorted[_sturef]==null)
                            {
                                ert.Text = "";
                            }
                            else {
                                ert.Text = reusables.AllGradesSorted[_sturef].GradesList.Find(r => r.MarkingPeriodId == mpid).GradeSymbol;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "RCComments");
                    }
                }
                else if (_tag == "DirectoryInfo")
                {
                    try
                    {
                        // Count does not set _no_info_text for this tag, so the message row
                        // appears only for missing data or a bad position.
                        if (_no_info_text.Length > 0 || VelbeTix.CyteRix.cyteRix().student.directoryPagedInfo.Directory == null || position >= VelbeTix.CyteRix.cyteRix().student.directoryPagedInfo.Directory.Count() || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            DirectoryInfo DI = VelbeTix.CyteRix.cyteRix().student.directoryPagedInfo.Directory[position];
                            // An entry with ID 0 is a section header that shows only its name;
                            // every other entry is a person row.
                            if (DI.ID == 0)
                            {
                                // Header Layout
                                view = _activity.LayoutInflater.Inflate(Resource.Layout.general_directory_rc_Board_layout, parent, false);
                                TextView txtBoard = (TextView)view.FindViewById(Resource.Id.board_txt_directory);
                                txtBoard.Text = DI.Name;
                            }
                            else
                            {
                                // Person row: name, optional picture, up to six detail lines and,
                                // for contacts, the View Students link.
                                view = _activity.LayoutInflater.Inflate(Resource.Layout.general_directory_rc_layout, parent, false);
                                TextView Tv = (TextView)view.FindViewById(Resource.Id.explaintxt_dir);
                                Tv.Text = DI.Name;
                                LinearLayout RootView = (LinearLayout)view.FindViewById(Resource.Id.explaintxt_dir_root);
                                ImageView IMG = (ImageView)view.FindViewById(Resource.Id.explaintxt_dir_root_img);
                                Bitmap IMG_Bitmap = null;

                                if (fiterType == ApplicationEnumsUserType.STAFF)
                                {
                                    // Cache lookup by both GUID and ID. A hit with a null bitmap
                                    // shows the generic user image. A miss asks
                                    // DirectoryActivity.getImageStudentId to load the picture into
                                    // this ImageView, passing the position and true for staff.
                                    var IMG_Staffs = reusables.DirStaffImgs.Where(r => r.GUID == DI.Guid && r.ID == DI.ID).ToArray();
                                    if (IMG_Staffs.Length > 0)
                                    {
                                        IMG_Bitmap = IMG_Staffs[0].IMG;
                                        if (IMG_Bitmap != null)
                                        {
                                            IMG.SetImageBitmap(IMG_Bitmap);
                                        }
                                        else
                                        {
                                            IMG.SetImageResource(Resource.Drawable.user_generic);
                                        }
                                    }
                                    else
                                    {
                                        // A new DirectoryActivity instance is created only to call
                                        // getImageStudentId.
                                        DirectoryActivity obj = new DirectoryActivity();
                                        obj.getImageStudentId(DI.ID, DI.Guid, position, IMG, true);
                                    }
                                }
                                else if (fiterType == ApplicationEnumsUserType.CONTACT)
                                {
                                    // Contact
                                    IMG.Visibility = ViewStates.Gone;
                                }
                                else if (fiterType == ApplicationEnumsUserType.STUDENT)
                                {
                                    // Student
                                    var IMG_Students = reusables.DirStudentImgs.Where(r => r.GUID == DI.Guid && r.ID == DI.ID).ToArray();
                                    // A student hit with a null bitmap leaves the image the layout
                                    // supplies; a miss calls getImageStudentId with false.
                                    if (IMG_Students.Length > 0)
                                    {
                                        IMG_Bitmap = IMG_Students[0].IMG;
                                        if (IMG_Bitmap != null)
                                        {
                                            IMG.SetImageBitmap(IMG_Bitmap);
                                        }
                                    }
                                    else
                                    {
                                        DirectoryActivity obj = new DirectoryActivity();
                                        obj.getImageStudentId(DI.ID, DI.Guid, position, IMG, false);
                                    }
                                }

                                // Up to six extra lines are added, pairing DI.Item1…Item6 with
                                // DFI[0]…DFI[5]. Items 1–5 need non-empty content, a field at that
                                // index and a non-null field name. Item 6 is added whenever DFI
                                // has a named sixth field, even if its content is empty.
                                if (DI.Item1.Length > 0 && DFI.Length > 0 && DFI[0].FieldName != null)
                                    RootView.AddView(DirectoryItem(DI.Item1, DFI[0]));
                                if (DI.Item2.Length > 0 && DFI.Length > 1 && DFI[1].FieldName != null)
                                    RootView.AddView(DirectoryItem(DI.Item2, DFI[1]));
                                if (DI.Item3.Length > 0 && DFI.Length > 2 && DFI[2].FieldName != null)
                                    RootView.AddView(DirectoryItem(DI.Item3, DFI[2]));
                                if (DI.Item4.Length > 0 && DFI.Length > 3 && DFI[3].FieldName != null)
                                    RootView.AddView(DirectoryItem(DI.Item4, DFI[3]));
                                if (DI.Item5.Length > 0 && DFI.Length > 4 && DFI[4].FieldName != null)
                                    RootView.AddView(DirectoryItem(DI.Item5, DFI[4]));
                                if (DFI.Length > 5 && DFI[5].FieldName != null)
                                    RootView.AddView(DirectoryItem(DI.Item6, DFI[5]));

                                // Contact rows get an underlined "View Students" link. Tapping it
                                // asks a StudentsService with the ViewStudents tag to download the
                                // students for this contact's ID.
                                if (fiterType == ApplicationEnumsUserType.CONTACT)
                                {
                                    TextView viewStudent_textview = (TextView)(view.FindViewById(Resource.Id.viewstudents));
                                    viewStudent_textview.Visibility = ViewStates.Visible;
                                    var content = new SpannableString("View Students");
                                    content.SetSpan(new UnderlineSpan(), 0, content.Length(), 0);
                                    viewStudent_textview.TextFormatted = content;
                                    viewStudent_textview.SetTextColor(Color.ParseColor(Application.Context.GetString(Resource.Color.darkishBlue)));
                                    viewStudent_textview.Click += delegate (object sender, EventArgs args)
                                    {
                                        // The delegate captures DI, so each row's link uses its
                                        // own ID.
                                        var pId = (int)DI.ID;
                                        // This service is given the activity, not this adapter.
                                        VelbeTix.StudentsService sobj = new VelbeTix.StudentsService(VelbeTix.ServiceTag.ViewStudents, _activity);
                                        sobj.downloadStudentsForParentId(pId);
                                    };
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "DirectoryInfo");
                    }
                }
                else if (_tag == "viewStudents")
                {
                    try
                    {
                        // Count sets no message for this tag, so the fallback row uses whatever
                        // _no_info_text already holds.
                        if (VelbeTix.CyteRix.cyteRix().student.viewStudentDetailsInfo == null || position >= VelbeTix.CyteRix.cyteRix().student.viewStudentDetailsInfo.Count() || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            // Writes a trace line to the console for every student row.
                            Console.WriteLine("viewStudents");
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_viewstudentsrc_layout, parent, false);
                            RelativeLayout container_header = view.FindViewById<RelativeLayout>(Resource.Id.header);
                            TextView textView1 = view.FindViewById<TextView>(Resource.Id.textView1);
                            // The column header is visible only on the first row, so it appears
                            // once at the top of the list.
                            if (position == 0)
                                container_header.Visibility = ViewStates.Visible;
                            else
                                container_header.Visibility = ViewStates.Gone;
                            LinearLayout RootView = view.FindViewById<LinearLayout>(Resource.Id.explaintxt_dir_root);
                            // Three black TextViews for name, relationship and grade are created
                            // in code and appended to the row's container.
                            TextView tv = new TextView(_activity);
                            tv.SetTextColor(Color.ParseColor("#000000"));
                            tv.Text = "Student Name : " + VelbeTix.CyteRix.cyteRix().student.viewStudentDetailsInfo[position].m_Item1;
                            RootView.AddView(tv);
                            tv = new TextView(_activity); tv.SetTextColor(Color.ParseColor("#000000"));
                            tv.Text = "Relationship : " + VelbeTix.CyteRix.cyteRix().student.viewStudentDetailsInfo[position].m_Item2;
                            RootView.AddView(tv);
                            tv = new TextView(_activity); tv.SetTextColor(Color.ParseColor("#000000"));
                            tv.Text = "Grade : " + VelbeTix.CyteRix.cyteRix().student.viewStudentDetailsInfo[position].m_Item3;
                            RootView.AddView(tv);
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "viewStudents");
                    }
                }
                else
                {
                    try
                    {
                        // Generic row used by every tag not listed above; the second chain fills
                        // its title and detail. Tags without a fill step show the layout's
                        // defaults.
                        view = _activity.LayoutInflater.Inflate(Resource.Layout.pro_general_alerts_rc, parent, false);
                        ImageView arow = (ImageView)view.FindViewById(Resource.Id.arrow_gs_update);
                        if (reusables.RegisteredSchool == "MIS")
                            arow.SetImageResource(Resource.Drawable.icon_mis_list_arrow);
                        else
                            arow.SetImageResource(Resource.Drawable.icon_list_arrow);
                        // These two views are what the second chain fills for the message tags.
                        txtTitle = (TextView)view.FindViewById(Resource.Id.title_txt_gs_selectclass);
                        txtDetail = (TextView)view.FindViewById(Resource.Id.content_txt_gs_change_password);
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                    }
                }

                // Second pass: fills the layouts created above. The message tags replace the
                // generic row with the no-information layout when the index falls outside their
                // array.
                if (_tag == "All Messages")
                {
                    // set view's contents
                    try
                    {
                        // anounceCnt and alrtcnt come from the latest Count call and split
                        // positions into three ranges. Example with 2 announcements and 3 alerts:
                        // position 3 is alerts[1], and position 5 is notifications[0].
                        if (anounceCnt > position)
                        {
                            // The guard also covers an announcements array that changed after
                            // Count ran.
                            if (VelbeTix.CyteRix.cyteRix().announcements == null || position >= VelbeTix.CyteRix.cyteRix().announcements.Count() || position < 0)
                            {
                                view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                                view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                            }
                            else
                            {
                                // Each row's Tag holds the item's ID as a string for the list's
                                // click handling to read.
                                view.Tag = VelbeTix.CyteRix.cyteRix().announcements[position].AnnouncementId.ToString();
                                txtTitle.Text = VelbeTix.CyteRix.cyteRix().announcements[position].Title.ToString();
                                txtDetail.Text = VelbeTix.CyteRix.cyteRix().announcements[position].Description.ToString();
                            }
                        }
                        else if ((anounceCnt + alrtcnt) > position)
                        {
                            // The alert index is position minus the announcement count.
                            if (VelbeTix.CyteRix.cyteRix().alerts == null || (position - anounceCnt) >= VelbeTix.CyteRix.cyteRix().alerts.Count() || (position - anounceCnt) < 0)
                            {
                                view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                                view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                            }
                            else
                            {
                                view.Tag = VelbeTix.CyteRix.cyteRix().alerts[position - anounceCnt].AlertId.ToString();
                                txtTitle.Text = VelbeTix.CyteRix.cyteRix().alerts[position - anounceCnt].Title.ToString();
                                txtDetail.Text = VelbeTix.CyteRix.cyteRix().alerts[position - anounceCnt].Description.ToString();
                            }
                        }
                        else
                        {
                            // The notification index is position minus both earlier counts.
                            if (VelbeTix.CyteRix.cyteRix().notifications == null || (position - anounceCnt - alrtcnt) >= VelbeTix.CyteRix.cyteRix().notifications.Count() || (position - anounceCnt - alrtcnt) < 0)
                            {
                                view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                                view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                            }
                            else
                            {
                                view.Tag = VelbeTix.CyteRix.cyteRix().notifications[position - anounceCnt - alrtcnt].AlertId.ToString();
                                txtTitle.Text = VelbeTix.CyteRix.cyteRix().notifications[position - anounceCnt - alrtcnt].Title.ToString();
                                txtDetail.Text = VelbeTix.CyteRix.cyteRix().notifications[position - anounceCnt - alrtcnt].Description.ToString();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "All Messages");
                    }
                }
                else if (_tag == "All Alerts")
                {
                    // set view's contents
                    try
                    {
                        // Same split without announcements: alerts use the position directly, and
                        // notifications use position minus alrtcnt.
                        if (alrtcnt > position)
                        {
                            if (VelbeTix.CyteRix.cyteRix().alerts == null || position >= VelbeTix.CyteRix.cyteRix().alerts.Count() || position < 0)
                            {
                                view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                                view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                            }
                            else
                            {
                                view.Tag = VelbeTix.CyteRix.cyteRix().alerts[position].AlertId.ToString();
                                txtTitle.Text = VelbeTix.CyteRix.cyteRix().alerts[position].Title.ToString();
                                txtDetail.Text = VelbeTix.CyteRix.cyteRix().alerts[position].Description.ToString();
                            }
                        }
                        else
                        {
                            if (VelbeTix.CyteRix.cyteRix().notifications == null || (position - alrtcnt) >= VelbeTix.CyteRix.cyteRix().notifications.Count() || (position - alrtcnt) < 0)
                            {
                                view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                                view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                            }
                            else
                            {
                                view.Tag = VelbeTix.CyteRix.cyteRix().notifications[position - alrtcnt].AlertId.ToString();
                                txtTitle.Text = VelbeTix.CyteRix.cyteRix().notifications[position - alrtcnt].Title.ToString();
                                txtDetail.Text = VelbeTix.CyteRix.cyteRix().notifications[position - alrtcnt].Description.ToString();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "All Alerts");
                    }
                }
                else if (_tag == "SchoolNotification")
                {
                    try
                    {
                        // Single-source tags index their array directly and tag the row with the
                        // item's ID.
                        if (VelbeTix.CyteRix.cyteRix().announcements == null || position >= VelbeTix.CyteRix.cyteRix().announcements.Count() || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            view.Tag = VelbeTix.CyteRix.cyteRix().announcements[position].AnnouncementId.ToString();
                            txtTitle.Text = VelbeTix.CyteRix.cyteRix().announcements[position].Title.ToString();
                            txtDetail.Text = VelbeTix.CyteRix.cyteRix().announcements[position].Description.ToString();
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "SchoolNotification");
                    }
                }
                else if (_tag == "Alerts")
                {
                    try
                    {
                        // Alerts only; the row Tag is the AlertId.
                        if (VelbeTix.CyteRix.cyteRix().alerts == null || position >= VelbeTix.CyteRix.cyteRix().alerts.Count() || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            view.Tag = VelbeTix.CyteRix.cyteRix().alerts[position].AlertId.ToString();
                            txtTitle.Text = VelbeTix.CyteRix.cyteRix().alerts[position].Title.ToString();
                            txtDetail.Text = VelbeTix.CyteRix.cyteRix().alerts[position].Description.ToString();
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "Alerts");
                    }

                }
                else if (_tag == "Notifications")
                {
                    try
                    {
                        // Notifications only; their ID also comes from an AlertId field.
                        if (VelbeTix.CyteRix.cyteRix().notifications == null || position >= VelbeTix.CyteRix.cyteRix().notifications.Count() || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            view.Tag = VelbeTix.CyteRix.cyteRix().notifications[position].AlertId.ToString();
                            txtTitle.Text = VelbeTix.CyteRix.cyteRix().notifications[position].Title.ToString();
                            txtDetail.Text = VelbeTix.CyteRix.cyteRix().notifications[position].Description.ToString();
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "Notifications");
                    }
                }
                else if (_tag == "progress")
                {
                    try
                    {
                        // When the summary is missing, the inflated progress layout is replaced by
                        // the message row.
                        if (VelbeTix.CyteRix.cyteRix().student.studentProgressSummary == null || position >= VelbeTix.CyteRix.cyteRix().student.studentProgressSummary.Count() || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            // Average badge: an average ending in ".00" loses it, so "93.00"
                            // becomes "93". When the average is null or empty, or disp_avg is
                            // false, both the caption and the value view are collapsed.
                            TextView CurDate = view.FindViewById<TextView>(Resource.Id.explaintxt_dir_dir6);
                            string temp = "";
                            temp = VelbeTix.CyteRix.cyteRix().student.studentProgressSummary[position].Average.ToString();

                            if (temp.Contains(".00"))
                            {
                                temp = temp.Replace(".00", "");
                            }
                            if (VelbeTix.CyteRix.cyteRix().student.studentProgressSummary[position].Average == null || temp.Length == 0 || disp_avg == false)
                            {
                                temp = "";
                                CurDate = view.FindViewById<TextView>(Resource.Id.forgot_textview1);
                                CurDate.Visibility = ViewStates.Gone;
                                CurDate = view.FindViewById<TextView>(Resource.Id.explaintxt_dir_dir6);
                                CurDate.Visibility = ViewStates.Gone;
                            }

                            // The background is set even on a view that has just been collapsed.
                            if (reusables.RegisteredSchool == "MIS")
                                CurDate.SetBackgroundResource(Resource.Drawable.bg_red_circle);
                            else
                                CurDate.SetBackgroundResource(Resource.Drawable.bg_blue_circle);

                            CurDate.Text = temp;

                            // The grade badge follows the same rule, using disp_grade and
                            // GradeSymbol.
                            CurDate = view.FindViewById<TextView>(Resource.Id.txt_CPil5);
                            temp = VelbeTix.CyteRix.cyteRix().student.studentProgressSummary[position].GradeSymbol;
                            if (temp == null || temp.Length == 0 || disp_grade == false)
                            {
                                temp = "";
                                CurDate = view.FindViewById<TextView>(Resource.Id.txt_CPil5);
                                CurDate.Visibility = ViewStates.Gone;
                                CurDate = view.FindViewById<TextView>(Resource.Id.forgot_textview2);
                                CurDate.Visibility = ViewStates.Gone;
                            }


                            if (reusables.RegisteredSchool == "MIS")
                                CurDate.SetBackgroundResource(Resource.Drawable.bg_red_circle);
                            else
                                CurDate.SetBackgroundResource(Resource.Drawable.bg_blue_circle);

                            string CurYear = temp;
                            CurDate.Text = CurYear;

                            // Title Description
                            CurDate = view.FindViewById<TextView>(Resource.Id.txt_CPiltitle1);
                            // Course names are split at the first "(": the text before it is the
                            // title, and the rest, parenthesis included, goes on the second line.
                            // Example: "Algebra I (P2)" gives "Algebra I " and "(P2)". A name with
                            // no "(", or one that starts with it, is shown whole on the title
                            // line.
                            temp = VelbeTix.CyteRix.cyteRix().student.studentProgressSummary[position].CourseName;
                            int temp_len = temp.IndexOf("(");
                            if (temp_len > 0)
                            {
                                CurDate.Text = temp.Substring(0, temp_len);
                                CurDate = view.FindViewById<TextView>(Resource.Id.txt_CPil1);
                                CurDate.Text = temp.Substring(temp_len, temp.Length - temp_len);
                            }
                            else
                            {
                                CurDate.Text = temp;
                                CurDate = view.FindViewById<TextView>(Resource.Id.txt_CPil1);
                                CurDate.Text = "";
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "progress");
                    }
                }
                else if (_tag == "recentscores")
                {
                    try
                    {
                        // Message row when there are no recent scores or the position is out of
                        // range.
                        if (VelbeTix.CyteRix.cyteRix().student.studentDBInfo.StudentRecentScore == null || position >= VelbeTix.CyteRix.cyteRix().student.studentDBInfo.StudentRecentScore.Count() || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            // Recent-score row: a date badge like the discipline rows, then the
                            // description split at its first "-", then the score and the maximum
                            // points.
                            TextView CurDate = view.FindViewById<TextView>(Resource.Id.txt_CPil6);
                            string temp = VelbeTix.CyteRix.cyteRix().student.studentDBInfo.StudentRecentScore[position].AssignmentDate.Day.ToString(CultureInfo.InvariantCulture); // get day of the month; returns 22
                            CurDate.Text = temp;

                            CurDate = view.FindViewById<TextView>(Resource.Id.forgot_textview3);
                            if (reusables.RegisteredSchool == "MIS")
                                CurDate.SetBackgroundResource(Resource.Drawable.bg_red_circle);
                            else
                                CurDate.SetBackgroundResource(Resource.Drawable.bg_blue_circle);
                            string MonthName = mfi.GetMonthName(VelbeTix.CyteRix.cyteRix().student.studentDBInfo.StudentRecentScore[position].AssignmentDate.Month); // get month name; returns May
                            string temp2 = VelbeTix.CyteRix.cyteRix().student.studentDBInfo.StudentRecentScore[position].AssignmentDate.Year.ToString("00", CultureInfo.InvariantCulture);
                            CurDate.Text = MonthName.Substring(0, 3).ToUpper() + " " + temp2;

                            // Title Description
                            CurDate = view.FindViewById<TextView>(Resource.Id.common_welcom_text1);
                            string temp1 = VelbeTix.CyteRix.cyteRix().student.studentDBInfo.StudentRecentScore[position].Description;
                            // Example: "Quiz-Chapter 3" shows "Quiz" as the title and "Chapter 3"
                            // on the second line. A leading or missing dash leaves the whole text
                            // on the title line and the second line untouched.
                            if (temp1.IndexOf("-") > 0)
                            {
                                CurDate.Text = temp1.Substring(0, temp1.IndexOf("-"));
                                CurDate = view.FindViewById<TextView>(Resource.Id.txt_CPil11);
                                CurDate.Text = temp1.Substring(temp1.IndexOf("-") + 1, temp1.Length - temp1.IndexOf("-") - 1);
                            }
                            else
                                CurDate.Text = temp1;

                            // Subtitle note
                            CurDate = view.FindViewById<TextView>(Resource.Id.txt_CPil4);
                            // The subtitle line is always cleared.
                            CurDate.Text = "";

                            // score and points
                            CurDate = view.FindViewById<TextView>(Resource.Id.txt_CPil7);
                            // The score sits in a rectangle badge, red or blue by the same "MIS"
                            // test.
                            if (reusables.RegisteredSchool == "MIS")
                                CurDate.SetBackgroundResource(Resource.Drawable.bg_red_rectangle);
                            else
                                CurDate.SetBackgroundResource(Resource.Drawable.bg_blue_rectangle);

                            // Score and MaxPoints are converted with ToString and shown unchanged.
                            temp1 = VelbeTix.CyteRix.cyteRix().student.studentDBInfo.StudentRecentScore[position].Score.ToString();
                            CurDate.Text = temp1;

                            CurDate = view.FindViewById<TextView>(Resource.Id.txt_CPil);
                            temp1 = VelbeTix.CyteRix.cyteRix().student.studentDBInfo.StudentRecentScore[position].MaxPoints.ToString();
                            CurDate.Text = temp1;
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "recentscores");
                    }
                }
                else if (_tag == "dailyattendance")
                {
                    try
                    {
                        if (VelbeTix.CyteRix.cyteRix().student.attendance.AttendanceList == null || position >= VelbeTix.CyteRix.cyteRix().student.attendance.AttendanceList.Count() || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            // Attendance row: the description, then the day number and the "MMM
                            // yyyy" badge for AttendanceDate.
                            TextView CurDate = view.FindViewById<TextView>(Resource.Id.custom_gs);
                            string temp = VelbeTix.CyteRix.cyteRix().student.attendance.AttendanceList[position].AttendanceDescription.ToString();
                            CurDate.Text = temp;

                            CurDate = view.FindViewById<TextView>(Resource.Id.forgot_textview1);
                            temp = VelbeTix.CyteRix.cyteRix().student.attendance.AttendanceList[position].AttendanceDate.Day.ToString(CultureInfo.InvariantCulture); // get day of the month; returns 22
                            CurDate.Text = temp;

                            CurDate = view.FindViewById<TextView>(Resource.Id.forgot_textview2);
                            if (reusables.RegisteredSchool == "MIS")
                                CurDate.SetBackgroundResource(Resource.Drawable.bg_red_circle);
                            else
                                CurDate.SetBackgroundResource(Resource.Drawable.bg_blue_circle);
                            string MonthName = mfi.GetMonthName(VelbeTix.CyteRix.cyteRix().student.attendance.AttendanceList[position].AttendanceDate.Month); // get month name; returns May
                            string year = VelbeTix.CyteRix.cyteRix().student.attendance.AttendanceList[position].AttendanceDate.Year.ToString("00", CultureInfo.InvariantCulture);
                            CurDate.Text = MonthName.Substring(0, 3).ToUpper() + " " + year;
                        }

                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "dailyattendance");
                    }
                }
                else if (_tag == "schedule")
                {
                    try
                    {
                        if (VelbeTix.CyteRix.cyteRix().student.periodInfo == null || position >= VelbeTix.CyteRix.cyteRix().student.periodInfo.Count() || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            // The period text is split at its first "-": the part before it goes
                            // in the number badge and the rest beside it. Without a dash the badge
                            // gets at most the first three characters. Example: "1-Homeroom" gives
                            // "1" and "Homeroom"; "Advisory" gives "Adv" and an empty second line.
                            TextView CurDate = view.FindViewById<TextView>(Resource.Id.sec_nuber);
                            string temp = VelbeTix.CyteRix.cyteRix().student.periodInfo[position].Period;
                            // _sturef is the day number for this tag.
                            int tempno = _sturef;
                            if (temp.IndexOf("-") >= 0)
                            {
                                CurDate.Text = temp.Substring(0, temp.IndexOf("-"));
                                CurDate = view.FindViewById<TextView>(Resource.Id.rc_3);
                                CurDate.Text = temp.Substring(temp.IndexOf("-") + 1, temp.Length - temp.IndexOf("-") - 1);
                            }
                            else
                            {
                                // Math.Min keeps Substring in range for period texts shorter than
                                // three characters.
                                CurDate.Text = temp.Substring(0, Math.Min(temp.Length, 3));
                                CurDate = view.FindViewById<TextView>(Resource.Id.rc_3);
                                CurDate.Text = "";
                            }
                            if (VelbeTix.CyteRix.cyteRix().student.schedule != null)
                            {
                                // The schedule entry used is the first one with this day number
                                // and this period's PeriodNumber. With no match, the course,
                                // teacher, room and block views keep the layout's text.
                                var dayperiod = VelbeTix.CyteRix.cyteRix().student.schedule.ToList()
                                .FindAll(s => s.DayNumber == (tempno) && s.PeriodNumber == VelbeTix.CyteRix.cyteRix().student.periodInfo[position].PeriodNumber);
                                if (dayperiod != null && dayperiod.Count > 0)
                                {
                                    temp = dayperiod[0].CourseName;
                                    CurDate = view.FindViewById<TextView>(Resource.Id.txt_corse);
                                    CurDate.Text = temp;
                                    temp = dayperiod[0].TeacherName;
                                    CurDate = view.FindViewById<TextView>(Resource.Id.txt_teacher);
                                    CurDate.Text = temp;
                                    string tempRoom = dayperiod[0].Room;
                                    CurDate = view.FindViewById<TextView>(Resource.Id.txt_room);
                                    // An empty room clears the room text; an empty block collapses
                                    // its view instead.
                                    if (tempRoom != null && tempRoom.Length > 0)
                                    {
                                        CurDate.Text = "Room: " + tempRoom;
                                    }
                                    else
                                    {
                                        CurDate.Text = "";
                                    }
                                    temp = dayperiod[0].Block;
                                    CurDate = view.FindViewById<TextView>(Resource.Id.sec_name);
                                    if (temp != null && temp.Length > 0)
                                    {
                                        CurDate.Text = temp;
                                    }
                                    else
                                    {
                                        CurDate.Visibility = ViewStates.Gone;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "schedule");
                    }
                }
                else if (_tag == "demographics")
                {
                    try
                    {
                        if (VelbeTix.CyteRix.cyteRix().student.StudentDemographics == null || position >= VelbeTix.CyteRix.cyteRix().student.StudentDemographics.Count() || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            TextView CurDate = view.FindViewById<TextView>(Resource.Id.tx_3);
                            // Field name and value are both trimmed before display.
                            string temp = VelbeTix.CyteRix.cyteRix().student.StudentDemographics[position].FieldName.Trim().ToString();
                            CurDate.Text = temp;
                            CurDate = view.FindViewById<TextView>(Resource.Id.tx_4);
                            temp = VelbeTix.CyteRix.cyteRix().student.StudentDemographics[position].FieldValue.Trim().ToString();
                            CurDate.Text = temp;
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "demographics");
                    }
                }
                else if (_tag == "disciplinedetail")
                {
                    try
                    {
                        // Here _sturef indexes the incident in disciplineInfo and position indexes
                        // DispDetail; both are bounds-checked.
                        if (VelbeTix.CyteRix.cyteRix().student.disciplineInfo == null || position >= DispDetail.Count() || _sturef >= VelbeTix.CyteRix.cyteRix().student.disciplineInfo.Count() || _sturef < 0 || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            // Only the header row gets the incident date badge, the calendar icon,
                            // the description and the served status.
                            if (position == 0)
                            {
                                DisciplineHistoryInfo obj = VelbeTix.CyteRix.cyteRix().student.disciplineInfo[_sturef];

                                string CurDate = VelbeTix.CyteRix.cyteRix().student.disciplineInfo[_sturef].IncidentDate.Day.ToString(CultureInfo.InvariantCulture); // get day of the month; returns 22
                                TextView txtDetail1 = view.FindViewById<TextView>(Resource.Id.explaintxt_dir_dir6);
                                txtDetail1.Text = CurDate;

                                string CurYear = mfi.GetMonthName(VelbeTix.CyteRix.cyteRix().student.disciplineInfo[_sturef].IncidentDate.Month); // get month name; returns May
                                ImageView calendar = view.FindViewById<ImageView>(Resource.Id.calendar);
                                txtDetail1 = view.FindViewById<TextView>(Resource.Id.forgot_textview3);
                                // The calendar icon switches with the badge colour under the same
                                // "MIS" test.
                                if (reusables.RegisteredSchool == "MIS")
                                {
                                    calendar.SetImageResource(Resource.Drawable.mis_calendar);
                                    txtDetail1.SetBackgroundResource(Resource.Drawable.bg_red_circle);
                                }
                                else
                                {
                                    calendar.SetImageResource(Resource.Drawable.calendar);
                                    txtDetail1.SetBackgroundResource(Resource.Drawable.bg_blue_circle);
                                }
                                string temp = VelbeTix.CyteRix.cyteRix().student.disciplineInfo[_sturef].IncidentDate.Year.ToString("00", CultureInfo.InvariantCulture);
                                txtDetail1.Text = CurYear.Substring(0, 3).ToUpper() + " " + temp;

                                CurDate = VelbeTix.CyteRix.cyteRix().student.disciplineInfo[_sturef].Description;
                                txtDetail1 = view.FindViewById<TextView>(Resource.Id.explaintxt_dir_dir5);
                                txtDetail1.Text = CurDate;
                                txtDetail1 = view.FindViewById<TextView>(Resource.Id.check_servedd);
                                if (obj.IsServed == true)
                                    txtDetail1.SetText("Action Completed", TextView.BufferType.Normal);
                                else
                                    txtDetail1.SetText("Action Not Completed", TextView.BufferType.Normal);
                            }

                            // Every row, the header included, writes its DispDetail text into
                            // explaintxt_dir_dir4.
                            TextView CurDate1 = view.FindViewById<TextView>(Resource.Id.explaintxt_dir_dir4);
                            // Values containing "1/1/1900" are shown blank, and the time text
                            // "12:00:00 AM" is removed. Example: "3/4/2020 12:00:00 AM" is
                            // displayed as "3/4/2020 ", with the space kept.
                            string formatDt = "1/1/1900";
                            if (DispDetail == null || position >= DispDetail.Count() || position < 0)
                            {
                                CurDate1.Text = "";
                            }
                            else if (DispDetail[position].Contains(formatDt))
                            {
                                CurDate1.Text = "";
                            }
                            else
                            {
                                string temp = DispDetail[position];
                                if (temp.Contains("12:00:00 AM"))
                                {
                                    temp = temp.Replace("12:00:00 AM", "");
                                }

                                CurDate1.Text = temp.ToString();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "disciplinedetail-2");
                    }
                }
                else if (_tag == "scoreProgress")
                {
                    try
                    {
                        // A progress row shows the marking-period name, then the average and grade
                        // badges. Each badge is hidden together with its caption when it is empty
                        // or disabled.
                        if (_no_info_text.Length > 0 || VelbeTix.CyteRix.cyteRix().student.studentProgressSummary == null || position >= VelbeTix.CyteRix.cyteRix().student.studentProgressSummary.Count() || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            TextView CurDate11 = view.FindViewById<TextView>(Resource.Id.txt_CPil11);
                            var mpid = VelbeTix.CyteRix.cyteRix().student.studentProgressSummary[position].MarkingPeriodId;
                            // The marking period is looked up by ID. If none matches, _mpcd is
                            // empty, _mpcd[0] throws and the catch logs it.
                            var _mpcd = VelbeTix.CyteRix.cyteRix().student.markingPeriods.Where(r => r.MarkingPeriodId == mpid).ToArray();
                            if (_mpcd != null)
                            {
                                scoresDetails = _mpcd[0].Description;
                            }
                            // Marking Period Name
                            CurDate11.Text = scoresDetails;

                            // Average percent
                            if (disp_avg)
                            {
                                // The average text comes from the summary only when averages are
                                // allowed and a value exists.
                                if (VelbeTix.CyteRix.cyteRix().student.studentProgressSummary[position].Average != null)
                                {
                                    scoresDetails = VelbeTix.CyteRix.cyteRix().student.studentProgressSummary[position].Average.ToString();
                                }
                                else
                                {
                                    scoresDetails = "";
                                }
                            }
                            else
                            {
                                scoresDetails = "";
                            }

                            CurDate11 = view.FindViewById<TextView>(Resource.Id.txt_CPiltitle5);
                            if (reusables.RegisteredSchool == "MIS")
                                CurDate11.SetBackgroundResource(Resource.Drawable.bg_red_circle);
                            else
                                CurDate11.SetBackgroundResource(Resource.Drawable.bg_blue_circle);

                            TextView CurDate1 = view.FindViewById<TextView>(Resource.Id.txt_CPil5);
                            // An empty average hides both the badge and its caption; a value shows
                            // both.
                            if (scoresDetails.Length == 0)
                            {
                                CurDate11.Visibility = ViewStates.Gone;
                                CurDate1.Visibility = ViewStates.Gone;
                            }
                            else
                            {
                                CurDate11.Visibility = ViewStates.Visible;
                                CurDate1.Visibility = ViewStates.Visible;
                                CurDate11.Text = scoresDetails;
                            }

                            // Average Letter
                            if (disp_grade)
                            {
                                // The grade symbol is shown only when disp_grade is true and a
                                // symbol exists.
                                if (VelbeTix.CyteRix.cyteRix().student.studentProgressSummary[position].GradeSymbol != null)
                                {
                                    scoresDetails = VelbeTix.CyteRix.cyteRix().student.studentProgressSummary[position].GradeSymbol;
                                }
                                else
                                {
                                    scoresDetails = "";
                                }
                            }
                            else
                            {
                                scoresDetails = "";
                            }
                            CurDate11 = view.FindViewById<TextView>(Resource.Id.txt_CPilclass2);
                            if (reusables.RegisteredSchool == "MIS")
                                CurDate11.SetBackgroundResource(Resource.Drawable.bg_red_circle);
                            else
                                CurDate11.SetBackgroundResource(Resource.Drawable.bg_blue_circle);

                            CurDate1 = view.FindViewById<TextView>(Resource.Id.txt_classrc_2);
                            if (scoresDetails.Length == 0)
                            {
                                CurDate11.Visibility = ViewStates.Gone;
                                CurDate1.Visibility = ViewStates.Gone;
                            }
                            else
                            {
                                CurDate11.Visibility = ViewStates.Visible;
                                CurDate1.Visibility = ViewStates.Visible;
                                CurDate11.Text = scoresDetails;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "scoreProgress");
                    }
                }
                else if (_tag == "CatAvg")
                {
                    try
                    {
                        if (VelbeTix.CyteRix.cyteRix().student.ScoresCategoryAverageInfoMPbase == null || position >= VelbeTix.CyteRix.cyteRix().student.ScoresCategoryAverageInfoMPbase.Count() || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            // Category-average row: score and possible points, then the percentage
                            // when disp_avg is true and the letter grade when disp_grade is true,
                            // each with its caption shown or collapsed, then the category title.
                            // All values are strings and are shown as given.
                            TextView CurDate11 = view.FindViewById<TextView>(Resource.Id.txt_classrc_11);
                            if (reusables.RegisteredSchool == "MIS")
                                CurDate11.SetBackgroundResource(Resource.Drawable.bg_red_rectangle);
                            else
                                CurDate11.SetBackgroundResource(Resource.Drawable.bg_blue_rectangle);


                            if (CurDate11 != null)
                            {
                                // Score
                                string temp = VelbeTix.CyteRix.cyteRix().student.ScoresCategoryAverageInfoMPbase[position].Score;
                                CurDate11.Text = temp;

                                // Total Score
                                CurDate11 = view.FindViewById<TextView>(Resource.Id.txt_CPil);
                                temp = VelbeTix.CyteRix.cyteRix().student.ScoresCategoryAverageInfoMPbase[position].PossiblePoints;
                                CurDate11.Text = temp;

                                // % calculate
                                CurDate11 = view.FindViewById<TextView>(Resource.Id.txt_classrc_33);
                                // The percentage badge and its caption are collapsed together when
                                // averages are not allowed.
                                if (disp_avg)
                                {
                                    view.FindViewById<TextView>(Resource.Id.forgot_textview1).Visibility = ViewStates.Visible;
                                    CurDate11.Visibility = ViewStates.Visible;
                                    if (reusables.RegisteredSchool == "MIS")
                                        CurDate11.SetBackgroundResource(Resource.Drawable.bg_red_circle);
                                    else
                                        CurDate11.SetBackgroundResource(Resource.Drawable.bg_blue_circle);
                                    temp = VelbeTix.CyteRix.cyteRix().student.ScoresCategoryAverageInfoMPbase[position].Percentage;
                                    CurDate11.Text = temp;
                                }
                                else
                                {
                                    view.FindViewById<TextView>(Resource.Id.forgot_textview1).Visibility = ViewStates.Gone;
                                    CurDate11.Visibility = ViewStates.Gone;
                                }


                                // Letter Grade
                                CurDate11 = view.FindViewById<TextView>(Resource.Id.txt_Content);

                                // The letter badge and its caption, the view gg, are shown or
                                // collapsed together.
                                if (disp_grade)
                                {
                                    CurDate11.Visibility = ViewStates.Visible;
                                    view.FindViewById<TextView>(Resource.Id.gg).Visibility = ViewStates.Visible;
                                    if (reusables.RegisteredSchool == "MIS")
                                        CurDate11.SetBackgroundResource(Resource.Drawable.bg_red_circle);
                                    else
                                        CurDate11.SetBackgroundResource(Resource.Drawable.bg_blue_circle);
                                    temp = VelbeTix.CyteRix.cyteRix().student.ScoresCategoryAverageInfoMPbase[position].Grade;
                                    CurDate11.Text = temp;
                                }
                                else
                                {
                                    view.FindViewById<TextView>(Resource.Id.gg).Visibility = ViewStates.Gone;
                                    CurDate11.Visibility = ViewStates.Gone;
                                }

                                // Category Title
                                CurDate11 = view.FindViewById<TextView>(Resource.Id.txt_classrc_22);
                                temp = VelbeTix.CyteRix.cyteRix().student.ScoresCategoryAverageInfoMPbase[position].AssignmentCategory;
                                CurDate11.Text = temp;

                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "CatAvg");
                    }
                }
                else if (_tag == "SectionScores")
                {
                    try
                    {
                        if (VelbeTix.CyteRix.cyteRix().student.studentScoresInfoMPbase == null || position >= VelbeTix.CyteRix.cyteRix().student.studentScoresInfoMPbase.Count() || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            // Section-score row: day and "MMM yyyy" badge for AssignmentDate,
                            // class short name, category, description, score and possible points,
                            // the average when disp_avg is true, and a note.
                            TextView CurDate10 = view.FindViewById<TextView>(Resource.Id.forgot_textview11);
                            if (CurDate10 != null)
                            {
                                // Score Date
                                int temp = VelbeTix.CyteRix.cyteRix().student.studentScoresInfoMPbase[position].AssignmentDate.Day;
                                string value = temp.ToString(CultureInfo.InvariantCulture);
                                CurDate10.Text = value;

                                // Score Month
                                CurDate10 = view.FindViewById<TextView>(Resource.Id.forgot_textview42);
                                if (reusables.RegisteredSchool == "MIS")
                                    CurDate10.SetBackgroundResource(Resource.Drawable.bg_red_circle);
                                else
                                    CurDate10.SetBackgroundResource(Resource.Drawable.bg_blue_circle);
                                int Mnt = VelbeTix.CyteRix.cyteRix().student.studentScoresInfoMPbase[position].AssignmentDate.Month;
                                string MonthName = mfi.GetMonthName(Mnt);

                                temp = VelbeTix.CyteRix.cyteRix().student.studentScoresInfoMPbase[position].AssignmentDate.Year;
                                string temp1 = temp.ToString("00", CultureInfo.InvariantCulture);
                                MonthName = MonthName.Substring(0, 3).ToUpper() + " " + temp1;
                                CurDate10.Text = MonthName;

                                // Class name
                                CurDate10 = view.FindViewById<TextView>(Resource.Id.txt_grad6);
                                value = VelbeTix.CyteRix.cyteRix().student.studentScoresInfoMPbase[position].ShortName;
                                CurDate10.Text = value;

                                // Category Name
                                CurDate10 = view.FindViewById<TextView>(Resource.Id.txt_score1);
                                value = VelbeTix.CyteRix.cyteRix().student.studentScoresInfoMPbase[position].Category;
                                CurDate10.Text = value;

                                // Description
                                CurDate10 = view.FindViewById<TextView>(Resource.Id.txt_score2);
                                value = VelbeTix.CyteRix.cyteRix().student.studentScoresInfoMPbase[position].Description;
                                CurDate10.Text = value;

                                // Score
                                CurDate10 = view.FindViewById<TextView>(Resource.Id.txt_score3);
                                if (reusables.RegisteredSchool == "MIS")
                                    CurDate10.SetBackgroundResource(Resource.Drawable.bg_red_rectangle);
                                else
                                    CurDate10.SetBackgroundResource(Resource.Drawable.bg_blue_rectangle);
                                value = VelbeTix.CyteRix.cyteRix().student.studentScoresInfoMPbase[position].Score;
                                CurDate10.Text = value;

                                // Total Points
                                CurDate10 = view.FindViewById<TextView>(Resource.Id.txt_score5);
                                value = VelbeTix.CyteRix.cyteRix().student.studentScoresInfoMPbase[position].PossiblePoints;
                                CurDate10.Text = value;

                                // Average percent
                                CurDate10 = view.FindViewById<TextView>(Resource.Id.txt_score4);
                                // Average badge and its caption are shown only when averages are
                                // allowed.
                                if (disp_avg)
                                {
                                    view.FindViewById<TextView>(Resource.Id.forgot_textview5).Visibility = ViewStates.Visible;
                                    CurDate10.Visibility = ViewStates.Visible;
                                    if (reusables.RegisteredSchool == "MIS")
                                        CurDate10.SetBackgroundResource(Resource.Drawable.bg_red_circle);
                                    else
                                        CurDate10.SetBackgroundResource(Resource.Drawable.bg_blue_circle);
                                    value = VelbeTix.CyteRix.cyteRix().student.studentScoresInfoMPbase[position].Average;
                                    CurDate10.Text = value;
                                }
                                else
                                {
                                    view.FindViewById<TextView>(Resource.Id.forgot_textview5).Visibility = ViewStates.Gone;
                                    CurDate10.Visibility = ViewStates.Gone;
                                }


                                // Note Details
                                CurDate10 = view.FindViewById<TextView>(Resource.Id.txt9);
                                ImageView calendar1 = view.FindViewById<ImageView>(Resource.Id.img1);
                                string temp2 = VelbeTix.CyteRix.cyteRix().student.studentScoresInfoMPbase[position].Note;
                                // The note text starts collapsed. It and its icon are shown only
                                // for a non-empty note; otherwise the icon is collapsed too.
                                CurDate10.Visibility = ViewStates.Gone;
                                if (temp2 != null)
                                {
                                    if (temp2.Length > 0)
                                    {
                                        CurDate10.Visibility = ViewStates.Visible;
                                        calendar1.Visibility = ViewStates.Visible;
                                        CurDate10.Text = temp2;
                                    }
                                    else
                                        calendar1.Visibility = ViewStates.Gone;
                                }
                                else
                                    calendar1.Visibility = ViewStates.Gone;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "SectionScores");
                    }
                }
                else if (_tag == "RCGrades")
                {
                    try
                    {
                        // Report-card grade row: the marking-period description from
                        // reusables.markingReportCards and the grade symbol that
                        // reusables.AllGradesSorted[_sturef] holds for that period. With no grades
                        // for _sturef both texts are blank, and a position past the marking
                        // periods hides the description.
                        TextView CurDate4 = view.FindViewById<TextView>(Resource.Id.common_welcom_text_skills1);

                        if (reusables.AllGradesSorted == null || _sturef >= reusables.AllGradesSorted.Count() || _sturef < 0 || reusables.AllGradesSorted[_sturef] == null)
                        {
                            CurDate4.Text = "";
                            CurDate4 = view.FindViewById<TextView>(Resource.Id.common_welcom_text_skills2);
                            CurDate4.Text = "";
                        }
                        else
                        {
                            if (position >= reusables.markingReportCards.Count() || position < 0)
                            {
                                CurDate4.Visibility = ViewStates.Gone;
                            }
                            else {
                                CurDate4.Text = reusables.markingReportCards[position].Description;

                                var mpid = reusables.markingReportCards[position].MarkingPeriodId;
                                CurDate4 = view.FindViewById<TextView>(Resource.Id.common_welcom_text_skills2);
                                // Find returns null when the grade list has no entry for this
                                // marking period; reading GradeSymbol then throws, and the catch
                                // logs it. An empty symbol hides the grade view.
                                string temp = reusables.AllGradesSorted[_sturef].GradesList.Find(r => r.MarkingPeriodId == mpid).GradeSymbol;
                                if (temp.Length > 0)
                                {
                                    CurDate4.Text = temp;
                                }
                                else
                                {
                                    CurDate4.Visibility = ViewStates.Gone;
                                }
                            }
                            
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "RCGrades");
                    }
                }
                else if (_tag == "RCSkills")
                {
                    try
                    {
                        if (VelbeTix.CyteRix.cyteRix().student.courseSkillInfofiltered == null || position >= VelbeTix.CyteRix.cyteRix().student.courseSkillInfofiltered.Count() || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            // Skill row: the description and the grade symbol, with the grade view
                            // collapsed when the symbol is empty.
                            TextView CurDate4 = view.FindViewById<TextView>(Resource.Id.common_welcom_text_skills1);
                            CurDate4.Text = VelbeTix.CyteRix.cyteRix().student.courseSkillInfofiltered[position].SkillDescription;


                            CurDate4 = view.FindViewById<TextView>(Resource.Id.common_welcom_text_skills2);
                            string temp = VelbeTix.CyteRix.cyteRix().student.courseSkillInfofiltered[position].GradeSymbol;
                            if (temp.Length > 0)
                            {
                                CurDate4.Text = temp;
                            }
                            else
                            {
                                CurDate4.Visibility = ViewStates.Gone;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "RCSkills");
                    }
                }
                else if (_tag.Equals("AddRecipients"))
                {
                    try
                    {
                        // Reached when Filter left no matching names. The row reads "No Results",
                        // aligned to the start, padded down 50 pixels and at least half the device
                        // height tall.
                        if (tempEmails == null || position >= tempEmails.Count() || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);

                            TextView _NoInfo = view.FindViewById<TextView>(Resource.Id.txt_Message);
                            _NoInfo.Gravity = GravityFlags.Start;
                            _NoInfo.Text = "No Results";
                            _NoInfo.SetPadding(0, 50, 0, 0);
                            view.SetMinimumHeight(reusables.deviceHeightPixal / 2);

                        }
                        else
                        {
                            TextView CurDateName = view.FindViewById<TextView>(Resource.Id.name_header_row);
                            CurDateName.Text = tempEmails[position].Name;

                            CheckBox checkBox = view.FindViewById<CheckBox>(Resource.Id.checkBox);
                            // First, decide whether everything is selected. The shared list for
                            // the current send type (TO, CC, otherwise BCC) and audience (teacher
                            // or admin) must hold one entry per row except Select All, and there
                            // must be more than one row. Example: Select All plus 3 names gives 4
                            // rows, and a TO teacher list with 3 entries sets isSelectAll, so
                            // every box is drawn checked.
                            if (reusables.isSentTypeTO)
                            {
                                if (reusables.isRecipientsTeacher)
                                {
                                    if (VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListTO.Count == tempEmails.Count - 1 && tempEmails.Count != 1)
                                    {
                                        reusables.isSelectAll = true;
                                    }
                                    else
                                    {
                                        reusables.isSelectAll = false;
                                    }
                                }
                                else
                                {
                                    if (VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListTO.Count == tempEmails.Count - 1 && tempEmails.Count != 1)
                                    {
                                        reusables.isSelectAll = true;
                                    }
                                    else
                                    {
                                        reusables.isSelectAll = false;
                                    }
                                }
                            }
                            else if (reusables.isSentTypeCC)
                            {
                                if (reusables.isRecipientsTeacher)
                                {
                                    if (VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListCC.Count == tempEmails.Count - 1 && tempEmails.Count != 1)
                                    {
                                        reusables.isSelectAll = true;
                                    }
                                    else
                                    {
                                        reusables.isSelectAll = false;
                                    }
                                }
                                else
                                {
                                    if (VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListCC.Count == tempEmails.Count - 1 && tempEmails.Count != 1)
                                    {
                                        reusables.isSelectAll = true;
                                    }
                                    else
                                    {
                                        reusables.isSelectAll = false;
                                    }
                                }
                            }
                            else
                            {
                                // Neither TO nor CC is set, so the BCC lists are compared.
                                if (reusables.isRecipientsTeacher)
                                {
                                    if (VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListBCC.Count == tempEmails.Count - 1 && tempEmails.Count != 1)
                                    {
                                        reusables.isSelectAll = true;
                                    }
                                    else
                                    {
                                        reusables.isSelectAll = false;
                                    }
                                }
                                else
                                {
                                    if (VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListBCC.Count == tempEmails.Count - 1 && tempEmails.Count != 1)
                                    {
                                        reusables.isSelectAll = true;
                                    }
                                    else
                                    {
                                        reusables.isSelectAll = false;
                                    }
                                }
                            }

                            if (reusables.isSelectAll)
                            {
                                checkBox.Checked = true;
                            }
                            else
                            {
                                checkBox.Checked = false;
                            }

                            // Without select-all, each box is checked only when the matching
                            // shared list has an entry with this row's address and the current
                            // send type.
                            if (!reusables.isSelectAll)
                            {
                                try
                                {
                                    if (reusables.isSentTypeTO)
                                    {
                                        if (reusables.isRecipientsTeacher)
                                        {
                                            // Matching is by address text, not by recipient ID.
                                            if (VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListTO.Exists(s => s.RecipientEmailAddress.Equals(tempEmails[position].EmailAddress) && s.RecipientSentType.Equals("TO")))
                                            {
                                                checkBox.Checked = true;
                                            }
                                            else
                                            {
                                                checkBox.Checked = false;
                                            }
                                        }
                                        else
                                        {
                                            if (VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListTO.Exists(s => s.RecipientEmailAddress.Equals(tempEmails[position].EmailAddress) && s.RecipientSentType.Equals("TO")))
                                            {
                                                checkBox.Checked = true;
                                            }
                                            else
                                            {
                                                checkBox.Checked = false;
                                            }
                                        }
                                    }
                                    else if (reusables.isSentTypeCC)
                                    {
                                        if (reusables.isRecipientsTeacher)
                                        {
                                            if (VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListCC.Exists(s => s.RecipientEmailAddress.Equals(tempEmails[position].EmailAddress) && s.RecipientSentType.Equals("CC")))
                                            {
                                                checkBox.Checked = true;
                                            }
                                            else
                                            {
                                                checkBox.Checked = false;
                                            }
                                        }
                                        else
                                        {
                                            if (VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListCC.Exists(s => s.RecipientEmailAddress.Equals(tempEmails[position].EmailAddress) && s.RecipientSentType.Equals("CC")))
                                            {
                                                checkBox.Checked = true;
                                            }
                                            else
                                            {
                                                checkBox.Checked = false;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (reusables.isRecipientsTeacher)
                                        {
                                            if (VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListBCC.Exists(s => s.RecipientEmailAddress.Equals(tempEmails[position].EmailAddress) && s.RecipientSentType.Equals("BCC")))
                                            {
                                                checkBox.Checked = true;
                                            }
                                            else
                                            {
                                                checkBox.Checked = false;
                                            }
                                        }
                                        else
                                        {
                                            if (VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListBCC.Exists(s => s.RecipientEmailAddress.Equals(tempEmails[position].EmailAddress) && s.RecipientSentType.Equals("BCC")))
                                            {
                                                checkBox.Checked = true;
                                            }
                                            else
                                            {
                                                checkBox.Checked = false;
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The log label is a fixed string naming this block.
                                    reusables.generalInsight(ex, GetType().Name, "if(reusables.isSentTypeTO)");
                                }

                            }

                            // After a tap, if select-all or reset-all is in effect, the whole list
                            // is redrawn so every box picks up the new state.
                            checkBox.Click += (object sender, EventArgs args) =>
                            {
                                if (reusables.isSelectAll || reusables.isResetAll)
                                {
                                    NotifyDataSetChanged();
                                }
                            };

                            // Checked is set above before the listener is attached, so drawing the
                            // row fires no add or remove calls. The listener receives the current
                            // tempEmails, the same list Filter narrows, so its position matches
                            // this row.
                            checkBox.SetOnCheckedChangeListener(null);
                            checkBox.SetOnCheckedChangeListener(new CheckedChangeListener(_activity, position, _tag, tempEmails));
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "AddRecipients");
                    }
                }
                else if (_tag.Equals("AddRecipients_Message"))
                {
                    try
                    {
                        if (tempMessages == null || position >= tempMessages.Count() || position < 0)
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.general_noinfomation_rc_layout, parent, false);
                            view.FindViewById<TextView>(Resource.Id.txt_Message).Text = _no_info_text;
                        }
                        else
                        {
                            // Message recipient rows take their checked state only from
                            // isSelectAll; individual selections are not looked up.
                            TextView CurDateName = view.FindViewById<TextView>(Resource.Id.recipient_header_row);
                            CurDateName.Text = tempMessages[position].RecipientName;

                            CheckBox checkBox = view.FindViewById<CheckBox>(Resource.Id.checkBox);
                            if (reusables.isSelectAll)
                            {
                                checkBox.Checked = true;
                            }
                            else
                            {
                                checkBox.Checked = false;
                            }

                            checkBox.Click += (object sender, EventArgs args) =>
                            {
                                if (reusables.isSelectAll || reusables.isResetAll)
                                {
                                    NotifyDataSetChanged();
                                }
                            };

                            checkBox.SetOnCheckedChangeListener(null);
                            // As with email rows, the listener is attached after Checked is set
                            // and shares the filtered tempMessages list.
                            checkBox.SetOnCheckedChangeListener(new CheckedChangeListenerMessage(_activity, position, _tag, tempMessages));
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, "AddRecipients_Message");
                    }

                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }

            // This can be a row from an earlier call when the current tag's path inflated nothing.
            return view;
        }

        /// <summary>
        /// Narrows the recipient rows to names that start with the search text, ignoring case, then
        /// redraws. Each search starts from the unfiltered master list. Example: "Ma" keeps "Mary"
        /// and "Mark" but not "Emma", and an empty string restores every row, Select All included.
        /// </summary>
        public void Filter(String mSearchName)
        {
            try
            {
                if (_tag.Equals("AddRecipients"))
                {
                    // tempEmails is cleared and refilled in place, so listeners that hold this
                    // same list object see the filtered rows.
                    tempEmails.Clear();
                    string searchName = mSearchName.ToLower();
                    if (!string.IsNullOrEmpty(searchName))
                    {
                        // StartsWith is a prefix test on the lower-cased name. The Select All row
                        // stays only when the search is a prefix of "select all", and a row with a
                        // null Name throws, which the catch logs.
                        var tempList = tempEmailsFilteredList.Where(tempSearchList => tempSearchList.Name.ToLower().StartsWith(searchName)).ToList();
                        tempEmails.AddRange(tempList);
                    }
                    else
                    {
                        tempEmails.AddRange(tempEmailsFilteredList);
                    }
                    NotifyDataSetChanged();
                }
                else if (_tag.Equals("AddRecipients_Message"))
                {
                    // Same filtering for message recipients, using RecipientName.
                    tempMessages.Clear();
                    string searchName = mSearchName.ToLower();
                    if (!string.IsNullOrEmpty(searchName))
                    {
                        var tempList = tempMessagesFilteredList.Where(tempSearchList => tempSearchList.RecipientName.ToLower().StartsWith(searchName)).ToList();
                        tempMessages.AddRange(tempList);
                    }
                    else
                    {
                        tempMessages.AddRange(tempMessagesFilteredList);
                    }
                    NotifyDataSetChanged();
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Check-box listener for one message-recipient row. It turns a change into an addition to
        /// or removal from the shared teacher or admin message recipient list, chosen by
        /// reusables.isRecipientsTeacher, and adds newly selected names to the matching
        /// semicolon-separated name string. Position 0 counts as Select All only when that row's
        /// name is "Select All".
        /// </summary>
        public class CheckedChangeListenerMessage : Java.Lang.Object, CompoundButton.IOnCheckedChangeListener, IJavaObject, IDisposable, IJavaPeerable
        {
            Activity activity;
            int _position;
            String _tagnew;
            /// <summary>
            /// The same list object the adapter draws from, so positions refer to the currently
            /// filtered rows.
            /// </summary>
            List<MessageRecipientsList> _tempMessages;
            public CheckedChangeListenerMessage(Activity activity, int Position, String _tag, List<MessageRecipientsList> tempMessages)
            {
                this.activity = activity;
                _position = Position;
                _tagnew = _tag;
                _tempMessages = tempMessages;
            }
            /// <summary>
            /// There are four cases. Checking Select All adds every row after index 0, and
            /// unchecking it sets isResetAll and removes them all. Any other change while
            /// select-all is active clears the whole selection instead of changing one recipient.
            /// Otherwise the row's single recipient is added or removed.
            /// </summary>
            public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
            {
                try
                {

                    if (_position == 0)
                    {
                        // Position 0 can be a real recipient when the list has no Select All row,
                        // for example a filtered list or a list of one.
                        if (_tempMessages[0].RecipientName == "Select All")
                        {
                            if (isChecked)
                            {
                                reusables.isSelectAll = true;
                                addAllRecipients();
                            }
                            else
                            {
                                reusables.isResetAll = true;
                                reusables.isSelectAll = false;
                                removeAllRecipients();
                            }
                        }
                        else
                        {
                            MessageRecipientsList recipients = createRecipientsObj(_position);
                            // While select-all is active, toggling one row does not just drop that
                            // row; it clears every recipient and resets the flags.
                            if (reusables.isSelectAll)
                            {
                                reusables.isResetAll = true;
                                reusables.isSelectAll = false;
                                removeAllRecipients();
                            }
                            else
                            {
                                // A normal single change clears isResetAll so the row click does
                                // not trigger a full redraw.
                                reusables.isResetAll = false;
                                if (isChecked)
                                {
                                    if (reusables.isRecipientsTeacher)
                                    {
                                        addTeacherRecipientObject(recipients);
                                    }
                                    else
                                    {
                                        addAdminRecipientObject(recipients);
                                    }
                                }
                                else
                                {
                                    if (reusables.isRecipientsTeacher)
                                    {
                                        removeTeacherRecipientObject(recipients);
                                    }
                                    else
                                    {
                                        removeAdminRecipientObject(recipients);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Same rule for every other row: a change during select-all wipes the
                        // whole selection.
                        if (reusables.isSelectAll)
                        {
                            reusables.isResetAll = true;
                            reusables.isSelectAll = false;
                            removeAllRecipients();
                        }
                        else
                        {
                            reusables.isResetAll = false;
                            MessageRecipientsList recipients = createRecipientsObj(_position);
                            if (isChecked)
                            {
                                if (reusables.isRecipientsTeacher)
                                {
                                    addTeacherRecipientObject(recipients);
                                }
                                else
                                {
                                    addAdminRecipientObject(recipients);
                                }
                            }
                            else
                            {
                                if (reusables.isRecipientsTeacher)
                                {
                                    removeTeacherRecipientObject(recipients);
                                }
                                else
                                {
                                    removeAdminRecipientObject(recipients);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }

            }
            /// <summary>
            /// Copies ID, type and name from the row into a new object and sets both Specified
            /// flags to true. An out-of-range index is logged, and a default object is returned.
            /// </summary>
            private MessageRecipientsList createRecipientsObj(int index)
            {
                MessageRecipientsList _recipientsList = new MessageRecipientsList();
                try
                {
                    _recipientsList.RecipientID = _tempMessages[index].RecipientID;
                    _recipientsList.RecipientIDSpecified = true;
                    _recipientsList.RecipientTypeID = _tempMessages[index].RecipientTypeID;
                    _recipientsList.RecipientTypeIDSpecified = true;
                    _recipientsList.RecipientName = _tempMessages[index].RecipientName;
                }
                catch (Exception ex)
                {
                    reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }

                return _recipientsList;
            }

            /// <summary>
            /// Starts at index 1 to skip the Select All row. The add methods skip a recipient whose
            /// ID and type are already in a non-empty list.
            /// </summary>
            private void addAllRecipients()
            {
                try
                {
                    for (int i = 1; i < _tempMessages.Count; i++)
                    {
                        MessageRecipientsList recipients = createRecipientsObj(i);
                        if (reusables.isRecipientsTeacher)
                        {
                            addTeacherRecipientObject(recipients);
                        }
                        else
                        {
                            addAdminRecipientObject(recipients);
                        }
                    }
                }
                catch (Exception ex)
                {
                    reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }

            /// <summary>
            /// Clears the name string for the current audience, then removes each row's recipient
            /// from the list by ID.
            /// </summary>
            private void removeAllRecipients()
            {
                try
                {
                    if (reusables.isRecipientsTeacher)
                    {
                        VelbeTix.CyteRix.cyteRix().toTeacherMsgRecipientNames = "";
                    }
                    else
                    {
                        VelbeTix.CyteRix.cyteRix().toAdminMsgRecipientNames = "";
                    }
                    for (int i = 1; i < _tempMessages.Count; i++)
                    {
                        MessageRecipientsList recipients = createRecipientsObj(i);
                        if (reusables.isRecipientsTeacher)
                        {
                            removeTeacherRecipientObject(recipients);
                        }
                        else
                        {
                            removeAdminRecipientObject(recipients);
                        }
                    }
                }
                catch (Exception ex)
                {
                    reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }
            /// <summary>
            /// Adds a recipient to the shared teacher message list and appends its name to
            /// toTeacherMsgRecipientNames, using ";" as the separator. Example: names "A" plus "B"
            /// give "A;B". Contains is a substring test, so a name already found anywhere in the
            /// string is not appended again.
            /// </summary>
            private void addTeacherRecipientObject(MessageRecipientsList recipients)
            {
                try
                {
                    if (VelbeTix.CyteRix.cyteRix().MsgsRecTeacherList.Count > 0)
                    {
                        // After the first entry, a recipient is added only when no entry has the
                        // same ID and type.
                        if (!VelbeTix.CyteRix.cyteRix().MsgsRecTeacherList.Exists(s => s.RecipientID == recipients.RecipientID && s.RecipientTypeID == recipients.RecipientTypeID))
                        {
                            VelbeTix.CyteRix.cyteRix().MsgsRecTeacherList.Add(recipients);
                            if (VelbeTix.CyteRix.cyteRix().toTeacherMsgRecipientNames == "" || VelbeTix.CyteRix.cyteRix().toTeacherMsgRecipientNames == null)
                            {
                                VelbeTix.CyteRix.cyteRix().toTeacherMsgRecipientNames = recipients.RecipientName;
                            }
                            else
                            {
                                if (!VelbeTix.CyteRix.cyteRix().toTeacherMsgRecipientNames.Contains(recipients.RecipientName))
                                {
                                    VelbeTix.CyteRix.cyteRix().toTeacherMsgRecipientNames = VelbeTix.CyteRix.cyteRix().toTeacherMsgRecipientNames + ";" + recipients.RecipientName;

                                }
                            }
                        }
                    }
                    else
                    {
                        // With an empty list, the recipient is added without a duplicate check,
                        // since there is nothing to compare.
                        VelbeTix.CyteRix.cyteRix().MsgsRecTeacherList.Add(recipients);
                        if (VelbeTix.CyteRix.cyteRix().toTeacherMsgRecipientNames == "" || VelbeTix.CyteRix.cyteRix().toTeacherMsgRecipientNames == null)
                        {
                            VelbeTix.CyteRix.cyteRix().toTeacherMsgRecipientNames = recipients.RecipientName;
                        }
                        else
                        {
                            if (!VelbeTix.CyteRix.cyteRix().toTeacherMsgRecipientNames.Contains(recipients.RecipientName))
                            {
                                VelbeTix.CyteRix.cyteRix().toTeacherMsgRecipientNames = VelbeTix.CyteRix.cyteRix().toTeacherMsgRecipientNames + ";" + recipients.RecipientName;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }

            /// <summary>
            /// Removes the teacher-list entry with this RecipientID, whatever its type. Single
            /// needs exactly one such entry; two with the same ID throw, and the catch logs it. The
            /// name string is not changed here; only removeAllRecipients clears it.
            /// </summary>
            private void removeTeacherRecipientObject(MessageRecipientsList recipients)
            {
                try
                {
                    if (VelbeTix.CyteRix.cyteRix().MsgsRecTeacherList.Exists(s => s.RecipientID == recipients.RecipientID))
                    {
                        VelbeTix.CyteRix.cyteRix().MsgsRecTeacherList.Remove(VelbeTix.CyteRix.cyteRix().MsgsRecTeacherList.Single(s => s.RecipientID == recipients.RecipientID));
                    }
                }
                catch (Exception ex)
                {
                    reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }

            /// <summary>
            /// Admin counterpart of addTeacherRecipientObject. It works on MsgsRecAdminList and
            /// toAdminMsgRecipientNames, skips a recipient whose ID and type are already in a
            /// non-empty list, and appends names the same way.
            /// </summary>
            private void addAdminRecipientObject(MessageRecipientsList recipients)
            {
                try
                {
                    if (VelbeTix.CyteRix.cyteRix().MsgsRecAdminList.Count > 0)
                    {
                        if (!VelbeTix.CyteRix.cyteRix().MsgsRecAdminList.Exists(s => s.RecipientID == recipients.RecipientID && s.RecipientTypeID == recipients.RecipientTypeID))
                        {
                            VelbeTix.CyteRix.cyteRix().MsgsRecAdminList.Add(recipients);
                            if (VelbeTix.CyteRix.cyteRix().toAdminMsgRecipientNames == "" || VelbeTix.CyteRix.cyteRix().toAdminMsgRecipientNames == null)
                            {
                                VelbeTix.CyteRix.cyteRix().toAdminMsgRecipientNames = recipients.RecipientName;
                            }
                            else
                            {
                                if (!VelbeTix.CyteRix.cyteRix().toAdminMsgRecipientNames.Contains(recipients.RecipientName))
                                {
                                    VelbeTix.CyteRix.cyteRix().toAdminMsgRecipientNames = VelbeTix.CyteRix.cyteRix().toAdminMsgRecipientNames + ";" + recipients.RecipientName;
                                }
                            }
                        }
                    }
                    else
                    {
                        VelbeTix.CyteRix.cyteRix().MsgsRecAdminList.Add(recipients);
                        if (VelbeTix.CyteRix.cyteRix().toAdminMsgRecipientNames == "" || VelbeTix.CyteRix.cyteRix().toAdminMsgRecipientNames == null)
                        {
                            VelbeTix.CyteRix.cyteRix().toAdminMsgRecipientNames = recipients.RecipientName;
                        }
                        else
                        {
                            if (!VelbeTix.CyteRix.cyteRix().toAdminMsgRecipientNames.Contains(recipients.RecipientName))
                            {
                                VelbeTix.CyteRix.cyteRix().toAdminMsgRecipientNames = VelbeTix.CyteRix.cyteRix().toAdminMsgRecipientNames + ";" + recipients.RecipientName;

                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }

            /// <summary>
            /// Admin counterpart of removeTeacherRecipientObject; it also matches by RecipientID
            /// only and leaves the name string alone.
            /// </summary>
            private void removeAdminRecipientObject(MessageRecipientsList recipients)
            {
                try
                {
                    if (VelbeTix.CyteRix.cyteRix().MsgsRecAdminList.Exists(s => s.RecipientID == recipients.RecipientID))
                    {
                        VelbeTix.CyteRix.cyteRix().MsgsRecAdminList.Remove(VelbeTix.CyteRix.cyteRix().MsgsRecAdminList.Single(s => s.RecipientID == recipients.RecipientID));
                    }
                }
                catch (Exception ex)
                {
                    reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }

        }

        /// <summary>
        /// Check-box listener for one email-recipient row. It adds an EmailRecipientsInfo to, or
        /// removes one from, one of six shared lists chosen by audience (teacher or admin) and send
        /// type (TO, CC or BCC). On an add it appends the address to the matching
        /// semicolon-separated address string. After every change it checks again whether all rows
        /// are selected.
        /// </summary>
        public class CheckedChangeListener : Java.Lang.Object, CompoundButton.IOnCheckedChangeListener, IJavaObject, IDisposable, IJavaPeerable
        {
            Activity activity;
            int _position;
            String _tagnew;
            List<EmailAddressList> _tempEmails;
            public CheckedChangeListener(Activity activity, int Position, String _tag, List<EmailAddressList> tempEmail)
            {
                this.activity = activity;
                _position = Position;
                _tagnew = _tag;
                _tempEmails = tempEmail;
            }
            /// <summary>
            /// Checking Select All first empties the list for the current audience and send type
            /// and then adds every row, so the list ends with one entry per recipient. Unchecking
            /// it sets isResetAll and removes them all. Other rows are added or removed one at a
            /// time.
            /// </summary>
            public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
            {
                try
                {
                    if (_position == 0)
                    {
                        if (_tempEmails[0].Name == "Select All")
                        {
                            if (isChecked)
                            {
                                reusables.isSelectAll = true;
                                if (reusables.isRecipientsTeacher)
                                {
                                    if (reusables.isSentTypeTO)
                                    {
                                        // The list is cleared before addAllRecipients because the
                                        // email add methods do not check for duplicates. Without
                                        // the clear, pressing Select All a second time would list
                                        // every recipient twice.
                                        if (VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListTO.Count != 0)
                                        {
                                            VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListTO.Clear();
                                        }
                                    }
                                    else if (reusables.isSentTypeCC)
                                    {
                                        if (VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListCC.Count != 0)
                                        {
                                            VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListCC.Clear();
                                        }
                                    }
                                    else if (reusables.isSentTypeBCC)
                                    {
                                        if (VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListBCC.Count != 0)
                                        {
                                            VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListBCC.Clear();
                                        }
                                    }
                                }
                                else
                                {
                                    if (reusables.isSentTypeTO)
                                    {
                                        if (VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListTO.Count != 0)
                                        {
                                            VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListTO.Clear();
                                        }
                                    }
                                    else if (reusables.isSentTypeCC)
                                    {
                                        if (VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListCC.Count != 0)
                                        {
                                            VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListCC.Clear();
                                        }
                                    }
                                    else if (reusables.isSentTypeBCC)
                                    {
                                        if (VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListBCC.Count != 0)
                                        {
                                            VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListBCC.Clear();
                                        }
                                    }
                                }
                                addAllRecipients();
                            }
                            else
                            {
                                // Setting isResetAll lets the row's click handler redraw the list
                                // so every box shows unchecked.
                                reusables.isResetAll = true;
                                reusables.isSelectAll = false;
                                removeAllRecipients();
                            }
                        }
                        else
                        {
                            // Position 0 without the Select All name is a normal recipient; both
                            // inner branches clear isResetAll and then add or remove the same way.
                            EmailRecipientsInfo recipients = createRecipientsObj(_position);
                            if (reusables.isSelectAll)
                            {
                                reusables.isResetAll = false;
                                if (isChecked)
                                {
                                    if (reusables.isRecipientsTeacher)
                                    {
                                        addTeacherRecipientObject(recipients);
                                    }
                                    else
                                    {
                                        addAdminRecipientObject(recipients);
                                    }
                                }
                                else
                                {
                                    if (reusables.isRecipientsTeacher)
                                    {
                                        removeTeacherRecipientObject(recipients);
                                    }
                                    else
                                    {
                                        removeAdminRecipientObject(recipients);
                                    }
                                }
                            }
                            else
                            {
                                reusables.isResetAll = false;
                                if (isChecked)
                                {
                                    if (reusables.isRecipientsTeacher)
                                    {
                                        addTeacherRecipientObject(recipients);
                                    }
                                    else
                                    {
                                        addAdminRecipientObject(recipients);
                                    }
                                }
                                else
                                {
                                    if (reusables.isRecipientsTeacher)
                                    {
                                        removeTeacherRecipientObject(recipients);
                                    }
                                    else
                                    {
                                        removeAdminRecipientObject(recipients);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Any other row clears isResetAll and adds or removes just this recipient.
                        reusables.isResetAll = false;
                        EmailRecipientsInfo recipients = createRecipientsObj(_position);
                        if (isChecked)
                        {
                            if (reusables.isRecipientsTeacher)
                            {
                                addTeacherRecipientObject(recipients);
                            }
                            else
                            {
                                addAdminRecipientObject(recipients);
                            }
                        }
                        else
                        {
                            if (reusables.isRecipientsTeacher)
                            {
                                removeTeacherRecipientObject(recipients);
                            }
                            else
                            {
                                removeAdminRecipientObject(recipients);
                            }
                        }
                    }

                    // Sets isSelectAll when any of the six lists holds one entry per row except
                    // the Select All row. These checks only ever set the flag; the Select All
                    // uncheck above clears it, and GetView recomputes it for the current send
                    // type. Example: 3 names plus Select All, with 3 entries in the CC admin list,
                    // sets it.
                    if (VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListTO.Count == _tempEmails.Count - 1 && _tempEmails.Count != 1)
                    {
                        reusables.isSelectAll = true;
                    }

                    if (VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListCC.Count == _tempEmails.Count - 1 && _tempEmails.Count != 1)
                    {
                        reusables.isSelectAll = true;
                    }

                    if (VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListBCC.Count == _tempEmails.Count - 1 && _tempEmails.Count != 1)
                    {
                        reusables.isSelectAll = true;
                    }

                    if (VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListTO.Count == _tempEmails.Count - 1 && _tempEmails.Count != 1)
                    {
                        reusables.isSelectAll = true;
                    }

                    if (VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListCC.Count == _tempEmails.Count - 1 && _tempEmails.Count != 1)
                    {
                        reusables.isSelectAll = true;
                    }

                    if (VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListBCC.Count == _tempEmails.Count - 1 && _tempEmails.Count != 1)
                    {
                        reusables.isSelectAll = true;
                    }
                }
                catch (Exception ex)
                {
                    reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }

            }
            /// <summary>
            /// Builds the recipient from the row: EmailID 0, the row's recipient ID, type and
            /// address, and a send type of "TO", "CC" or "BCC" taken from the reusables flags,
            /// checked in that order. With no flag set the send type is empty, and the add and
            /// remove methods then treat it as BCC because that is their final else.
            /// </summary>
            private EmailRecipientsInfo createRecipientsObj(int index)
            {
                EmailRecipientsInfo _recipientsList = new EmailRecipientsInfo();
                try
                {
                    _recipientsList.EmailID = 0;
                    _recipientsList.EmailIDSpecified = true;
                    _recipientsList.RecipientID = _tempEmails[index].RecipientId;
                    _recipientsList.RecipientIDSpecified = true;
                    _recipientsList.RecipientTypeID = _tempEmails[index].RecipientTypeId;
                    _recipientsList.RecipientTypeIDSpecified = true;
                    _recipientsList.RecipientEmailAddress = _tempEmails[index].EmailAddress;
                    string _sentType = "";
                    if (reusables.isSentTypeTO)
                    {
                        _sentType = "TO";
                    }
                    else if (reusables.isSentTypeCC)
                    {
                        _sentType = "CC";
                    }
                    else if (reusables.isSentTypeBCC)
                    {
                        _sentType = "BCC";
                    }
                    _recipientsList.RecipientSentType = _sentType;
                }
                catch (Exception ex)
                {
                    reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }

                return _recipientsList;
            }
            /// <summary>
            /// Adds every row after the Select All row. Every teacher recipient is added; an admin
            /// recipient is added only when its row has an address.
            /// </summary>
            private void addAllRecipients()
            {
                try
                {
                    for (int i = 1; i < _tempEmails.Count; i++)
                    {
                        EmailRecipientsInfo recipients = createRecipientsObj(i);
                        if (reusables.isRecipientsTeacher)
                        {
                            addTeacherRecipientObject(recipients);
                        }
                        else
                        {
                            if (_tempEmails[i].EmailAddress != null)
                            {
                                addAdminRecipientObject(recipients);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }
            /// <summary>
            /// Empties the address string for the current send type, then removes each row's
            /// recipient from the list for that type by RecipientID.
            /// </summary>
            private void removeAllRecipients()
            {
                try
                {
                    if (reusables.isSentTypeTO)
                    {
                        VelbeTix.CyteRix.cyteRix().toEmailAddresses = "";
                    }
                    else if (reusables.isSentTypeCC)
                    {
                        VelbeTix.CyteRix.cyteRix().ccEmailAddresses = "";
                    }
                    else if (reusables.isSentTypeBCC)
                    {
                        VelbeTix.CyteRix.cyteRix().bccEmailAddresses = "";
                    }

                    for (int i = 1; i < _tempEmails.Count; i++)
                    {
                        EmailRecipientsInfo recipients = createRecipientsObj(i);
                        if (reusables.isRecipientsTeacher)
                        {
                            removeTeacherRecipientObject(recipients);
                        }
                        else
                        {
                            removeAdminRecipientObject(recipients);
                        }
                    }
                }
                catch (Exception ex)
                {
                    reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }
            /// <summary>
            /// Appends to the teacher list for the recipient's send type without a duplicate check,
            /// then adds the address to the matching string. Example: toEmailAddresses "A" plus "B"
            /// becomes "A;B". Any send type other than "TO" or "CC" goes to BCC.
            /// </summary>
            public void addTeacherRecipientObject(EmailRecipientsInfo recipients)
            {
                try
                {
                    if (recipients.RecipientSentType == "TO")
                    {
                        VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListTO.Add(recipients);
                        if (VelbeTix.CyteRix.cyteRix().toEmailAddresses == "" || VelbeTix.CyteRix.cyteRix().toEmailAddresses == null)
                        {
                            VelbeTix.CyteRix.cyteRix().toEmailAddresses = recipients.RecipientEmailAddress;
                        }
                        else
                        {
                            VelbeTix.CyteRix.cyteRix().toEmailAddresses = VelbeTix.CyteRix.cyteRix().toEmailAddresses + ";" + recipients.RecipientEmailAddress;

                        }
                    }
                    else if (recipients.RecipientSentType == "CC")
                    {
                        VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListCC.Add(recipients);
                        if (VelbeTix.CyteRix.cyteRix().ccEmailAddresses == "" || VelbeTix.CyteRix.cyteRix().ccEmailAddresses == null)
                        {
                            VelbeTix.CyteRix.cyteRix().ccEmailAddresses = recipients.RecipientEmailAddress;
                        }
                        else
                        {
                            VelbeTix.CyteRix.cyteRix().ccEmailAddresses = VelbeTix.CyteRix.cyteRix().ccEmailAddresses + ";" + recipients.RecipientEmailAddress;
                        }
                    }
                    else
                    {
                        VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListBCC.Add(recipients);
                        if (VelbeTix.CyteRix.cyteRix().bccEmailAddresses == "" || VelbeTix.CyteRix.cyteRix().bccEmailAddresses == null)
                        {
                            VelbeTix.CyteRix.cyteRix().bccEmailAddresses = recipients.RecipientEmailAddress;
                        }
                        else
                        {
                            VelbeTix.CyteRix.cyteRix().bccEmailAddresses = VelbeTix.CyteRix.cyteRix().bccEmailAddresses + ";" + recipients.RecipientEmailAddress;
                        }
                    }
                }
                catch (Exception ex)
                {
                    reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }

            /// <summary>
            /// Removes by RecipientID from the list for the recipient's send type. Single needs one
            /// match, and more are logged as an error. The address strings are not updated; only
            /// removeAllRecipients empties them.
            /// </summary>
            private void removeTeacherRecipientObject(EmailRecipientsInfo recipients)
            {
                try
                {
                    if (recipients.RecipientSentType == "TO")
                    {
                        if (VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListTO.Exists(s => s.RecipientID == recipients.RecipientID))
                        {
                            VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListTO.Remove(VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListTO.Single(s => s.RecipientID == recipients.RecipientID));
                        }
                    }
                    else if (recipients.RecipientSentType == "CC")
                    {
                        if (VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListCC.Exists(s => s.RecipientID == recipients.RecipientID))
                        {
                            VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListCC.Remove(VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListCC.Single(s => s.RecipientID == recipients.RecipientID));
                        }
                    }
                    else
                    {
                        if (VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListBCC.Exists(s => s.RecipientID == recipients.RecipientID))
                        {
                            VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListBCC.Remove(VelbeTix.CyteRix.cyteRix().EmailRecipientsTeacherListBCC.Single(s => s.RecipientID == recipients.RecipientID));
                        }
                    }
                }
                catch (Exception ex)
                {
                    reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }

            /// <summary>
            /// Admin counterpart of addTeacherRecipientObject. It writes to the admin lists but
            /// shares the toEmailAddresses, ccEmailAddresses and bccEmailAddresses strings with the
            /// teacher lists.
            /// </summary>
            private void addAdminRecipientObject(EmailRecipientsInfo recipients)
            {
                try
                {
                    if (recipients.RecipientSentType == "TO")
                    {
                        VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListTO.Add(recipients);
                        if (VelbeTix.CyteRix.cyteRix().toEmailAddresses == "" || VelbeTix.CyteRix.cyteRix().toEmailAddresses == null)
                        {
                            VelbeTix.CyteRix.cyteRix().toEmailAddresses = recipients.RecipientEmailAddress;
                        }
                        else
                        {
                            VelbeTix.CyteRix.cyteRix().toEmailAddresses = VelbeTix.CyteRix.cyteRix().toEmailAddresses + ";" + recipients.RecipientEmailAddress;

                        }
                    }
                    else if (recipients.RecipientSentType == "CC")
                    {
                        VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListCC.Add(recipients);
                        if (VelbeTix.CyteRix.cyteRix().ccEmailAddresses == "" || VelbeTix.CyteRix.cyteRix().ccEmailAddresses == null)
                        {
                            VelbeTix.CyteRix.cyteRix().ccEmailAddresses = recipients.RecipientEmailAddress;
                        }
                        else
                        {
                            VelbeTix.CyteRix.cyteRix().ccEmailAddresses = VelbeTix.CyteRix.cyteRix().ccEmailAddresses + ";" + recipients.RecipientEmailAddress;
                        }
                    }
                    else
                    {
                        VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListBCC.Add(recipients);
                        if (VelbeTix.CyteRix.cyteRix().bccEmailAddresses == "" || VelbeTix.CyteRix.cyteRix().bccEmailAddresses == null)
                        {
                            VelbeTix.CyteRix.cyteRix().bccEmailAddresses = recipients.RecipientEmailAddress;
                        }
                        else
                        {
                            VelbeTix.CyteRix.cyteRix().bccEmailAddresses = VelbeTix.CyteRix.cyteRix().bccEmailAddresses + ";" + recipients.RecipientEmailAddress;
                        }
                    }
                }
                catch (Exception ex)
                {
                    reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }

            /// <summary>
            /// Admin counterpart of removeTeacherRecipientObject, with the same Single rule: more
            /// than one entry with the ID throws and is logged.
            /// </summary>
            private void removeAdminRecipientObject(EmailRecipientsInfo recipients)
            {
                try
                {
                    if (recipients.RecipientSentType == "TO")
                    {
                        if (VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListTO.Exists(s => s.RecipientID == recipients.RecipientID))
                        {
                            VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListTO.Remove(VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListTO.Single(s => s.RecipientID == recipients.RecipientID));
                        }
                    }
                    else if (recipients.RecipientSentType == "CC")
                    {
                        if (VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListCC.Exists(s => s.RecipientID == recipients.RecipientID))
                        {
                            VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListCC.Remove(VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListCC.Single(s => s.RecipientID == recipients.RecipientID));
                        }
                    }
                    else
                    {
                        if (VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListBCC.Exists(s => s.RecipientID == recipients.RecipientID))
                        {
                            VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListBCC.Remove(VelbeTix.CyteRix.cyteRix().EmailRecipientsAdminListBCC.Single(s => s.RecipientID == recipients.RecipientID));
                        }
                    }
                }
                catch (Exception ex)
                {
                    reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }
        }
    }
}
