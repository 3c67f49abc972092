/*
 * Client proxy for a remote SOAP service whose operations return student sections, scores,
 * narratives, schedules, homework, class folders, links and files, lessons, quizzes, progress
 * reports and attendance summaries. Each of the 31 operations comes in two forms. One is a
 * blocking method that hands its arguments to Invoke and casts element 0 of the reply. The other
 * is a pair of Async methods that start InvokeAsync and later send the outcome through a private
 * callback into a public Completed event that carries a typed EventArgs. Each operation keeps its
 * own lazily created callback field, and the endpoint is fixed in the constructor from an app
 * resource. The delegate and EventArgs types declared after the client give each event its typed
 * Result.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace VelbeTix
{
    [WebServiceBinding(Name = "GradeBookServiceSoap", Namespace = "http://tempuri.org/")]
    public partial class GradeBookService : SoapHttpClientProtocol
    {
        /// <summary>
        /// Sets the endpoint once per instance by appending GradeBookService.svc to the service_url
        /// string resource, with no separator added. A resource value ending in a slash is followed
        /// directly by the file name, while a value without one runs the two together. The
        /// constructor relies on Android.App.Application.Context being available at construction.
        /// Callers can still overwrite Url afterwards, because SoapHttpClientProtocol exposes it as
        /// a settable property.
        /// </summary>
        public GradeBookService()
        {
            this.Url = Android.App.Application.Context.GetString(ParentPlus_Android.Resource.String.service_url) + "GradeBookService.svc";
        }

        /// <summary>
        /// Callback handed to InvokeAsync. It is built on the first asynchronous call and reused
        /// for later ones on this instance, so every asynchronous call of this operation completes
        /// through the same private method.
        /// </summary>
        private SendOrPostCallback GetAllMarkingPeriodsOperationCompleted;

        /// <summary>
        /// Raised once for each asynchronous call that ends, whether it succeeded, failed or was
        /// cancelled. With no subscriber at that moment the outcome, including any error, goes
        /// unreported.
        /// </summary>
        public event GetAllMarkingPeriodsCompletedEventHandler GetAllMarkingPeriodsCompleted;

        /// <summary>
        /// Blocking form. Invoke serializes the arguments into a wrapped literal SOAP body, posts
        /// it to Url with the SOAPAction from this attribute, and waits for the reply. The first
        /// argument to Invoke must match this method's name, because the protocol looks up the
        /// attribute metadata by that name; renaming one without the other breaks the call. A SOAP
        /// fault or a transport failure is thrown from here instead of being returned.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetAllMarkingPeriods", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public MarkingPeriodInfo[] GetAllMarkingPeriods(ApplicationContext context)
        {
            // The object array must list values in the method's parameter order; the protocol
            // pairs them by position with the parameters of the method named in the first
            // argument.
            object[] results = this.Invoke("GetAllMarkingPeriods", new object[] { context });
            // With the wrapped style the return value sits at index 0 of the reply array. A null
            // there passes through the array cast as null.
            return (MarkingPeriodInfo[])results[0];
        }

        public void GetAllMarkingPeriodsAsync(ApplicationContext context)
        {
            // Convenience overload that passes a null userState, so this call cannot later be told
            // apart or cancelled by a state object of its own.
            this.GetAllMarkingPeriodsAsync(context, null);
        }

        public void GetAllMarkingPeriodsAsync(ApplicationContext context, object userState)
        {
            // The delegate is created on first use only, and later calls reuse the cached
            // instance.
            if (this.GetAllMarkingPeriodsOperationCompleted == null)
            {
                this.GetAllMarkingPeriodsOperationCompleted = new SendOrPostCallback(this.OnGetAllMarkingPeriodsOperationCompleted);
            }
            // Returns at once while the request runs in the background. Completion is posted
            // through the synchronization context captured here, so a call started on a thread
            // that has a context reports back on that thread. userState passes unchanged to the
            // Completed event and is the key that CancelAsync takes; the library rejects a second
            // outstanding call that uses the same non-null state.
            this.InvokeAsync("GetAllMarkingPeriods", new object[] { context }, this.GetAllMarkingPeriodsOperationCompleted, userState);
        }

        private void OnGetAllMarkingPeriodsOperationCompleted(object arg)
        {
            // The subscriber check happens at completion time, not at start, so a handler must be
            // attached before the call finishes.
            if (this.GetAllMarkingPeriodsCompleted != null)
            {
                // InvokeAsync hands this callback an InvokeCompletedEventArgs; its Results, Error,
                // Cancelled and UserState are passed on to the typed args, and all subscribers
                // receive that one instance.
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetAllMarkingPeriodsCompleted(this, new GetAllMarkingPeriodsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// One callback field per operation, so concurrent calls of different operations never
        /// share a completion path.
        /// </summary>
        private SendOrPostCallback GetStudentSectionsOperationCompleted;

        public event GetStudentSectionsCompletedEventHandler GetStudentSectionsCompleted;

        /// <summary>
        /// Sends studentId and then context. The student id is a long here and in every other
        /// operation of this client that takes one.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetStudentSections", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public StudentSectionInfo[] GetStudentSections(long studentId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetStudentSections", new object[] { studentId, context });
            return (StudentSectionInfo[])results[0];
        }

        public void GetStudentSectionsAsync(long studentId, ApplicationContext context)
        {
            // Delegates to the full overload so that both entry points share one InvokeAsync path.
            this.GetStudentSectionsAsync(studentId, context, null);
        }

        public void GetStudentSectionsAsync(long studentId, ApplicationContext context, object userState)
        {
            if (this.GetStudentSectionsOperationCompleted == null)
            {
                this.GetStudentSectionsOperationCompleted = new SendOrPostCallback(this.OnGetStudentSectionsOperationCompleted);
            }
            // Runs the same operation name and argument array as the blocking form, so the two
            // forms differ only in how the reply is delivered.
            this.InvokeAsync("GetStudentSections", new object[] { studentId, context }, this.GetStudentSectionsOperationCompleted, userState);
        }

        private void OnGetStudentSectionsOperationCompleted(object arg)
        {
            if (this.GetStudentSectionsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // The sender is this client instance, which a handler can use to start follow-up
                // calls on the same endpoint.
                this.GetStudentSectionsCompleted(this, new GetStudentSectionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetWithdrawnSectionsOperationCompleted;

        public event GetWithdrawnSectionsCompletedEventHandler GetWithdrawnSectionsCompleted;

        /// <summary>
        /// Same request shape and result type as GetStudentSections; only the operation name
        /// differs, so code that consumes one result can consume the other.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetWithdrawnSections", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public StudentSectionInfo[] GetWithdrawnSections(long studentId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetWithdrawnSections", new object[] { studentId, context });
            return (StudentSectionInfo[])results[0];
        }

        public void GetWithdrawnSectionsAsync(long studentId, ApplicationContext context)
        {
            this.GetWithdrawnSectionsAsync(studentId, context, null);
        }

        public void GetWithdrawnSectionsAsync(long studentId, ApplicationContext context, object userState)
        {
            if (this.GetWithdrawnSectionsOperationCompleted == null)
            {
                this.GetWithdrawnSectionsOperationCompleted = new SendOrPostCallback(this.OnGetWithdrawnSectionsOperationCompleted);
            }
            // The operation name decides both the SOAPAction and the expected response element. A
            // block copied for a new operation needs the name changed in Invoke, in InvokeAsync
            // and in the method name.
            this.InvokeAsync("GetWithdrawnSections", new object[] { studentId, context }, this.GetWithdrawnSectionsOperationCompleted, userState);
        }

        private void OnGetWithdrawnSectionsOperationCompleted(object arg)
        {
            if (this.GetWithdrawnSectionsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // The event is read once for the null test and again for the call; both reads see
                // the same subscriber list unless a handler is removed in between on another
                // thread.
                this.GetWithdrawnSectionsCompleted(this, new GetWithdrawnSectionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetSectionScoresOperationCompleted;

        public event GetSectionScoresCompletedEventHandler GetSectionScoresCompleted;

        /// <summary>
        /// Returns a single StudentScoresInfo rather than an array, for one student in one section.
        /// Both ids are required value types, so a missing id can only be sent as 0.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetSectionScores", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public StudentScoresInfo GetSectionScores(long studentId, int sectionId, ApplicationContext context)
        {
            // Three request values in order: the long student id, the int section id, then
            // context.
            object[] results = this.Invoke("GetSectionScores", new object[] { studentId, sectionId, context });
            return (StudentScoresInfo)results[0];
        }

        public void GetSectionScoresAsync(long studentId, int sectionId, ApplicationContext context)
        {
            this.GetSectionScoresAsync(studentId, sectionId, context, null);
        }

        public void GetSectionScoresAsync(long studentId, int sectionId, ApplicationContext context, object userState)
        {
            if (this.GetSectionScoresOperationCompleted == null)
            {
                this.GetSectionScoresOperationCompleted = new SendOrPostCallback(this.OnGetSectionScoresOperationCompleted);
            }
            // A call started while another of the same operation is in flight runs independently;
            // results may arrive in either order, and userState is what tells them apart.
            this.InvokeAsync("GetSectionScores", new object[] { studentId, sectionId, context }, this.GetSectionScoresOperationCompleted, userState);
        }

        private void OnGetSectionScoresOperationCompleted(object arg)
        {
            if (this.GetSectionScoresCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetSectionScoresCompleted(this, new GetSectionScoresCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetScoresCategoryAverageOperationCompleted;

        public event GetScoresCategoryAverageCompletedEventHandler GetScoresCategoryAverageCompleted;

        /// <summary>
        /// Shares its argument list with GetSectionScores but returns an array of per-category
        /// entries instead of one object.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetScoresCategoryAverage", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ScoresCategoryAverageInfo[] GetScoresCategoryAverage(long studentId, int sectionId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetScoresCategoryAverage", new object[] { studentId, sectionId, context });
            return (ScoresCategoryAverageInfo[])results[0];
        }

        public void GetScoresCategoryAverageAsync(long studentId, int sectionId, ApplicationContext context)
        {
            this.GetScoresCategoryAverageAsync(studentId, sectionId, context, null);
        }

        public void GetScoresCategoryAverageAsync(long studentId, int sectionId, ApplicationContext context, object userState)
        {
            // The field is compared with null before the callback is built, so repeated calls do
            // not allocate a new delegate each time.
            if (this.GetScoresCategoryAverageOperationCompleted == null)
            {
                this.GetScoresCategoryAverageOperationCompleted = new SendOrPostCallback(this.OnGetScoresCategoryAverageOperationCompleted);
            }
            this.InvokeAsync("GetScoresCategoryAverage", new object[] { studentId, sectionId, context }, this.GetScoresCategoryAverageOperationCompleted, userState);
        }

        private void OnGetScoresCategoryAverageOperationCompleted(object arg)
        {
            if (this.GetScoresCategoryAverageCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // Callers of the event must check e.Error or e.Cancelled before reading e.Result,
                // because the getter throws in those cases.
                this.GetScoresCategoryAverageCompleted(this, new GetScoresCategoryAverageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetSkillGradesOperationCompleted;

        public event GetSkillGradesCompletedEventHandler GetSkillGradesCompleted;

        /// <summary>
        /// Returns one StudentCourseSkillInfo for the given student and section. Like the other
        /// single-object calls, a reply without a value comes back as null rather than as an empty
        /// object.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetSkillGrades", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public StudentCourseSkillInfo GetSkillGrades(long studentId, int sectionId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetSkillGrades", new object[] { studentId, sectionId, context });
            return (StudentCourseSkillInfo)results[0];
        }

        public void GetSkillGradesAsync(long studentId, int sectionId, ApplicationContext context)
        {
            this.GetSkillGradesAsync(studentId, sectionId, context, null);
        }

        /// <summary>
        /// Full overload; the three-argument form above reaches here with a null state.
        /// </summary>
        public void GetSkillGradesAsync(long studentId, int sectionId, ApplicationContext context, object userState)
        {
            if (this.GetSkillGradesOperationCompleted == null)
            {
                this.GetSkillGradesOperationCompleted = new SendOrPostCallback(this.OnGetSkillGradesOperationCompleted);
            }
            this.InvokeAsync("GetSkillGrades", new object[] { studentId, sectionId, context }, this.GetSkillGradesOperationCompleted, userState);
        }

        private void OnGetSkillGradesOperationCompleted(object arg)
        {
            if (this.GetSkillGradesCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // Handlers receive GetSkillGradesCompletedEventArgs, whose Result is cast to the
                // same type as the blocking method's return.
                this.GetSkillGradesCompleted(this, new GetSkillGradesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetNarrativesOperationCompleted;

        public event GetNarrativesCompletedEventHandler GetNarrativesCompleted;

        /// <summary>
        /// Five request values go out in this order: studentId, sectionId, id, narrativeType,
        /// context. sectionId and id are both int, so swapping them still compiles but asks for the
        /// wrong record. narrativeType is sent as given; this client does no null or empty check on
        /// it.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetNarratives", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetNarratives(long studentId, int sectionId, int id, string narrativeType, ApplicationContext context)
        {
            object[] results = this.Invoke("GetNarratives", new object[] { studentId, sectionId, id, narrativeType, context });
            // The reply is one string; a null element comes back as null rather than an empty
            // string.
            return (string)results[0];
        }

        public void GetNarrativesAsync(long studentId, int sectionId, int id, string narrativeType, ApplicationContext context)
        {
            this.GetNarrativesAsync(studentId, sectionId, id, narrativeType, context, null);
        }

        public void GetNarrativesAsync(long studentId, int sectionId, int id, string narrativeType, ApplicationContext context, object userState)
        {
            if (this.GetNarrativesOperationCompleted == null)
            {
                this.GetNarrativesOperationCompleted = new SendOrPostCallback(this.OnGetNarrativesOperationCompleted);
            }
            // The async array repeats the blocking form's order exactly; a change to one list must
            // be made to the other.
            this.InvokeAsync("GetNarratives", new object[] { studentId, sectionId, id, narrativeType, context }, this.GetNarrativesOperationCompleted, userState);
        }

        private void OnGetNarrativesOperationCompleted(object arg)
        {
            if (this.GetNarrativesCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetNarrativesCompleted(this, new GetNarrativesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetLiveNarrativesOperationCompleted;

        public event GetLiveNarrativesCompletedEventHandler GetLiveNarrativesCompleted;

        /// <summary>
        /// Unlike most operations here, the marking period id comes before the section id. Both are
        /// ints, so the argument order is the only guard against mixing them up.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetLiveNarratives", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetLiveNarratives(long studentId, int markingPeriodId, int sectionId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetLiveNarratives", new object[] { studentId, markingPeriodId, sectionId, context });
            return (string)results[0];
        }

        public void GetLiveNarrativesAsync(long studentId, int markingPeriodId, int sectionId, ApplicationContext context)
        {
            this.GetLiveNarrativesAsync(studentId, markingPeriodId, sectionId, context, null);
        }

        public void GetLiveNarrativesAsync(long studentId, int markingPeriodId, int sectionId, ApplicationContext context, object userState)
        {
            if (this.GetLiveNarrativesOperationCompleted == null)
            {
                this.GetLiveNarrativesOperationCompleted = new SendOrPostCallback(this.OnGetLiveNarrativesOperationCompleted);
            }
            // Four values in the same order as the blocking call: student, marking period,
            // section, context.
            this.InvokeAsync("GetLiveNarratives", new object[] { studentId, markingPeriodId, sectionId, context }, this.GetLiveNarrativesOperationCompleted, userState);
        }

        private void OnGetLiveNarrativesOperationCompleted(object arg)
        {
            if (this.GetLiveNarrativesCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetLiveNarrativesCompleted(this, new GetLiveNarrativesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetStudentScheduleOperationCompleted;

        public event GetStudentScheduleCompletedEventHandler GetStudentScheduleCompleted;

        /// <summary>
        /// Takes a rotation number in place of a section id and returns one
        /// StudentScheduleDetailsInfo for the student. The int is sent as given, with no range
        /// check here.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetStudentSchedule", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public StudentScheduleDetailsInfo GetStudentSchedule(long studentId, int rotationNumber, ApplicationContext context)
        {
            object[] results = this.Invoke("GetStudentSchedule", new object[] { studentId, rotationNumber, context });
            return (StudentScheduleDetailsInfo)results[0];
        }

        public void GetStudentScheduleAsync(long studentId, int rotationNumber, ApplicationContext context)
        {
            this.GetStudentScheduleAsync(studentId, rotationNumber, context, null);
        }

        public void GetStudentScheduleAsync(long studentId, int rotationNumber, ApplicationContext context, object userState)
        {
            if (this.GetStudentScheduleOperationCompleted == null)
            {
                this.GetStudentScheduleOperationCompleted = new SendOrPostCallback(this.OnGetStudentScheduleOperationCompleted);
            }
            // A cancelled call still raises GetStudentScheduleCompleted, with Cancelled set, as
            // long as a handler is attached.
            this.InvokeAsync("GetStudentSchedule", new object[] { studentId, rotationNumber, context }, this.GetStudentScheduleOperationCompleted, userState);
        }

        private void OnGetStudentScheduleOperationCompleted(object arg)
        {
            if (this.GetStudentScheduleCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetStudentScheduleCompleted(this, new GetStudentScheduleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetClassInformationOperationCompleted;

        public event GetClassInformationCompletedEventHandler GetClassInformationCompleted;

        /// <summary>
        /// Besides the ids, it sends a userRole string that the client passes through unchecked;
        /// the service receives it exactly as given, including null.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetClassInformation", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public StudentClassInfo GetClassInformation(long studentId, int sectionId, string userRole, ApplicationContext context)
        {
            object[] results = this.Invoke("GetClassInformation", new object[] { studentId, sectionId, userRole, context });
            return (StudentClassInfo)results[0];
        }

        public void GetClassInformationAsync(long studentId, int sectionId, string userRole, ApplicationContext context)
        {
            this.GetClassInformationAsync(studentId, sectionId, userRole, context, null);
        }

        public void GetClassInformationAsync(long studentId, int sectionId, string userRole, ApplicationContext context, object userState)
        {
            if (this.GetClassInformationOperationCompleted == null)
            {
                this.GetClassInformationOperationCompleted = new SendOrPostCallback(this.OnGetClassInformationOperationCompleted);
            }
            // Argument order is student, section, role, context, the same as the blocking form.
            this.InvokeAsync("GetClassInformation", new object[] { studentId, sectionId, userRole, context }, this.GetClassInformationOperationCompleted, userState);
        }

        private void OnGetClassInformationOperationCompleted(object arg)
        {
            if (this.GetClassInformationCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetClassInformationCompleted(this, new GetClassInformationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetSectionHomeworksOperationCompleted;

        public event GetSectionHomeworksCompletedEventHandler GetSectionHomeworksCompleted;

        /// <summary>
        /// Homework for one student in one section. It returns the same element type as
        /// GetStudentHomeworks, so a display built for one list can take the other.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetSectionHomeworks", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public SectionClassHomeWorkInfo[] GetSectionHomeworks(long studentId, int sectionId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetSectionHomeworks", new object[] { studentId, sectionId, context });
            return (SectionClassHomeWorkInfo[])results[0];
        }

        public void GetSectionHomeworksAsync(long studentId, int sectionId, ApplicationContext context)
        {
            this.GetSectionHomeworksAsync(studentId, sectionId, context, null);
        }

        public void GetSectionHomeworksAsync(long studentId, int sectionId, ApplicationContext context, object userState)
        {
            if (this.GetSectionHomeworksOperationCompleted == null)
            {
                this.GetSectionHomeworksOperationCompleted = new SendOrPostCallback(this.OnGetSectionHomeworksOperationCompleted);
            }
            // Same three-value array as the blocking call; only the delivery of the reply differs.
            this.InvokeAsync("GetSectionHomeworks", new object[] { studentId, sectionId, context }, this.GetSectionHomeworksOperationCompleted, userState);
        }

        private void OnGetSectionHomeworksOperationCompleted(object arg)
        {
            if (this.GetSectionHomeworksCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetSectionHomeworksCompleted(this, new GetSectionHomeworksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetStudentHomeworksOperationCompleted;

        public event GetStudentHomeworksCompletedEventHandler GetStudentHomeworksCompleted;

        /// <summary>
        /// Homework for a student across sections: it takes no section id, so the scope is set by
        /// studentId alone.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetStudentHomeworks", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public SectionClassHomeWorkInfo[] GetStudentHomeworks(long studentId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetStudentHomeworks", new object[] { studentId, context });
            return (SectionClassHomeWorkInfo[])results[0];
        }

        public void GetStudentHomeworksAsync(long studentId, ApplicationContext context)
        {
            this.GetStudentHomeworksAsync(studentId, context, null);
        }

        public void GetStudentHomeworksAsync(long studentId, ApplicationContext context, object userState)
        {
            if (this.GetStudentHomeworksOperationCompleted == null)
            {
                this.GetStudentHomeworksOperationCompleted = new SendOrPostCallback(this.OnGetStudentHomeworksOperationCompleted);
            }
            // userState is kept by the library until completion and then returned as e.UserState,
            // so it can carry caller data such as which screen started the call.
            this.InvokeAsync("GetStudentHomeworks", new object[] { studentId, context }, this.GetStudentHomeworksOperationCompleted, userState);
        }

        private void OnGetStudentHomeworksOperationCompleted(object arg)
        {
            if (this.GetStudentHomeworksCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetStudentHomeworksCompleted(this, new GetStudentHomeworksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetHomeworkDetailsOperationCompleted;

        public event GetHomeworkDetailsCompletedEventHandler GetHomeworkDetailsCompleted;

        /// <summary>
        /// Fetches one homework item by its sectionHomeWorkId for the student. Returns a single
        /// SectionClassHomeWorkInfo, the element type of the two homework list calls.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetHomeworkDetails", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public SectionClassHomeWorkInfo GetHomeworkDetails(long studentId, int sectionHomeWorkId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetHomeworkDetails", new object[] { studentId, sectionHomeWorkId, context });
            return (SectionClassHomeWorkInfo)results[0];
        }

        public void GetHomeworkDetailsAsync(long studentId, int sectionHomeWorkId, ApplicationContext context)
        {
            this.GetHomeworkDetailsAsync(studentId, sectionHomeWorkId, context, null);
        }

        public void GetHomeworkDetailsAsync(long studentId, int sectionHomeWorkId, ApplicationContext context, object userState)
        {
            if (this.GetHomeworkDetailsOperationCompleted == null)
            {
                this.GetHomeworkDetailsOperationCompleted = new SendOrPostCallback(this.OnGetHomeworkDetailsOperationCompleted);
            }
            // Student id first, homework id second; both are numeric and differ only in width
            // (long and int).
            this.InvokeAsync("GetHomeworkDetails", new object[] { studentId, sectionHomeWorkId, context }, this.GetHomeworkDetailsOperationCompleted, userState);
        }

        private void OnGetHomeworkDetailsOperationCompleted(object arg)
        {
            if (this.GetHomeworkDetailsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetHomeworkDetailsCompleted(this, new GetHomeworkDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback SaveHomeworkStatusOperationCompleted;

        public event SaveHomeworkStatusCompletedEventHandler SaveHomeworkStatusCompleted;

        /// <summary>
        /// The only operation in this client whose return value is a bool. It sends studentId,
        /// sectionHomeWorkId, the isArchived flag and context in that order.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/SaveHomeworkStatus", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool SaveHomeworkStatus(long studentId, int sectionHomeWorkId, bool isArchived, ApplicationContext context)
        {
            object[] results = this.Invoke("SaveHomeworkStatus", new object[] { studentId, sectionHomeWorkId, isArchived, context });
            // Unboxing requires element 0 to be a boxed bool; a null reply element throws
            // NullReferenceException rather than returning false.
            return (bool)results[0];
        }

        public void SaveHomeworkStatusAsync(long studentId, int sectionHomeWorkId, bool isArchived, ApplicationContext context)
        {
            this.SaveHomeworkStatusAsync(studentId, sectionHomeWorkId, isArchived, context, null);
        }

        public void SaveHomeworkStatusAsync(long studentId, int sectionHomeWorkId, bool isArchived, ApplicationContext context, object userState)
        {
            if (this.SaveHomeworkStatusOperationCompleted == null)
            {
                this.SaveHomeworkStatusOperationCompleted = new SendOrPostCallback(this.OnSaveHomeworkStatusOperationCompleted);
            }
            // The outcome of this call reaches callers only through SaveHomeworkStatusCompleted;
            // with no handler attached, a false result or an error is never seen.
            this.InvokeAsync("SaveHomeworkStatus", new object[] { studentId, sectionHomeWorkId, isArchived, context }, this.SaveHomeworkStatusOperationCompleted, userState);
        }

        private void OnSaveHomeworkStatusOperationCompleted(object arg)
        {
            if (this.SaveHomeworkStatusCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.SaveHomeworkStatusCompleted(this, new SaveHomeworkStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetClassFoldersOperationCompleted;

        public event GetClassFoldersCompletedEventHandler GetClassFoldersCompleted;

        /// <summary>
        /// Returns LabelAndTagsInfo entries for a section. It uses the same result type as
        /// GetClassLinksFolders; only the operation name sent decides which set comes back.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetClassFolders", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public LabelAndTagsInfo[] GetClassFolders(long studentId, int sectionId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetClassFolders", new object[] { studentId, sectionId, context });
            return (LabelAndTagsInfo[])results[0];
        }

        public void GetClassFoldersAsync(long studentId, int sectionId, ApplicationContext context)
        {
            this.GetClassFoldersAsync(studentId, sectionId, context, null);
        }

        public void GetClassFoldersAsync(long studentId, int sectionId, ApplicationContext context, object userState)
        {
            if (this.GetClassFoldersOperationCompleted == null)
            {
                this.GetClassFoldersOperationCompleted = new SendOrPostCallback(this.OnGetClassFoldersOperationCompleted);
            }
            // Same student, section and context order as the blocking call.
            this.InvokeAsync("GetClassFolders", new object[] { studentId, sectionId, context }, this.GetClassFoldersOperationCompleted, userState);
        }

        private void OnGetClassFoldersOperationCompleted(object arg)
        {
            if (this.GetClassFoldersCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetClassFoldersCompleted(this, new GetClassFoldersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetClassLinksFoldersOperationCompleted;

        public event GetClassLinksFoldersCompletedEventHandler GetClassLinksFoldersCompleted;

        /// <summary>
        /// Mirrors GetClassFolders in arguments and result type, so the compiler cannot catch a
        /// call to the wrong one of the two.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetClassLinksFolders", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public LabelAndTagsInfo[] GetClassLinksFolders(long studentId, int sectionId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetClassLinksFolders", new object[] { studentId, sectionId, context });
            return (LabelAndTagsInfo[])results[0];
        }

        public void GetClassLinksFoldersAsync(long studentId, int sectionId, ApplicationContext context)
        {
            this.GetClassLinksFoldersAsync(studentId, sectionId, context, null);
        }

        public void GetClassLinksFoldersAsync(long studentId, int sectionId, ApplicationContext context, object userState)
        {
            if (this.GetClassLinksFoldersOperationCompleted == null)
            {
                this.GetClassLinksFoldersOperationCompleted = new SendOrPostCallback(this.OnGetClassLinksFoldersOperationCompleted);
            }
            // The operation name string here must stay in step with the blocking method's Invoke
            // call and with the method name.
            this.InvokeAsync("GetClassLinksFolders", new object[] { studentId, sectionId, context }, this.GetClassLinksFoldersOperationCompleted, userState);
        }

        private void OnGetClassLinksFoldersOperationCompleted(object arg)
        {
            if (this.GetClassLinksFoldersCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetClassLinksFoldersCompleted(this, new GetClassLinksFoldersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetClassLinksOperationCompleted;

        public event GetClassLinksCompletedEventHandler GetClassLinksCompleted;

        /// <summary>
        /// folderId is nullable. A value without a number is boxed as a null reference, so the
        /// third array element is null and the serializer decides how it is written.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetClassLinks", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public SectionClassLinks[] GetClassLinks(long studentId, int sectionId, int? folderId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetClassLinks", new object[] { studentId, sectionId, folderId, context });
            return (SectionClassLinks[])results[0];
        }

        public void GetClassLinksAsync(long studentId, int sectionId, int? folderId, ApplicationContext context)
        {
            this.GetClassLinksAsync(studentId, sectionId, folderId, context, null);
        }

        public void GetClassLinksAsync(long studentId, int sectionId, int? folderId, ApplicationContext context, object userState)
        {
            if (this.GetClassLinksOperationCompleted == null)
            {
                this.GetClassLinksOperationCompleted = new SendOrPostCallback(this.OnGetClassLinksOperationCompleted);
            }
            // The nullable folderId is boxed when the array is built, so the async form sends the
            // same values as the blocking form.
            this.InvokeAsync("GetClassLinks", new object[] { studentId, sectionId, folderId, context }, this.GetClassLinksOperationCompleted, userState);
        }

        private void OnGetClassLinksOperationCompleted(object arg)
        {
            if (this.GetClassLinksCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetClassLinksCompleted(this, new GetClassLinksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetClassFilesOperationCompleted;

        public event GetClassFilesCompletedEventHandler GetClassFilesCompleted;

        /// <summary>
        /// Same argument list as GetClassLinks, including the nullable folder id, but the reply is
        /// typed as SectionClassFileInfo entries.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetClassFiles", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public SectionClassFileInfo[] GetClassFiles(long studentId, int sectionId, int? folderId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetClassFiles", new object[] { studentId, sectionId, folderId, context });
            return (SectionClassFileInfo[])results[0];
        }

        public void GetClassFilesAsync(long studentId, int sectionId, int? folderId, ApplicationContext context)
        {
            this.GetClassFilesAsync(studentId, sectionId, folderId, context, null);
        }

        public void GetClassFilesAsync(long studentId, int sectionId, int? folderId, ApplicationContext context, object userState)
        {
            if (this.GetClassFilesOperationCompleted == null)
            {
                this.GetClassFilesOperationCompleted = new SendOrPostCallback(this.OnGetClassFilesOperationCompleted);
            }
            // Four values in order: student, section, optional folder, context.
            this.InvokeAsync("GetClassFiles", new object[] { studentId, sectionId, folderId, context }, this.GetClassFilesOperationCompleted, userState);
        }

        private void OnGetClassFilesOperationCompleted(object arg)
        {
            if (this.GetClassFilesCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetClassFilesCompleted(this, new GetClassFilesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetLessonPlanUnitsAndLessonsOperationCompleted;

        public event GetLessonPlanUnitsAndLessonsCompletedEventHandler GetLessonPlanUnitsAndLessonsCompleted;

        /// <summary>
        /// Returns the unit and lesson entries for one student's section; the reply array may be
        /// null when the service returns no element.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetLessonPlanUnitsAndLessons", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public UnitAndLessonPlanNameInfo[] GetLessonPlanUnitsAndLessons(long studentId, int sectionId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetLessonPlanUnitsAndLessons", new object[] { studentId, sectionId, context });
            return (UnitAndLessonPlanNameInfo[])results[0];
        }

        public void GetLessonPlanUnitsAndLessonsAsync(long studentId, int sectionId, ApplicationContext context)
        {
            this.GetLessonPlanUnitsAndLessonsAsync(studentId, sectionId, context, null);
        }

        public void GetLessonPlanUnitsAndLessonsAsync(long studentId, int sectionId, ApplicationContext context, object userState)
        {
            if (this.GetLessonPlanUnitsAndLessonsOperationCompleted == null)
            {
                this.GetLessonPlanUnitsAndLessonsOperationCompleted = new SendOrPostCallback(this.OnGetLessonPlanUnitsAndLessonsOperationCompleted);
            }
            // Started in the background; e.Result later carries the same UnitAndLessonPlanNameInfo
            // array the blocking form returns.
            this.InvokeAsync("GetLessonPlanUnitsAndLessons", new object[] { studentId, sectionId, context }, this.GetLessonPlanUnitsAndLessonsOperationCompleted, userState);
        }

        private void OnGetLessonPlanUnitsAndLessonsOperationCompleted(object arg)
        {
            if (this.GetLessonPlanUnitsAndLessonsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetLessonPlanUnitsAndLessonsCompleted(this, new GetLessonPlanUnitsAndLessonsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetLessonDetailsOperationCompleted;

        public event GetLessonDetailsCompletedEventHandler GetLessonDetailsCompleted;

        /// <summary>
        /// Takes only a lesson id and context, with no student id, so the reply does not depend on
        /// the student.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetLessonDetails", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public LessonInfo GetLessonDetails(int lessonId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetLessonDetails", new object[] { lessonId, context });
            return (LessonInfo)results[0];
        }

        public void GetLessonDetailsAsync(int lessonId, ApplicationContext context)
        {
            this.GetLessonDetailsAsync(lessonId, context, null);
        }

        public void GetLessonDetailsAsync(int lessonId, ApplicationContext context, object userState)
        {
            if (this.GetLessonDetailsOperationCompleted == null)
            {
                this.GetLessonDetailsOperationCompleted = new SendOrPostCallback(this.OnGetLessonDetailsOperationCompleted);
            }
            // Two-value array: lessonId then context.
            this.InvokeAsync("GetLessonDetails", new object[] { lessonId, context }, this.GetLessonDetailsOperationCompleted, userState);
        }

        private void OnGetLessonDetailsOperationCompleted(object arg)
        {
            if (this.GetLessonDetailsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetLessonDetailsCompleted(this, new GetLessonDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetLessonActivitiesOperationCompleted;

        public event GetLessonActivitiesCompletedEventHandler GetLessonActivitiesCompleted;

        /// <summary>
        /// Pairs a long student id with an int lesson id, unlike GetLessonDetails, which sends the
        /// lesson id alone.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetLessonActivities", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public LessonActivityInfo[] GetLessonActivities(long studentId, int lessonId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetLessonActivities", new object[] { studentId, lessonId, context });
            return (LessonActivityInfo[])results[0];
        }

        public void GetLessonActivitiesAsync(long studentId, int lessonId, ApplicationContext context)
        {
            this.GetLessonActivitiesAsync(studentId, lessonId, context, null);
        }

        public void GetLessonActivitiesAsync(long studentId, int lessonId, ApplicationContext context, object userState)
        {
            if (this.GetLessonActivitiesOperationCompleted == null)
            {
                this.GetLessonActivitiesOperationCompleted = new SendOrPostCallback(this.OnGetLessonActivitiesOperationCompleted);
            }
            // Argument order matches the blocking call: student, lesson, context.
            this.InvokeAsync("GetLessonActivities", new object[] { studentId, lessonId, context }, this.GetLessonActivitiesOperationCompleted, userState);
        }

        private void OnGetLessonActivitiesOperationCompleted(object arg)
        {
            if (this.GetLessonActivitiesCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetLessonActivitiesCompleted(this, new GetLessonActivitiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetLessonDigitalResourcesOperationCompleted;

        public event GetLessonDigitalResourcesCompletedEventHandler GetLessonDigitalResourcesCompleted;

        /// <summary>
        /// Lesson-scoped and student-free, like GetLessonDetails; it returns an array of
        /// DigitalResourcesInfo.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetLessonDigitalResources", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DigitalResourcesInfo[] GetLessonDigitalResources(int lessonId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetLessonDigitalResources", new object[] { lessonId, context });
            return (DigitalResourcesInfo[])results[0];
        }

        public void GetLessonDigitalResourcesAsync(int lessonId, ApplicationContext context)
        {
            this.GetLessonDigitalResourcesAsync(lessonId, context, null);
        }

        public void GetLessonDigitalResourcesAsync(int lessonId, ApplicationContext context, object userState)
        {
            if (this.GetLessonDigitalResourcesOperationCompleted == null)
            {
                this.GetLessonDigitalResourcesOperationCompleted = new SendOrPostCallback(this.OnGetLessonDigitalResourcesOperationCompleted);
            }
            // Same lessonId and context pair as the blocking form; only the delivery of the result
            // differs.
            this.InvokeAsync("GetLessonDigitalResources", new object[] { lessonId, context }, this.GetLessonDigitalResourcesOperationCompleted, userState);
        }

        private void OnGetLessonDigitalResourcesOperationCompleted(object arg)
        {
            if (this.GetLessonDigitalResourcesCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetLessonDigitalResourcesCompleted(this, new GetLessonDigitalResourcesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetLessonStandardsOperationCompleted;

        public event GetLessonStandardsCompletedEventHandler GetLessonStandardsCompleted;

        /// <summary>
        /// Returns GBStandardInfo entries for one lesson, with the same request shape as
        /// GetLessonDigitalResources.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetLessonStandards", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public GBStandardInfo[] GetLessonStandards(int lessonId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetLessonStandards", new object[] { lessonId, context });
            return (GBStandardInfo[])results[0];
        }

        public void GetLessonStandardsAsync(int lessonId, ApplicationContext context)
        {
            this.GetLessonStandardsAsync(lessonId, context, null);
        }

        public void GetLessonStandardsAsync(int lessonId, ApplicationContext context, object userState)
        {
            if (this.GetLessonStandardsOperationCompleted == null)
            {
                this.GetLessonStandardsOperationCompleted = new SendOrPostCallback(this.OnGetLessonStandardsOperationCompleted);
            }
            // Started without blocking; the typed result arrives later in
            // GetLessonStandardsCompletedEventArgs.Result.
            this.InvokeAsync("GetLessonStandards", new object[] { lessonId, context }, this.GetLessonStandardsOperationCompleted, userState);
        }

        private void OnGetLessonStandardsOperationCompleted(object arg)
        {
            if (this.GetLessonStandardsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetLessonStandardsCompleted(this, new GetLessonStandardsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetQuizDetailsOperationCompleted;

        public event GetQuizDetailsCompletedEventHandler GetQuizDetailsCompleted;

        /// <summary>
        /// Sends activityId and then lessonActivityId, both ints. Swapping them compiles but asks
        /// the service about a different activity. Returns one LessonPlanQuizInfo.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetQuizDetails", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public LessonPlanQuizInfo GetQuizDetails(long studentId, int activityId, int lessonActivityId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetQuizDetails", new object[] { studentId, activityId, lessonActivityId, context });
            return (LessonPlanQuizInfo)results[0];
        }

        public void GetQuizDetailsAsync(long studentId, int activityId, int lessonActivityId, ApplicationContext context)
        {
            this.GetQuizDetailsAsync(studentId, activityId, lessonActivityId, context, null);
        }

        public void GetQuizDetailsAsync(long studentId, int activityId, int lessonActivityId, ApplicationContext context, object userState)
        {
            if (this.GetQuizDetailsOperationCompleted == null)
            {
                this.GetQuizDetailsOperationCompleted = new SendOrPostCallback(this.OnGetQuizDetailsOperationCompleted);
            }
            // The same order as the blocking call: student, activity, lesson activity, context.
            this.InvokeAsync("GetQuizDetails", new object[] { studentId, activityId, lessonActivityId, context }, this.GetQuizDetailsOperationCompleted, userState);
        }

        private void OnGetQuizDetailsOperationCompleted(object arg)
        {
            if (this.GetQuizDetailsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetQuizDetailsCompleted(this, new GetQuizDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetQuizMasterOperationCompleted;

        public event GetQuizMasterCompletedEventHandler GetQuizMasterCompleted;

        /// <summary>
        /// Fetches one QuizMasterInfo by quiz id alone. The async args class for quiz activity
        /// elsewhere in the app returns an array of the same type instead.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetQuizMaster", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public QuizMasterInfo GetQuizMaster(int quizId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetQuizMaster", new object[] { quizId, context });
            return (QuizMasterInfo)results[0];
        }

        public void GetQuizMasterAsync(int quizId, ApplicationContext context)
        {
            this.GetQuizMasterAsync(quizId, context, null);
        }

        public void GetQuizMasterAsync(int quizId, ApplicationContext context, object userState)
        {
            if (this.GetQuizMasterOperationCompleted == null)
            {
                this.GetQuizMasterOperationCompleted = new SendOrPostCallback(this.OnGetQuizMasterOperationCompleted);
            }
            // Two-value request: quizId then context.
            this.InvokeAsync("GetQuizMaster", new object[] { quizId, context }, this.GetQuizMasterOperationCompleted, userState);
        }

        private void OnGetQuizMasterOperationCompleted(object arg)
        {
            if (this.GetQuizMasterCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetQuizMasterCompleted(this, new GetQuizMasterCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetLessonNameOperationCompleted;

        public event GetLessonNameCompletedEventHandler GetLessonNameCompleted;

        /// <summary>
        /// Same signature and return type as GetLessonDetails. The types cannot tell the two apart,
        /// so only the operation name string decides which service operation runs.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetLessonName", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public LessonInfo GetLessonName(int lessonId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetLessonName", new object[] { lessonId, context });
            return (LessonInfo)results[0];
        }

        public void GetLessonNameAsync(int lessonId, ApplicationContext context)
        {
            this.GetLessonNameAsync(lessonId, context, null);
        }

        public void GetLessonNameAsync(int lessonId, ApplicationContext context, object userState)
        {
            if (this.GetLessonNameOperationCompleted == null)
            {
                this.GetLessonNameOperationCompleted = new SendOrPostCallback(this.OnGetLessonNameOperationCompleted);
            }
            // Keep this name distinct from GetLessonDetails in both the Invoke and InvokeAsync
            // calls, since the argument arrays are identical.
            this.InvokeAsync("GetLessonName", new object[] { lessonId, context }, this.GetLessonNameOperationCompleted, userState);
        }

        private void OnGetLessonNameOperationCompleted(object arg)
        {
            if (this.GetLessonNameCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetLessonNameCompleted(this, new GetLessonNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetProgressReportsOperationCompleted;

        public event GetProgressReportsCompletedEventHandler GetProgressReportsCompleted;

        /// <summary>
        /// Returns one StudentProgressReportsInfo for a student in a section.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetProgressReports", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public StudentProgressReportsInfo GetProgressReports(long studentId, int sectionId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetProgressReports", new object[] { studentId, sectionId, context });
            return (StudentProgressReportsInfo)results[0];
        }

        public void GetProgressReportsAsync(long studentId, int sectionId, ApplicationContext context)
        {
            this.GetProgressReportsAsync(studentId, sectionId, context, null);
        }

        public void GetProgressReportsAsync(long studentId, int sectionId, ApplicationContext context, object userState)
        {
            if (this.GetProgressReportsOperationCompleted == null)
            {
                this.GetProgressReportsOperationCompleted = new SendOrPostCallback(this.OnGetProgressReportsOperationCompleted);
            }
            // Student, section, context: the same three values as the blocking form.
            this.InvokeAsync("GetProgressReports", new object[] { studentId, sectionId, context }, this.GetProgressReportsOperationCompleted, userState);
        }

        private void OnGetProgressReportsOperationCompleted(object arg)
        {
            if (this.GetProgressReportsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetProgressReportsCompleted(this, new GetProgressReportsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetCombinedProgressReportsOperationCompleted;

        public event GetCombinedProgressReportsCompletedEventHandler GetCombinedProgressReportsCompleted;

        /// <summary>
        /// Student-wide: it takes no section id and returns an array of
        /// StudentEdline_Combined_Info.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetCombinedProgressReports", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public StudentEdline_Combined_Info[] GetCombinedProgressReports(long studentId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetCombinedProgressReports", new object[] { studentId, context });
            return (StudentEdline_Combined_Info[])results[0];
        }

        public void GetCombinedProgressReportsAsync(long studentId, ApplicationContext context)
        {
            this.GetCombinedProgressReportsAsync(studentId, context, null);
        }

        public void GetCombinedProgressReportsAsync(long studentId, ApplicationContext context, object userState)
        {
            if (this.GetCombinedProgressReportsOperationCompleted == null)
            {
                this.GetCombinedProgressReportsOperationCompleted = new SendOrPostCallback(this.OnGetCombinedProgressReportsOperationCompleted);
            }
            // With only two arguments this is the shortest request shape among the student-scoped
            // calls.
            this.InvokeAsync("GetCombinedProgressReports", new object[] { studentId, context }, this.GetCombinedProgressReportsOperationCompleted, userState);
        }

        private void OnGetCombinedProgressReportsOperationCompleted(object arg)
        {
            if (this.GetCombinedProgressReportsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetCombinedProgressReportsCompleted(this, new GetCombinedProgressReportsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback DownloadProgressReportFileOperationCompleted;

        public event DownloadProgressReportFileCompletedEventHandler DownloadProgressReportFileCompleted;

        /// <summary>
        /// The whole file comes back as one byte array held in memory; XmlSerializer carries byte[]
        /// as base64 text in the SOAP reply. fileName and filePath are sent as given, in that
        /// order.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/DownloadProgressReportFile", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] DownloadProgressReportFile(string fileName, string filePath, ApplicationContext context)
        {
            object[] results = this.Invoke("DownloadProgressReportFile", new object[] { fileName, filePath, context });
            // A null reply element yields a null array, which callers must handle before writing a
            // file.
            return (byte[])results[0];
        }

        public void DownloadProgressReportFileAsync(string fileName, string filePath, ApplicationContext context)
        {
            this.DownloadProgressReportFileAsync(fileName, filePath, context, null);
        }

        public void DownloadProgressReportFileAsync(string fileName, string filePath, ApplicationContext context, object userState)
        {
            if (this.DownloadProgressReportFileOperationCompleted == null)
            {
                this.DownloadProgressReportFileOperationCompleted = new SendOrPostCallback(this.OnDownloadProgressReportFileOperationCompleted);
            }
            // The file bytes arrive in DownloadProgressReportFileCompletedEventArgs.Result;
            // reading it on failure throws rather than returning an empty array.
            this.InvokeAsync("DownloadProgressReportFile", new object[] { fileName, filePath, context }, this.DownloadProgressReportFileOperationCompleted, userState);
        }

        private void OnDownloadProgressReportFileOperationCompleted(object arg)
        {
            if (this.DownloadProgressReportFileCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.DownloadProgressReportFileCompleted(this, new DownloadProgressReportFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback DownloadLessonFileOperationCompleted;

        public event DownloadLessonFileCompletedEventHandler DownloadLessonFileCompleted;

        /// <summary>
        /// Sends three strings in the order fileName, fileDirectory, storageFileName. Swapping any
        /// two still compiles, so the order here is the only guard. Like the other download, the
        /// result is the whole file as one byte array.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/DownloadLessonFile", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] DownloadLessonFile(string fileName, string fileDirectory, string storageFileName, ApplicationContext context)
        {
            object[] results = this.Invoke("DownloadLessonFile", new object[] { fileName, fileDirectory, storageFileName, context });
            return (byte[])results[0];
        }

        public void DownloadLessonFileAsync(string fileName, string fileDirectory, string storageFileName, ApplicationContext context)
        {
            this.DownloadLessonFileAsync(fileName, fileDirectory, storageFileName, context, null);
        }

        public void DownloadLessonFileAsync(string fileName, string fileDirectory, string storageFileName, ApplicationContext context, object userState)
        {
            if (this.DownloadLessonFileOperationCompleted == null)
            {
                this.DownloadLessonFileOperationCompleted = new SendOrPostCallback(this.OnDownloadLessonFileOperationCompleted);
            }
            // The same three strings and context as the blocking form, in the same order.
            this.InvokeAsync("DownloadLessonFile", new object[] { fileName, fileDirectory, storageFileName, context }, this.DownloadLessonFileOperationCompleted, userState);
        }

        private void OnDownloadLessonFileOperationCompleted(object arg)
        {
            if (this.DownloadLessonFileCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.DownloadLessonFileCompleted(this, new DownloadLessonFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetPeriodAttendanceSummaryOperationCompleted;

        public event GetPeriodAttendanceSummaryCompletedEventHandler GetPeriodAttendanceSummaryCompleted;

        /// <summary>
        /// studentIdSpecified follows the XmlSerializer convention in which a bool named after a
        /// member with a Specified suffix decides whether that member is written. Passing false
        /// leaves studentId out of the request, and XmlIgnore keeps the flag itself out of the
        /// message. useAsDefault comes after context, unlike the other operations, where context is
        /// last.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GradeBookService/GetPeriodAttendanceSummary", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public PeriodAttendanceSummaryInfo[] GetPeriodAttendanceSummary(long studentId, [XmlIgnore] bool studentIdSpecified, ApplicationContext context, bool useAsDefault)
        {
            // The flag still occupies a slot in the array because values pair with parameters by
            // position, ignored ones included.
            object[] results = this.Invoke("GetPeriodAttendanceSummary", new object[] { studentId, studentIdSpecified, context, useAsDefault });
            return (PeriodAttendanceSummaryInfo[])results[0];
        }

        public void GetPeriodAttendanceSummaryAsync(long studentId, bool studentIdSpecified, ApplicationContext context, bool useAsDefault)
        {
            // Both overloads keep the same four-value order, with the flag second and useAsDefault
            // last.
            this.GetPeriodAttendanceSummaryAsync(studentId, studentIdSpecified, context, useAsDefault, null);
        }

        public void GetPeriodAttendanceSummaryAsync(long studentId, bool studentIdSpecified, ApplicationContext context, bool useAsDefault, object userState)
        {
            if (this.GetPeriodAttendanceSummaryOperationCompleted == null)
            {
                this.GetPeriodAttendanceSummaryOperationCompleted = new SendOrPostCallback(this.OnGetPeriodAttendanceSummaryOperationCompleted);
            }
            // The async signature lacks XmlIgnore, but InvokeAsync looks up the operation's
            // metadata by name from the blocking method, so the flag is handled the same way.
            this.InvokeAsync("GetPeriodAttendanceSummary", new object[] { studentId, studentIdSpecified, context, useAsDefault }, this.GetPeriodAttendanceSummaryOperationCompleted, userState);
        }

        private void OnGetPeriodAttendanceSummaryOperationCompleted(object arg)
        {
            if (this.GetPeriodAttendanceSummaryCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // The attendance array reaches handlers through
                // GetPeriodAttendanceSummaryCompletedEventArgs.Result.
                this.GetPeriodAttendanceSummaryCompleted(this, new GetPeriodAttendanceSummaryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }

    /// <summary>
    /// Signature every GetPeriodAttendanceSummaryCompleted handler must match; the sender is the
    /// client that raised the event.
    /// </summary>
    public delegate void GetPeriodAttendanceSummaryCompletedEventHandler(object sender, GetPeriodAttendanceSummaryCompletedEventArgs e);

    public partial class GetPeriodAttendanceSummaryCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Holds the reply array forwarded from InvokeCompletedEventArgs.Results.
        /// </summary>
        private object[] results;

        internal GetPeriodAttendanceSummaryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// The getter rethrows any failure or cancellation first and then casts element 0 to the
        /// attendance array type.
        /// </summary>
        public PeriodAttendanceSummaryInfo[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (PeriodAttendanceSummaryInfo[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetAllMarkingPeriodsCompleted.
    /// </summary>
    public delegate void GetAllMarkingPeriodsCompletedEventHandler(object sender, GetAllMarkingPeriodsCompletedEventArgs e);

    public partial class GetAllMarkingPeriodsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        /// <summary>
        /// Internal, so only this assembly can build these args; the client's completion callback
        /// does so.
        /// </summary>
        internal GetAllMarkingPeriodsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public MarkingPeriodInfo[] Result
        {
            get
            {
                // Throws instead of returning when Error is set or Cancelled is true, so a null
                // Result never stands in for a failure.
                this.RaiseExceptionIfNecessary();
                return (MarkingPeriodInfo[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetStudentSectionsCompleted.
    /// </summary>
    public delegate void GetStudentSectionsCompletedEventHandler(object sender, GetStudentSectionsCompletedEventArgs e);

    public partial class GetStudentSectionsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetStudentSectionsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// The same element type as the withdrawn-sections result below; both cast element 0 to
        /// StudentSectionInfo[].
        /// </summary>
        public StudentSectionInfo[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (StudentSectionInfo[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetWithdrawnSectionsCompleted.
    /// </summary>
    public delegate void GetWithdrawnSectionsCompletedEventHandler(object sender, GetWithdrawnSectionsCompletedEventArgs e);

    public partial class GetWithdrawnSectionsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetWithdrawnSectionsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public StudentSectionInfo[] Result
        {
            get
            {
                // Checks for failure before reading the array.
                this.RaiseExceptionIfNecessary();
                return (StudentSectionInfo[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetSectionScoresCompleted.
    /// </summary>
    public delegate void GetSectionScoresCompletedEventHandler(object sender, GetSectionScoresCompletedEventArgs e);

    public partial class GetSectionScoresCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetSectionScoresCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public StudentScoresInfo Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // A single-object cast: a null element 0 returns null rather than throwing.
                return (StudentScoresInfo)this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetScoresCategoryAverageCompleted.
    /// </summary>
    public delegate void GetScoresCategoryAverageCompletedEventHandler(object sender, GetScoresCategoryAverageCompletedEventArgs e);

    public partial class GetScoresCategoryAverageCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetScoresCategoryAverageCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ScoresCategoryAverageInfo[] Result
        {
            get
            {
                // On cancellation this throws InvalidOperationException; on a failed call it
                // throws TargetInvocationException wrapping Error.
                this.RaiseExceptionIfNecessary();
                return (ScoresCategoryAverageInfo[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetSkillGradesCompleted.
    /// </summary>
    public delegate void GetSkillGradesCompletedEventHandler(object sender, GetSkillGradesCompletedEventArgs e);

    public partial class GetSkillGradesCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetSkillGradesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public StudentCourseSkillInfo Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // Casts to the same type the blocking GetSkillGrades returns.
                return (StudentCourseSkillInfo)this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetNarrativesCompleted.
    /// </summary>
    public delegate void GetNarrativesCompletedEventHandler(object sender, GetNarrativesCompletedEventArgs e);

    public partial class GetNarrativesCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetNarrativesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public string Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // A string cast; null stays null.
                return (string)this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetLiveNarrativesCompleted.
    /// </summary>
    public delegate void GetLiveNarrativesCompletedEventHandler(object sender, GetLiveNarrativesCompletedEventArgs e);

    public partial class GetLiveNarrativesCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetLiveNarrativesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public string Result
        {
            get
            {
                // Rethrows before the cast, like every Result getter in this file.
                this.RaiseExceptionIfNecessary();
                return (string)this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetStudentScheduleCompleted.
    /// </summary>
    public delegate void GetStudentScheduleCompletedEventHandler(object sender, GetStudentScheduleCompletedEventArgs e);

    public partial class GetStudentScheduleCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetStudentScheduleCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public StudentScheduleDetailsInfo Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // Returns one schedule object, or null if the reply element was empty.
                return (StudentScheduleDetailsInfo)this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetClassInformationCompleted.
    /// </summary>
    public delegate void GetClassInformationCompletedEventHandler(object sender, GetClassInformationCompletedEventArgs e);

    public partial class GetClassInformationCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetClassInformationCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public StudentClassInfo Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // The cast type matches the blocking GetClassInformation's return.
                return (StudentClassInfo)this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetSectionHomeworksCompleted.
    /// </summary>
    public delegate void GetSectionHomeworksCompletedEventHandler(object sender, GetSectionHomeworksCompletedEventArgs e);

    public partial class GetSectionHomeworksCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetSectionHomeworksCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public SectionClassHomeWorkInfo[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // The same cast as the student-wide homework args; the two differ only by the
                // event that carries them.
                return (SectionClassHomeWorkInfo[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetStudentHomeworksCompleted.
    /// </summary>
    public delegate void GetStudentHomeworksCompletedEventHandler(object sender, GetStudentHomeworksCompletedEventArgs e);

    public partial class GetStudentHomeworksCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetStudentHomeworksCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public SectionClassHomeWorkInfo[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (SectionClassHomeWorkInfo[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetHomeworkDetailsCompleted.
    /// </summary>
    public delegate void GetHomeworkDetailsCompletedEventHandler(object sender, GetHomeworkDetailsCompletedEventArgs e);

    public partial class GetHomeworkDetailsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetHomeworkDetailsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public SectionClassHomeWorkInfo Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // The single-item form of the homework type, not an array.
                return (SectionClassHomeWorkInfo)this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for SaveHomeworkStatusCompleted.
    /// </summary>
    public delegate void SaveHomeworkStatusCompletedEventHandler(object sender, SaveHomeworkStatusCompletedEventArgs e);

    public partial class SaveHomeworkStatusCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal SaveHomeworkStatusCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public bool Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // Unboxes to bool, so a null element 0 throws NullReferenceException after the
                // failure check passes.
                return (bool)this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetClassFoldersCompleted.
    /// </summary>
    public delegate void GetClassFoldersCompletedEventHandler(object sender, GetClassFoldersCompletedEventArgs e);

    public partial class GetClassFoldersCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetClassFoldersCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public LabelAndTagsInfo[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (LabelAndTagsInfo[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetClassLinksFoldersCompleted.
    /// </summary>
    public delegate void GetClassLinksFoldersCompletedEventHandler(object sender, GetClassLinksFoldersCompletedEventArgs e);

    public partial class GetClassLinksFoldersCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetClassLinksFoldersCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public LabelAndTagsInfo[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // The same result type as the class-folder args; which set it holds depends on the
                // event that delivered it.
                return (LabelAndTagsInfo[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetClassLinksCompleted.
    /// </summary>
    public delegate void GetClassLinksCompletedEventHandler(object sender, GetClassLinksCompletedEventArgs e);

    public partial class GetClassLinksCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetClassLinksCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public SectionClassLinks[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (SectionClassLinks[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetClassFilesCompleted.
    /// </summary>
    public delegate void GetClassFilesCompletedEventHandler(object sender, GetClassFilesCompletedEventArgs e);

    public partial class GetClassFilesCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetClassFilesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public SectionClassFileInfo[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (SectionClassFileInfo[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetLessonPlanUnitsAndLessonsCompleted.
    /// </summary>
    public delegate void GetLessonPlanUnitsAndLessonsCompletedEventHandler(object sender, GetLessonPlanUnitsAndLessonsCompletedEventArgs e);

    public partial class GetLessonPlanUnitsAndLessonsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetLessonPlanUnitsAndLessonsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public UnitAndLessonPlanNameInfo[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (UnitAndLessonPlanNameInfo[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetLessonDetailsCompleted.
    /// </summary>
    public delegate void GetLessonDetailsCompletedEventHandler(object sender, GetLessonDetailsCompletedEventArgs e);

    public partial class GetLessonDetailsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetLessonDetailsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public LessonInfo Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (LessonInfo)this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetLessonActivitiesCompleted.
    /// </summary>
    public delegate void GetLessonActivitiesCompletedEventHandler(object sender, GetLessonActivitiesCompletedEventArgs e);

    public partial class GetLessonActivitiesCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetLessonActivitiesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public LessonActivityInfo[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (LessonActivityInfo[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetLessonDigitalResourcesCompleted.
    /// </summary>
    public delegate void GetLessonDigitalResourcesCompletedEventHandler(object sender, GetLessonDigitalResourcesCompletedEventArgs e);

    public partial class GetLessonDigitalResourcesCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetLessonDigitalResourcesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public DigitalResourcesInfo[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (DigitalResourcesInfo[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetLessonStandardsCompleted.
    /// </summary>
    public delegate void GetLessonStandardsCompletedEventHandler(object sender, GetLessonStandardsCompletedEventArgs e);

    public partial class GetLessonStandardsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetLessonStandardsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public GBStandardInfo[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (GBStandardInfo[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetQuizDetailsCompleted.
    /// </summary>
    public delegate void GetQuizDetailsCompletedEventHandler(object sender, GetQuizDetailsCompletedEventArgs e);

    public partial class GetQuizDetailsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetQuizDetailsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public LessonPlanQuizInfo Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (LessonPlanQuizInfo)this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetQuizMasterCompleted.
    /// </summary>
    public delegate void GetQuizMasterCompletedEventHandler(object sender, GetQuizMasterCompletedEventArgs e);

    public partial class GetQuizMasterCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetQuizMasterCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public QuizMasterInfo Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // A single QuizMasterInfo, unlike the quiz-activity args, which return an array of
                // the same type.
                return (QuizMasterInfo)this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetLessonNameCompleted.
    /// </summary>
    public delegate void GetLessonNameCompletedEventHandler(object sender, GetLessonNameCompletedEventArgs e);

    public partial class GetLessonNameCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetLessonNameCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public LessonInfo Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // The same LessonInfo cast as the lesson-details args.
                return (LessonInfo)this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetProgressReportsCompleted.
    /// </summary>
    public delegate void GetProgressReportsCompletedEventHandler(object sender, GetProgressReportsCompletedEventArgs e);

    public partial class GetProgressReportsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetProgressReportsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public StudentProgressReportsInfo Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (StudentProgressReportsInfo)this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for GetCombinedProgressReportsCompleted.
    /// </summary>
    public delegate void GetCombinedProgressReportsCompletedEventHandler(object sender, GetCombinedProgressReportsCompletedEventArgs e);

    public partial class GetCombinedProgressReportsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetCombinedProgressReportsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public StudentEdline_Combined_Info[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (StudentEdline_Combined_Info[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for DownloadProgressReportFileCompleted.
    /// </summary>
    public delegate void DownloadProgressReportFileCompletedEventHandler(object sender, DownloadProgressReportFileCompletedEventArgs e);

    public partial class DownloadProgressReportFileCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal DownloadProgressReportFileCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public byte[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // Returns the downloaded bytes as received, or null if the reply had no element.
                return (byte[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for DownloadLessonFileCompleted.
    /// </summary>
    public delegate void DownloadLessonFileCompletedEventHandler(object sender, DownloadLessonFileCompletedEventArgs e);

    public partial class DownloadLessonFileCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal DownloadLessonFileCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public byte[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // The same byte-array cast as the progress-report download; the whole file is in
                // memory once Result is read.
                return (byte[])this.results[0];
            }
        }
    }
}
