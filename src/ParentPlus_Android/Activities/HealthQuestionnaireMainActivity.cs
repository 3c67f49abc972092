/*
 * Guides a parent through the health questionnaire for each student, one student at a time, and
 * submits every answer in one request. ConvertingDataModel copies the cached health result into
 * editable StudentQuestions objects and binds the first student to the adapter. GetStudentDetails
 * then shows whichever student selectedStudentIndex points at. Next advances only after
 * NextButtonValidation finds no unanswered question, and Done validates the last student, warns
 * when any answer is positive, and flattens all answers for HealthQuestionnaireService. The
 * outcome arrives through the iCyteRixervice callback downloadComplete. Every handler reads the
 * same questionnaireInfo list, selectedStudentIndex and isAllAnswered fields.
 */
using System;
using System.Collections.Generic;
using VelbeTix.ServiceLayer;
using VelbeTix;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V4.View;
using ActionBar = Android.Support.V7.App.ActionBar;
using ParentPlus_Android.Model;
using ParentPlus_Android.Adapter;
using System.Linq;
using Android.Gms.Common.Apis;

namespace ParentPlus_Android.Activities
{
    [Activity(Theme = "@style/MyTheme.NoActionBar", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class HealthQuestionnaireMainActivity : AppCompatActivity, iCyteRixervice
    {
        #region DataMembers
        LinearLayout ll_Previous, ll_Next, progressBar;
        TextView tv_name;
        ImageView img_pic, img_done;
        /// <summary>
        /// Index into questionnaireInfo of the student on screen; GetStudentDetails keeps it within
        /// range by hiding Previous at 0 and Next at the last index.
        /// </summary>
        int selectedStudentIndex = 0;
        /// <summary>
        /// Holds the bytes of the most recent student image download, reset to null before each
        /// attempt.
        /// </summary>
        byte[] bytes = null;
        List<StudentQuestions> questionnaireInfo;
        StudentInfo[] students;
        /// <summary>
        /// isAllAnswered is written by NextButtonValidation and read straight after it by Next and
        /// Done; isYes records whether any student has a positive answer.
        /// </summary>
        bool isYes = false, isAllAnswered;
        HealthQuestionnaireAdapter listAdapter;
        ExpandableListView expListView;
        #endregion
        #region events
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.Activity_healthQuestionnaireMain);
                this.ll_Previous = FindViewById<LinearLayout>(Resource.Id.ll_previous);
                this.ll_Next = FindViewById<LinearLayout>(Resource.Id.ll_next);
                this.tv_name = FindViewById<TextView>(Resource.Id.tv_name);
                this.img_pic = FindViewById<ImageView>(Resource.Id.img_ProfilePic);
                this.img_done = FindViewById<ImageView>(Resource.Id.img_done);
                this.expListView = FindViewById<ExpandableListView>(Resource.Id.lv_questionairres);
                this.progressBar = FindViewById<LinearLayout>(Resource.Id.ll_progressbar);
                ll_Previous.Visibility = ViewStates.Gone;
                ll_Previous.Click += Ll_Previous_Click;
                ll_Next.Click += Ll_Next_Click;
                img_done.Click += Img_done_Click;
                // Order matters: ConvertingDataModel creates questionnaireInfo and listAdapter,
                // and GetStudentDetails dereferences both. Reversed, the first call would throw
                // and only be logged.
                ConvertingDataModel();
                GetStudentDetails();
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        // Converting DataModel from response arrays of Healthreponses to class objects
        private void ConvertingDataModel()
        {
            try
            {
                // Each HqQuestionnaireInfo becomes one StudentQuestions, keeping the server's
                // order of students, sections and questions. That order is later the order of the
                // submitted responses.
                questionnaireInfo = new List<StudentQuestions>();
                foreach (HqQuestionnaireInfo d in VelbeTix.CyteRix.cyteRix().healthResult.Questionnaire)
                {
                    var student = new StudentQuestions
                    {
                        StudentName = d.FirstName + " " + d.LastName,
                        UserGuid = d.UserGuid,
                        IsValidated = false,
                    };
                    List<HQSection> hqSectionList = new List<HQSection>();
                    foreach (HqSectionInfo sectioninfo in d.Sections)
                    {
                        var hqsection = new HQSection
                        {
                            ID = sectioninfo.Id,
                            Title = sectioninfo.Title,
                            Description = sectioninfo.Description,
                        };
                        List<Questionnaire> QuestionsList = new List<Questionnaire>();
                        foreach (HqQuestionInfo questioninfo in sectioninfo.Questions)
                        {
                            var question = new Questionnaire
                            {
                                ID = questioninfo.Id,
                                Title = questioninfo.Title,
                                Answer = "",
                                IsPositive = false,
                            };
                            QuestionsList.Add(question);
                        }
                        hqsection.Questionnaires = QuestionsList;
                        hqSectionList.Add(hqsection);
                    }
                    student.HQSections = hqSectionList;
                    questionnaireInfo.Add(student);
                }
                // selectedStudentIndex is still 0 here, so the adapter starts on the first
                // student. An empty questionnaire makes this index throw, the exception is logged,
                // and listAdapter stays null.
                listAdapter = new HealthQuestionnaireAdapter(this, questionnaireInfo[selectedStudentIndex].HQSections, questionnaireInfo[selectedStudentIndex]);
                expListView.SetAdapter(listAdapter);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }


        }
        // Previous button Click event
        private void Ll_Previous_Click(object sender, EventArgs e)
        {
            // There is no lower-bound check here; the index cannot go below 0 only because
            // GetStudentDetails hides Previous on the first student. Going back needs no
            // validation.
            selectedStudentIndex--;
            GetStudentDetails();
        }

        private void Ll_Next_Click(object sender, EventArgs e)
        {
            try
            {

                // Moving forward is gated: the index changes only if every question of the current
                // student has an answer.
                NextButtonValidation();
                if (isAllAnswered)
                {
                    selectedStudentIndex++;
                    GetStudentDetails();
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        // validating current student Sections and Questionnaires before load next student
        private void NextButtonValidation()
        {
            try
            {
                // The current student is flagged as validated before the check, whatever its
                // outcome. The flag lives on the same object the adapter was given.
                questionnaireInfo[selectedStudentIndex].IsValidated = true;
                // Collects the questions of all sections visited so far, so an index into this
                // list counts questions across sections in display order.
                List<Questionnaire> questionList = new List<Questionnaire>();
                for (int i = 0; i < questionnaireInfo[selectedStudentIndex].HQSections.Count(); i++)
                {
                    foreach (Questionnaire item in questionnaireInfo[selectedStudentIndex].HQSections[i].Questionnaires)
                    {
                        questionList.Add(item);
                    }
                    // Sections are checked in order, and the loop stops at the first section with
                    // a gap, so isAllAnswered stays true only when every section was complete.
                    // Example: section A has 3 answered questions and section B has 2 with the
                    // second blank. After A the flag is true; in B questionList holds 5 items, the
                    // blank one is at index 4, the list scrolls to position 4 and the flag becomes
                    // false.
                    List<Questionnaire> unanswered = questionnaireInfo[selectedStudentIndex].HQSections[i].Questionnaires.Where(x => x.Answer == "").ToList();
                    if (unanswered.Count <= 0)
                    {
                        isAllAnswered = true;
                    }
                    else
                    {
                        foreach (Questionnaire item in unanswered)
                        {
                            // Refreshes the list so it redraws from the current answers and
                            // validated flag; one refresh per unanswered question.
                            listAdapter.NotifyDataSetChanged();
                        }
                        // Takes the first blank question in this section as the scroll target,
                        // looked up by ID in the flattened list.
                        int selectedID = questionnaireInfo[selectedStudentIndex].HQSections[i].Questionnaires.Where(x => x.Answer == "").FirstOrDefault().ID;
                        isAllAnswered = false;
                        int itemIndex = questionList.FindIndex(x => x.ID == selectedID);
                        expListView.SmoothScrollToPositionFromTop(itemIndex, 0);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        private void Img_done_Click(object sender, EventArgs e)
        {
            try
            {
                // Reset on each tap so a positive answer that was since changed does not keep
                // triggering the warning.
                isYes = false;
                // Only the current, last student is checked here; earlier students passed the same
                // check when Next was pressed.
                NextButtonValidation();
                if (isAllAnswered)
                {
                    for (int j = 0; j < questionnaireInfo.Count(); j++)
                    {
                        for (int i = 0; i < questionnaireInfo[j].HQSections.Count(); i++)
                        {
                            // Any question marked positive for any student sets isYes; it is never
                            // cleared inside the loop.
                            int count = questionnaireInfo[j].HQSections[i].Questionnaires.Where(x => x.IsPositive).Count();
                            if (count > 0)
                            {
                                isYes = true;
                            }
                        }
                    }
                    if (!isYes)
                    {
                        PrepareDataForSubmit();
                    }
                    else
                    {
                        // A non-cancelable dialog shows the PositiveAnswerInstructions text from
                        // the cached result. CANCEL only closes it and leaves the answers in
                        // place; SUBMIT closes it and submits.
                        var builder = new Android.Support.V7.App.AlertDialog.Builder(this);
                        builder.SetTitle("Attention!");
                        builder.SetMessage(VelbeTix.CyteRix.cyteRix().healthResult.PositiveAnswerInstructions);
                        builder.SetCancelable(false);
                        builder.SetNegativeButton("CANCEL", (obj, arg) =>
                        {
                            builder.Dispose();
                        });
                        builder.SetPositiveButton("SUBMIT", (obj, arg) =>
                        {
                            builder.Dispose();
                            PrepareDataForSubmit();
                        });
                        builder.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        private void PrepareDataForSubmit()
        {
            try
            {
                // Produces one response per question per student, in student, section and question
                // order, tagged with that student's UserGuid.
                List<HqResponseInfo> responses = new List<HqResponseInfo>();
                foreach (StudentQuestions item in questionnaireInfo)
                {
                    string guid = item.UserGuid;
                    foreach (HQSection sectionItem in item.HQSections)
                    {
                        foreach (Questionnaire QItem in sectionItem.Questionnaires)
                        {
                            // QuestionIdSpecified is set alongside QuestionId, following the
                            // XmlSerializer *Specified pattern, under which the id is only
                            // serialized when the flag is true.
                            HqResponseInfo hqResponse = new HqResponseInfo
                            {
                                QuestionId = QItem.ID,
                                Response = QItem.Answer,
                                UserType = "STUDENT",
                                UserGuid = guid,
                                QuestionIdSpecified = true,
                            };
                            responses.Add(hqResponse);
                        }
                    }
                }
                // When offline, only the network alert is shown and nothing is sent. The answers
                // stay in memory, so Done can be tapped again.
                if (VelbeTix.Common.isReachable())
                {
                    // The progress bar stays visible until downloadComplete, error or socketError
                    // hides it.
                    progressBar.Visibility = ViewStates.Visible;
                    HealthQuestionnaireService service = new HealthQuestionnaireService(ServiceTag.submitHealthResult, this);
                    service.UpdateHealthQuestions(responses.ToArray());
                }
                else
                {
                    reusables.ShowNetworkAlertMessage(this);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        public void downloadComplete(ServiceTag tag)
        {
            try
            {
                // Other service tags are ignored. For a submission, the boolean
                // CyteRix.healthSubmitResponse decides between going home and showing the retry
                // alert.
                if (tag == ServiceTag.submitHealthResult)
                {
                    if (VelbeTix.CyteRix.cyteRix().healthSubmitResponse)
                    {
                        reusables.navigate(this, "HomeActivity", null, 0);
                    }
                    else { error(); }
                    progressBar.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                progressBar.Visibility = ViewStates.Gone;
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        // getting students details to display on UI
        private void GetStudentDetails()
        {
            try
            {
                // Refreshes the whole screen for selectedStudentIndex: name, adapter contents,
                // navigation buttons and photo.
                progressBar.Visibility = ViewStates.Visible;
                tv_name.Text = questionnaireInfo[selectedStudentIndex].StudentName;
                listAdapter.UpdateList(questionnaireInfo[selectedStudentIndex].HQSections, questionnaireInfo[selectedStudentIndex]);

                // With a single student, index 0 is both first and last, so Previous is hidden and
                // Done replaces Next at once.
                if (selectedStudentIndex == 0)
                {
                    ll_Previous.Visibility = ViewStates.Gone;
                }
                else
                {
                    ll_Previous.Visibility = ViewStates.Visible;
                }
                if (selectedStudentIndex == questionnaireInfo.Count() - 1)
                {
                    ll_Next.Visibility = ViewStates.Gone;
                    img_done.Visibility = ViewStates.Visible;
                }
                else
                {
                    img_done.Visibility = ViewStates.Gone;
                    ll_Next.Visibility = ViewStates.Visible;
                }
                // getting student image from server.
                Android.Graphics.Bitmap _bitmap = null;
                if (reusables.DirStudentImgs == null)
                {
                    reusables.DirStudentImgs = new List<reusables.GUID_IMG>();
                }
                // The student list is refreshed from CyteRix when available; otherwise the array
                // from an earlier call is reused.
                if (CyteRix.cyteRix().getStudents() != null)
                {
                    students = CyteRix.cyteRix().getStudents();
                }
                // FirstOrDefault returns null when no student matches the GUID, and reading
                // StudentID then throws. The catch below logs it and hides the progress bar.
                int studentID = students.Where(x => x.Guid == (questionnaireInfo[selectedStudentIndex].UserGuid)).FirstOrDefault().StudentID;

                // A cached image is used only when both its GUID and its ID match the current
                // student.
                var studImage = reusables.DirStudentImgs.Where(r => r.GUID == (questionnaireInfo[selectedStudentIndex].UserGuid) && r.ID == studentID).ToArray();

                if (studImage.Length > 0)
                {
                    _bitmap = studImage[0].IMG;
                }
                else
                {
                    _bitmap = getImageStudentId(studentID, (questionnaireInfo[selectedStudentIndex].UserGuid));
                }

                // setting bitmap into ImageView
                img_pic.SetImageBitmap(_bitmap);

                progressBar.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                progressBar.Visibility = ViewStates.Gone;
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }   // getting image from webserver

        public Android.Graphics.Bitmap getImageStudentId(int studentId, string guid)
        {
            Android.Graphics.Bitmap _bitmap;
            // Cleared first so a failed or skipped download falls through to a placeholder instead
            // of reusing an earlier student's bytes.
            bytes = null;

            // Each student shown without a cached image while offline raises the network alert
            // again.
            if (Common.isReachable())
            {
                StudentsService service = new StudentsService(ServiceTag.StudentImage, this);
                bytes = service.downloadStudentImageById(studentId, guid);
            }
            else
            {
                reusables.ShowNetworkAlertMessage(this);
            }
            if (bytes != null)
            {
                _bitmap = Android.Graphics.BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
            }
            else
            {
                // The placeholder is chosen by the student's Gender: "M" and "F" get their own
                // drawables, and any other value, including null, gets the unknown one.
                string gen = CyteRix.cyteRix().students.Where(x => x.StudentID == studentId).FirstOrDefault().Gender;
                if (gen == "M")
                {
                    _bitmap = Android.Graphics.BitmapFactory.DecodeResource(Resources, Resource.Drawable.Student_Male);
                }
                else if (gen == "F")
                {
                    _bitmap = Android.Graphics.BitmapFactory.DecodeResource(Resources, Resource.Drawable.Student_Female);
                }
                else
                {
                    _bitmap = Android.Graphics.BitmapFactory.DecodeResource(Resources, Resource.Drawable.Student_Unknown);
                }

            }

            return _bitmap;
        }
        /// <summary>
        /// The empty override disables Back, so answers can only be left by submitting.
        /// </summary>
        public override void OnBackPressed()
        {
        }
        #endregion
        #region method
        public void error()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Error submitting Health Questionnaire. Please try again.");
        }
        /// <summary>
        /// Shows the same alert and hides the same progress bar as error, so both failure callbacks
        /// look identical to the user.
        /// </summary>
        public void socketError()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Error submitting Health Questionnaire. Please try again.");
        }
        #endregion
    }
}
