/*
 * Handles the class screen's menu, drawer and student-switching clicks. Methods marked Export are
 * exposed to Java under the given names so view click handlers can reach them, and most either
 * hand off to helper methods along with nav_drawer or call reusables.navigate. To switch students,
 * updateStudent rebuilds the student gallery from the shared image cache, shows the entry at
 * reusables.lastSeenStu as the current student and then requests restriction permissions. Gallery
 * cards made by insertPhotoForClass clear the cached per-student data and call updateStudent again
 * when tapped. Actions that need the network check Common.isReachable first; when offline they
 * hide the progress bar and show an alert instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.Graphics;
using System.Net.Http;
using Android.Graphics.Drawables;
using VelbeTix;
using Android.Support.V4.Widget;
using Java.Interop;
using Android.Provider;
using Java.Net;
using Android.Graphics.Drawables.Shapes;
using ParentPlus_Android;
namespace ParentPlus_Android
{
    public partial class ClassActivity : Activities.CommonActivity, iCyteRixervice, Android.Support.Design.Widget.NavigationView.IOnNavigationItemSelectedListener
    {
        /// <summary>
        /// Stops the stuImage click handler from being attached more than once. Without it, each
        /// call to updateStudent would add another delegate with +=, and one tap would run the
        /// handler several times.
        /// </summary>
        private bool stuImageClickAdded;
        [Java.Interop.Export("OpenEmailMessage")]
        public void OpenEmailMessage(View v)
        {
            // Scrolls scView to x 5, y 1000 before the email and message view is opened.
            scView.ScrollTo(5, 1000);
            OpenEmailAndMessage(nav_drawer);
        }
        [Java.Interop.Export("openCalendar")]
        public void openCalendar(View v)
        {
            openCalendarMethod(v, nav_drawer);
        }
        [Java.Interop.Export("OpenDetail")]
        public void OpenDetail(View v)
        {
            try
            {
                progressBar.Visibility = ViewStates.Visible;
                // The view's Tag string picks the destination. "0", "1" and "2" open
                // SchoolAnnouncements with the value 0, 1 or 2, and "Newsfeed" passes 4. A tag
                // that matches nothing navigates nowhere but still resets the flag and closes the
                // drawer. A view with no Tag throws here, and the catch logs it.
                var str = v.Tag.ToString();
                if (str.Equals("Newsfeed"))
                {
                    reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 4);
                }
                else if (str.Equals("0"))
                {
                    reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 0);
                }
                else if (str.Equals("1"))
                {
                    reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 1);
                }
                else if (str.Equals("2"))
                {
                    reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 2);
                }
                else if (str.Equals("directory"))
                {
                    reusables.navigate(this, "Directory", null, 0);
                }
                else if (str.Equals("LinksAndFiles"))
                {
                    reusables.navigate(this, "LinksAndFiles", null, 0);
                }
                else if (str.Equals("Homework"))
                {
                    reusables.navigate(this, "Homework", null, 0);
                }
                // Cleared whichever branch ran, including when no tag matched.
                reusables.isFromGroupCalendar = false;

                // The drawer is tested on the Start|Left edge, and every open drawer is closed.
                if (nav_drawer.IsDrawerOpen((int)GravityFlags.Start | (int)GravityFlags.Left))
                    nav_drawer.CloseDrawers();
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Rebuilds the student switcher and makes the student at reusables.lastSeenStu current. It
        /// reuses cached photos, downloads any that are missing, then starts the
        /// restriction-permission download for that student.
        /// </summary>
        private void updateStudent()
        {
            try
            {
                StudentInfo[] students = CyteRix.cyteRix().getStudents();
                // A null student list is treated as empty, so the loop does nothing and the count
                // check below hides the switcher row.
                if (students == null)
                    students = new StudentInfo[] { };
                int loopcount2 = 0;
                progressBar.Visibility = ViewStates.Visible;
                // With zero or one student, tableRowHSV is made Invisible rather than Gone, so its
                // space stays in the layout.
                if (students.Count() < 2)
                {
                    FindViewById<RelativeLayout>(Resource.Id.tableRowHSV).Visibility = ViewStates.Invisible;
                }
                myGallery.RemoveAllViews();
                if (reusables.DirStudentImgs == null)
                    reusables.DirStudentImgs = new List<reusables.GUID_IMG>();
                foreach (StudentInfo student in students)
                {
                    Bitmap bm = null;

                    // A cache hit needs both Guid and StudentID to match, and the first match is
                    // used. On a miss the photo is fetched with getImageStudentId and added to the
                    // cache, so later rebuilds reuse it.
                    var res = reusables.DirStudentImgs.Where(r => r.GUID == student.Guid && r.ID == student.StudentID).ToArray();
                    if (res.Length > 0)
                        bm = res[0].IMG;
                    else
                    {
                        bm = getImageStudentId(student.StudentID, student.Guid);
                        reusables.GUID_IMG gg = new reusables.GUID_IMG();
                        gg.IMG = bm;
                        gg.ID = student.StudentID;
                        gg.GUID = student.Guid;
                        reusables.DirStudentImgs.Add(gg);
                    }
                    // The student whose index equals lastSeenStu becomes current and every other
                    // student becomes a card. For example, with three students and lastSeenStu 1,
                    // index 1 fills stuImage and stuname, and indices 0 and 2 are added to
                    // myGallery.
                    if (reusables.lastSeenStu == loopcount2)
                    {
                        // loopcount2 equals lastSeenStu here, so this is the same record as
                        // student.
                        CyteRix.cyteRix().student.studentInfo = students[reusables.lastSeenStu];
                        student_ID = CyteRix.cyteRix().student.studentInfo.StudentID;
                        var draw = new BitmapDrawable(this.Resources, bm);
                        stuImage.Background = draw;
                        stuImage.Clickable = true;
                        if (!stuImageClickAdded)
                        {
                            // When the tab is not "Progress", a tap on the photo first closes an
                            // open drawer and stops there. Otherwise it checks the first tab
                            // button and switches to it with tabchange.
                            stuImage.Click += delegate
                            {
                                if (tabName.Text != "Progress")
                                {
                                    if (nav_drawer.IsDrawerOpen((int)GravityFlags.Start | (int)GravityFlags.Left))
                                    {
                                        nav_drawer.CloseDrawers();
                                        return;
                                    }
                                    rb = FindViewById<RadioButton>(first_btn_ref);
                                    rb.Checked = true;
                                    tabchange(rb);
                                }
                            };
                            stuImageClickAdded = true;
                        }
                        stuname.Text = student.FirstName + " " + student.LastName;
                    }
                    else
                    {
                        // Each card is tagged with the student's index, and a tap on it turns that
                        // index into lastSeenStu.
                        myGallery.AddView(insertPhotoForClass(bm, (student.FirstName + " " + student.LastName), loopcount2));
                        // cardlayoutlast is given the same right-aligned, below-innerlayout rule
                        // on every non-current pass.
                        var param4 = (LinearLayout)FindViewById(Resource.Id.cardlayoutlast);
                        RelativeLayout.LayoutParams aa3 = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                        aa3.AddRule(LayoutRules.AlignParentRight);
                        aa3.AddRule(LayoutRules.Below, Resource.Id.innerlayout);
                        param4.LayoutParameters = aa3;

                    }
                    loopcount2++;
                }
                // The gallery is hidden once it has been filled.
                myGallery.Visibility = ViewStates.Gone;
                // Clears the GPA data and sets gradevalidated to "fail" for the newly current
                // student.
                CyteRix.cyteRix().student.studentGPAInfo = null;
                reusables.gradevalidated = "fail";
                if (Common.isReachable())
                {
                    // Passing this ties the response, tagged RestrictionPermission, back to this
                    // activity. The progress bar is left visible on this path.
                    var administrativeWebService = new AdministrativeWebService(ServiceTag.RestrictionPermission, this);
                    administrativeWebService.downloadRestrictionListPermissions(student_ID);
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this);
                }
            }
            catch (Exception ex)
            {
                // progressBar is checked for null because the exception may come from a point
                // where it was never set up.
                if (progressBar != null)
                    progressBar.Visibility = ViewStates.Gone;
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Inflates a student card. The student bitmap becomes the image's background, and the
        /// foreground icon depends on RegisteredSchool: "MIS" gets manmisicon and any other value
        /// gets manicon.
        /// </summary>
        public View insertPhotoForClass(Bitmap bm, string name, int tag)
        {
            var oView = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.StudentsMenuCardView, null);
            var draw = new BitmapDrawable(this.Resources, bm);
            ((ImageView)oView.FindViewById(Resource.Id.gallery_image)).Background = draw;
            if (reusables.RegisteredSchool == "MIS")
            {
                ((ImageView)oView.FindViewById(Resource.Id.gallery_image)).SetImageResource(Resource.Drawable.manmisicon);
            }
            else
            {
                ((ImageView)oView.FindViewById(Resource.Id.gallery_image)).SetImageResource(Resource.Drawable.manicon);
            }
            oView.Tag = tag;
            oView.Click += delegate
            {
                try
                {
                    // Resets the timer held by reusables on each card tap.
                    reusables.TimerReset(this);
                    if (nav_drawer.IsDrawerOpen((int)GravityFlags.Start | (int)GravityFlags.Left))
                        nav_drawer.CloseDrawers();

                    // The tapped card's index becomes the selected student before the rebuild, so
                    // updateStudent makes that student current.
                    reusables.lastSeenStu = tag;
                    tabName.Text = "Progress";
                    // Clears the previous student's sections, withdrawn courses, grades and
                    // attendance so the next screens don't reuse them for the new student.
                    CyteRix.cyteRix().student.sections = null;
                    CyteRix.cyteRix().student.withdrawnCourses = null;
                    CyteRix.cyteRix().student.studentGrades = null;
                    CyteRix.cyteRix().student.periodAttendance = null;
                    CyteRix.cyteRix().student.attendance = null;
                    GPA.Visibility = ViewStates.Gone;
                    scoresSpinner.Visibility = ViewStates.Gone;
                    myGallery.RemoveAllViews();
                    updateStudent();
                }
                catch (Exception ex)
                {
                    reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
                }
            };

            return oView;
        }
        /// <summary>
        /// Returns false only when some entry for the module has Permission "N". A module with no
        /// entries counts as allowed.
        /// </summary>
        public bool checkPermissions(string modulename)
        {
            if (reusables.permissions.Where(item => item.ModuleName == modulename && item.Permission == "N").LongCount() > 0)
                return false;
            return true;
        }
        /// <summary>
        /// Looks up portal specifications by description and subgroup. The two grade-level specs
        /// are checked against the student's grade level, and any other spec needs a matching row
        /// whose value is "Y". No matching rows gives false.
        /// </summary>
        public bool checkInnerPermissions(string modulename, string sub_grp)
        {
            var data = CyteRix.cyteRix().portalSpecInfo.Where(r => r.SpecificationDescription == modulename && r.SpecificationSubGroup == sub_grp).ToArray();
            if (modulename == "SHOW_AVERAGE_COLUMN_FOR_GRADELEVEL" || modulename == "SHOW_GRADE_COLUMN_FOR_GRADELEVEL")
            {
                bool ret_val = false;
                if (data.Count() > 0)
                {
                    // Only the first matching row is used. Its value is read as a comma list, and
                    // both sides are wrapped in commas so that only a whole ID matches. For
                    // example, ",9,10,11," contains ",10," but not ",1,", so grade level 1 is not
                    // matched by 10 or 11.
                    string tmp1 = "," + data[0].SpecificationValue + ",";
                    string tmp2 = "," + CyteRix.cyteRix().student.studentGrdLvlID.ToString() + ",";
                    if (tmp1.Contains(tmp2))
                        ret_val = true;
                }
                return ret_val;
            }
            else if (CyteRix.cyteRix().portalSpecInfo.Where(r => r.SpecificationDescription == modulename && r.SpecificationSubGroup == sub_grp && r.SpecificationValue == "Y").Count() > 0)
            {
                return true;

            }
            return false;
        }


        /// <summary>
        /// Fills the drawer's student menu with one card per student, showing the first name and
        /// tagged with the index and "Menu". Photos come from the shared cache or are downloaded.
        /// </summary>
        public void studentMenu()
        {
            try
            {
                // Sets the students array to empty when it is null, before getStudents is called.
                if (CyteRix.cyteRix().students == null)
                    CyteRix.cyteRix().students = new StudentInfo[] { };
                StudentInfo[] students = CyteRix.cyteRix().getStudents();
                if (students == null)
                    students = new StudentInfo[] { };

                int loopcount3 = 0;
                myGallerymenu.RemoveAllViews();
                foreach (StudentInfo student in students)
                {
                    Bitmap bm = null;
                    if (reusables.DirStudentImgs == null)
                        reusables.DirStudentImgs = new List<reusables.GUID_IMG>();

                    var res = reusables.DirStudentImgs.Where(r => r.GUID == student.Guid && r.ID == student.StudentID).ToArray();
                    if (res.Length > 0)
                        bm = res[0].IMG;
                    else if (Common.isReachable())
                    {
                        var studService = new StudentsService(ServiceTag.StudentImage, this);
                        bm = getImageStudentId(student.StudentID, student.Guid);
                        reusables.GUID_IMG gg = new reusables.GUID_IMG();
                        gg.IMG = bm;
                        gg.ID = student.StudentID;
                        gg.GUID = student.Guid;
                        reusables.DirStudentImgs.Add(gg);
                    }
                    else
                    {
                        // When offline, a student with no cached photo still gets a card with a
                        // null bitmap, and the alert is shown once for each such student.
                        progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowNetworkAlertMessage(this);
                    }
                    myGallerymenu.AddView(insertPhoto(bm, student.FirstName, loopcount3, "Menu", nav_drawer));
                    loopcount3++;
                }

            }
            catch (Exception ex)
            {
                if (progressBar != null)
                    progressBar.Visibility = ViewStates.Gone;
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        [Java.Interop.Export("openDashboard")]
        public void openDashboard(View v)
        {
            openDashboardMethod(v, nav_drawer);
        }
        [Java.Interop.Export("openSettings")]
        public void OpenSettings(View v)
        {
            openSettings(v, nav_drawer);
        }
        [Java.Interop.Export("openLogout")]
        public void OpenLogout(View v)
        {
            openLogout(v, nav_drawer);
        }
        [Java.Interop.Export("gotoHome")]
        public void gotoHome(View v)
        {
            reusables.navigate(this, "HomeActivity", null, 0);
        }
        [Java.Interop.Export("openMoremenu")]
        public void openMoremenu(View v)
        {
            // Sets the tab label to "More" on every tap, then flips mMenu between Visible and
            // Invisible.
            tabName.Text = "More";
            if (mMenu.Visibility == ViewStates.Visible)
            {
                mMenu.Visibility = ViewStates.Invisible;
            }
            else
            {
                mMenu.Visibility = ViewStates.Visible;
            }
        }
        [Java.Interop.Export("openDemo")]
        public void openDemo(View v)
        {
            try
            {
                if (Common.isReachable())
                {
                    progressBar.Visibility = ViewStates.Visible;
                    GPA.Visibility = ViewStates.Gone;
                    scoresSpinner.Visibility = ViewStates.Gone;
                    var mReplacements1 = CyteRix.cyteRix().getStudents();
                    FindViewById(Resource.Id.rightscroll).Visibility = ViewStates.Gone;
                    mMenu.Visibility = ViewStates.Invisible;
                    // The selected student is made current before the download because
                    // downloadStudentDemoGraphics takes no student argument.
                    CyteRix.cyteRix().student.studentInfo = mReplacements1[reusables.lastSeenStu];

                    StudentsService studentService = new StudentsService(ServiceTag.Demogrphics, this);
                    // Checks the demographics tab button so the tab strip matches the content
                    // being loaded.
                    rb = FindViewById<RadioButton>(demobtn_ref);
                    rb.Checked = true;
                    studentService.downloadStudentDemoGraphics();
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        public override void OnBackPressed()
        {
            // Back handling is handed off together with the drawer.
            OnBackPressedMethod(nav_drawer);
        }
		[Java.Interop.Export("openGroups")]
		public void openGroups(View v)
		{
            openGroupsMethod(v, nav_drawer);
		}
        [Java.Interop.Export("OpenShortCut")]
        public void OpenShortCut(View v)
        {
            OpenShortCutmethod(v,nav_drawer);
        }
        
		[Java.Interop.Export("DispDetail")]
		public void DispDetail(View v)
		{
			try
			{
				progressBar.Visibility = ViewStates.Visible;
				// The tag must be a boxed int, or this cast throws into the catch. The index is
				// stored in disp_detail_index and also picks the incident; for example, tag 2
				// requests the IncidentId of the third entry in disciplineInfo.
				var tag = (int)v.Tag;
				disp_detail_index = tag;
				if (Common.isReachable())
				{
					var disciplineService = new DisciplineService(ServiceTag.DisciplineDetail, this);
					disciplineService.downloadDisciplineDetail(CyteRix.cyteRix().student.disciplineInfo[tag].IncidentId);
				}
				else
				{
					// When offline, no detail request is made, and the progress bar shown above is
					// hidden again before the alert.
					progressBar.Visibility = ViewStates.Gone;
					reusables.ShowNetworkAlertMessage(this);
				}
			}
			catch (Exception ex)
			{
				if (progressBar != null)
					progressBar.Visibility = ViewStates.Gone;
				reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
			}
		}
    }
}
