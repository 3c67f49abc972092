/*
 * Client proxy that calls a remote SOAP student service over HTTP and turns each reply into typed
 * values. StudentService inherits the transport from SoapHttpClientProtocol. Each operation has a
 * blocking method that calls Invoke and returns element 0 of the reply, plus two Async overloads
 * that call InvokeAsync with a cached SendOrPostCallback. When an async call ends, the matching
 * private On...OperationCompleted handler wraps the raw InvokeCompletedEventArgs in an
 * operation-specific event-args class and raises the public ...Completed event. Each of those
 * classes pairs with a delegate type and exposes the reply through a Result property that rethrows
 * any recorded failure before casting.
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
    [WebServiceBinding(Name = "StudentServiceSoap", Namespace = "http://tempuri.org/")]
    public partial class StudentService : SoapHttpClientProtocol
    {
        /// <summary>
        /// Sets the endpoint once per instance by appending the service file name to a string
        /// resource read through the Android application context. The two parts are joined with no
        /// separator, so the resource value must already end with one. The constructor needs a
        /// running Android application because it reads Application.Context. Every synchronous and
        /// asynchronous call below posts to this Url.
        /// </summary>
        public StudentService()
        {
            this.Url = Android.App.Application.Context.GetString(ParentPlus_Android.Resource.String.service_url) + "StudentService.svc";
        }

        /// <summary>
        /// Completion callback for the GetGradeLevelIdByStudentId async path. It stays null until
        /// the first async call creates it, and every later call reuses the same delegate. Each
        /// operation's ...OperationCompleted field below follows this lazy-cache pattern.
        /// </summary>
        private SendOrPostCallback GetGradeLevelIdByStudentIdOperationCompleted;

        /// <summary>
        /// Raised when an async GetGradeLevelIdByStudentId call ends, whether it succeeded, failed
        /// or was cancelled. Subscribe before calling the Async method: a completion that finds no
        /// subscriber is dropped, along with its error.
        /// </summary>
        public event GetGradeLevelIdByStudentIdCompletedEventHandler GetGradeLevelIdByStudentIdCompleted;

        /// <summary>
        /// Maps this method to a document/literal wrapped SOAP operation: the request element is
        /// named after the operation and holds one child element per parameter, in declaration
        /// order. Invoke and InvokeAsync find this attribute by the method-name string they are
        /// given, so that string must match the method name exactly. Renaming only one of them
        /// breaks the call at run time.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/StudentService/GetGradeLevelIdByStudentId", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int GetGradeLevelIdByStudentId(long studentId, ApplicationContext context)
        {
            // Invoke blocks until the reply arrives, sending studentId and then context. A SOAP
            // fault or transport error is thrown from here; it is never returned as a value.
            object[] results = this.Invoke("GetGradeLevelIdByStudentId", new object[] { studentId, context });
            // Element 0 of the reply array holds the operation's return value, so unboxing
            // requires the deserializer to have produced an int.
            return (int)results[0];
        }

        /// <summary>
        /// Starts the call with a null user state. The completed event's UserState is then null,
        /// and this call cannot be singled out later by passing a state object to CancelAsync.
        /// </summary>
        public void GetGradeLevelIdByStudentIdAsync(long studentId, ApplicationContext context)
        {
            this.GetGradeLevelIdByStudentIdAsync(studentId, context, null);
        }

        /// <summary>
        /// Returns at once. The reply arrives later through GetGradeLevelIdByStudentIdCompleted,
        /// with userState handed back unchanged in the event args.
        /// </summary>
        public void GetGradeLevelIdByStudentIdAsync(long studentId, ApplicationContext context, object userState)
        {
            // Builds the callback only on first use, so repeated async calls do not allocate a new
            // delegate each time.
            if (this.GetGradeLevelIdByStudentIdOperationCompleted == null)
            {
                this.GetGradeLevelIdByStudentIdOperationCompleted = new SendOrPostCallback(this.OnGetGradeLevelIdByStudentIdOperationCompleted);
            }
            // InvokeAsync captures the caller's synchronization context, so the completion
            // callback runs there, on the UI thread if the call was started from one.
            this.InvokeAsync("GetGradeLevelIdByStudentId", new object[] { studentId, context }, this.GetGradeLevelIdByStudentIdOperationCompleted, userState);
        }

        /// <summary>
        /// Runs when the async call ends. The only callback that reaches it is the one passed to
        /// InvokeAsync, which supplies an InvokeCompletedEventArgs, so the cast below holds.
        /// </summary>
        private void OnGetGradeLevelIdByStudentIdOperationCompleted(object arg)
        {
            // With no subscribers, the outcome of the call is discarded here, including any Error.
            if (this.GetGradeLevelIdByStudentIdCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // Copies the raw Results array, Error, Cancelled flag and UserState into the typed
                // args without unpacking Results. A failed call therefore still reaches the
                // handler; only reading Result throws.
                this.GetGradeLevelIdByStudentIdCompleted(this, new GetGradeLevelIdByStudentIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Lazily created callback for GetStudentSectionProgress, shared by both of its Async
        /// overloads.
        /// </summary>
        private SendOrPostCallback GetStudentSectionProgressOperationCompleted;

        public event GetStudentSectionProgressCompletedEventHandler GetStudentSectionProgressCompleted;

        /// <summary>
        /// Sends studentId, sectionId and context as three child elements in that order, and reads
        /// back an array of StudentProgress.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/StudentService/GetStudentSectionProgress", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public StudentProgress[] GetStudentSectionProgress(long studentId, int sectionId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetStudentSectionProgress", new object[] { studentId, sectionId, context });
            // Casting a null element to an array yields null, so callers should check for null
            // before iterating the result.
            return (StudentProgress[])results[0];
        }

        public void GetStudentSectionProgressAsync(long studentId, int sectionId, ApplicationContext context)
        {
            this.GetStudentSectionProgressAsync(studentId, sectionId, context, null);
        }

        /// <summary>
        /// Concurrent calls report through this one event and callback field. Only the userState
        /// given here tells them apart in the handler.
        /// </summary>
        public void GetStudentSectionProgressAsync(long studentId, int sectionId, ApplicationContext context, object userState)
        {
            if (this.GetStudentSectionProgressOperationCompleted == null)
            {
                this.GetStudentSectionProgressOperationCompleted = new SendOrPostCallback(this.OnGetStudentSectionProgressOperationCompleted);
            }
            this.InvokeAsync("GetStudentSectionProgress", new object[] { studentId, sectionId, context }, this.GetStudentSectionProgressOperationCompleted, userState);
        }

        private void OnGetStudentSectionProgressOperationCompleted(object arg)
        {
            if (this.GetStudentSectionProgressCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetStudentSectionProgressCompleted(this, new GetStudentSectionProgressCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Callback cache for GetStudentProgressByMarkingPeriod, created on its first async call.
        /// </summary>
        private SendOrPostCallback GetStudentProgressByMarkingPeriodOperationCompleted;

        public event GetStudentProgressByMarkingPeriodCompletedEventHandler GetStudentProgressByMarkingPeriodCompleted;

        /// <summary>
        /// Returns the same StudentProgress[] type as GetStudentSectionProgress but sends
        /// markingPeriodId in the second position. Because the two events share a Result type, a
        /// handler attached to the wrong event still compiles.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/StudentService/GetStudentProgressByMarkingPeriod", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public StudentProgress[] GetStudentProgressByMarkingPeriod(long studentId, int markingPeriodId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetStudentProgressByMarkingPeriod", new object[] { studentId, markingPeriodId, context });
            return (StudentProgress[])results[0];
        }

        public void GetStudentProgressByMarkingPeriodAsync(long studentId, int markingPeriodId, ApplicationContext context)
        {
            this.GetStudentProgressByMarkingPeriodAsync(studentId, markingPeriodId, context, null);
        }

        /// <summary>
        /// The object array must list values in the same order as the synchronous method's
        /// parameters, because the serializer pairs each value with an element name by position.
        /// </summary>
        public void GetStudentProgressByMarkingPeriodAsync(long studentId, int markingPeriodId, ApplicationContext context, object userState)
        {
            if (this.GetStudentProgressByMarkingPeriodOperationCompleted == null)
            {
                this.GetStudentProgressByMarkingPeriodOperationCompleted = new SendOrPostCallback(this.OnGetStudentProgressByMarkingPeriodOperationCompleted);
            }
            this.InvokeAsync("GetStudentProgressByMarkingPeriod", new object[] { studentId, markingPeriodId, context }, this.GetStudentProgressByMarkingPeriodOperationCompleted, userState);
        }

        private void OnGetStudentProgressByMarkingPeriodOperationCompleted(object arg)
        {
            if (this.GetStudentProgressByMarkingPeriodCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetStudentProgressByMarkingPeriodCompleted(this, new GetStudentProgressByMarkingPeriodCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Callback cache for GetStudentDashboard.
        /// </summary>
        private SendOrPostCallback GetStudentDashboardOperationCompleted;

        public event GetStudentDashboardCompletedEventHandler GetStudentDashboardCompleted;

        /// <summary>
        /// Returns a single StudentDashboardInfo object rather than an array, built from studentId
        /// and context.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/StudentService/GetStudentDashboard", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public StudentDashboardInfo GetStudentDashboard(long studentId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetStudentDashboard", new object[] { studentId, context });
            // Casting to a reference type lets an absent reply value come back as null instead of
            // throwing.
            return (StudentDashboardInfo)results[0];
        }

        public void GetStudentDashboardAsync(long studentId, ApplicationContext context)
        {
            this.GetStudentDashboardAsync(studentId, context, null);
        }

        public void GetStudentDashboardAsync(long studentId, ApplicationContext context, object userState)
        {
            if (this.GetStudentDashboardOperationCompleted == null)
            {
                this.GetStudentDashboardOperationCompleted = new SendOrPostCallback(this.OnGetStudentDashboardOperationCompleted);
            }
            this.InvokeAsync("GetStudentDashboard", new object[] { studentId, context }, this.GetStudentDashboardOperationCompleted, userState);
        }

        private void OnGetStudentDashboardOperationCompleted(object arg)
        {
            if (this.GetStudentDashboardCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetStudentDashboardCompleted(this, new GetStudentDashboardCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Callback cache for GetStudentDemographics.
        /// </summary>
        private SendOrPostCallback GetStudentDemographicsOperationCompleted;

        public event GetStudentDemographicsCompletedEventHandler GetStudentDemographicsCompleted;

        /// <summary>
        /// Returns the reply as an array of AddressFieldsInfo; this proxy neither sorts nor filters
        /// it.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/StudentService/GetStudentDemographics", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public AddressFieldsInfo[] GetStudentDemographics(long studentId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetStudentDemographics", new object[] { studentId, context });
            return (AddressFieldsInfo[])results[0];
        }

        public void GetStudentDemographicsAsync(long studentId, ApplicationContext context)
        {
            this.GetStudentDemographicsAsync(studentId, context, null);
        }

        public void GetStudentDemographicsAsync(long studentId, ApplicationContext context, object userState)
        {
            if (this.GetStudentDemographicsOperationCompleted == null)
            {
                this.GetStudentDemographicsOperationCompleted = new SendOrPostCallback(this.OnGetStudentDemographicsOperationCompleted);
            }
            this.InvokeAsync("GetStudentDemographics", new object[] { studentId, context }, this.GetStudentDemographicsOperationCompleted, userState);
        }

        private void OnGetStudentDemographicsOperationCompleted(object arg)
        {
            if (this.GetStudentDemographicsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetStudentDemographicsCompleted(this, new GetStudentDemographicsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Callback cache for GetStudentGPA.
        /// </summary>
        private SendOrPostCallback GetStudentGPAOperationCompleted;

        public event GetStudentGPACompletedEventHandler GetStudentGPACompleted;

        /// <summary>
        /// Returns one StudentGPAInfo for the given studentId.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/StudentService/GetStudentGPA", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public StudentGPAInfo GetStudentGPA(long studentId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetStudentGPA", new object[] { studentId, context });
            return (StudentGPAInfo)results[0];
        }

        public void GetStudentGPAAsync(long studentId, ApplicationContext context)
        {
            this.GetStudentGPAAsync(studentId, context, null);
        }

        public void GetStudentGPAAsync(long studentId, ApplicationContext context, object userState)
        {
            if (this.GetStudentGPAOperationCompleted == null)
            {
                this.GetStudentGPAOperationCompleted = new SendOrPostCallback(this.OnGetStudentGPAOperationCompleted);
            }
            this.InvokeAsync("GetStudentGPA", new object[] { studentId, context }, this.GetStudentGPAOperationCompleted, userState);
        }

        private void OnGetStudentGPAOperationCompleted(object arg)
        {
            if (this.GetStudentGPACompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetStudentGPACompleted(this, new GetStudentGPACompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Callback cache for GetStudentGrades.
        /// </summary>
        private SendOrPostCallback GetStudentGradesOperationCompleted;

        public event GetStudentGradesCompletedEventHandler GetStudentGradesCompleted;

        /// <summary>
        /// Returns every StudentGradeInfo element the service sends for studentId, as one array.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/StudentService/GetStudentGrades", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public StudentGradeInfo[] GetStudentGrades(long studentId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetStudentGrades", new object[] { studentId, context });
            return (StudentGradeInfo[])results[0];
        }

        public void GetStudentGradesAsync(long studentId, ApplicationContext context)
        {
            this.GetStudentGradesAsync(studentId, context, null);
        }

        public void GetStudentGradesAsync(long studentId, ApplicationContext context, object userState)
        {
            if (this.GetStudentGradesOperationCompleted == null)
            {
                this.GetStudentGradesOperationCompleted = new SendOrPostCallback(this.OnGetStudentGradesOperationCompleted);
            }
            this.InvokeAsync("GetStudentGrades", new object[] { studentId, context }, this.GetStudentGradesOperationCompleted, userState);
        }

        private void OnGetStudentGradesOperationCompleted(object arg)
        {
            if (this.GetStudentGradesCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetStudentGradesCompleted(this, new GetStudentGradesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Callback cache for GetStudentImage.
        /// </summary>
        private SendOrPostCallback GetStudentImageOperationCompleted;

        public event GetStudentImageCompletedEventHandler GetStudentImageCompleted;

        /// <summary>
        /// The XML serializer carries byte[] as base64 text, so the reply is about a third larger
        /// on the wire than the bytes returned. For example, a 30,000-byte image travels as 40,000
        /// characters. The whole image is held in memory as one array.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/StudentService/GetStudentImage", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] GetStudentImage(long studentId, string guid, ApplicationContext context)
        {
            // guid is sent as a plain string, in second position; this proxy does not check its
            // format.
            object[] results = this.Invoke("GetStudentImage", new object[] { studentId, guid, context });
            return (byte[])results[0];
        }

        public void GetStudentImageAsync(long studentId, string guid, ApplicationContext context)
        {
            this.GetStudentImageAsync(studentId, guid, context, null);
        }

        public void GetStudentImageAsync(long studentId, string guid, ApplicationContext context, object userState)
        {
            if (this.GetStudentImageOperationCompleted == null)
            {
                this.GetStudentImageOperationCompleted = new SendOrPostCallback(this.OnGetStudentImageOperationCompleted);
            }
            this.InvokeAsync("GetStudentImage", new object[] { studentId, guid, context }, this.GetStudentImageOperationCompleted, userState);
        }

        private void OnGetStudentImageOperationCompleted(object arg)
        {
            if (this.GetStudentImageCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetStudentImageCompleted(this, new GetStudentImageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Callback cache for GetStaffImage.
        /// </summary>
        private SendOrPostCallback GetStaffImageOperationCompleted;

        public event GetStaffImageCompletedEventHandler GetStaffImageCompleted;

        /// <summary>
        /// staffId is an int while the student id parameters are long, so this call and
        /// GetStudentImage are not interchangeable, even though both take a guid and return bytes.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/StudentService/GetStaffImage", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] GetStaffImage(int staffId, string guid, ApplicationContext context)
        {
            object[] results = this.Invoke("GetStaffImage", new object[] { staffId, guid, context });
            return (byte[])results[0];
        }

        public void GetStaffImageAsync(int staffId, string guid, ApplicationContext context)
        {
            this.GetStaffImageAsync(staffId, guid, context, null);
        }

        public void GetStaffImageAsync(int staffId, string guid, ApplicationContext context, object userState)
        {
            if (this.GetStaffImageOperationCompleted == null)
            {
                this.GetStaffImageOperationCompleted = new SendOrPostCallback(this.OnGetStaffImageOperationCompleted);
            }
            this.InvokeAsync("GetStaffImage", new object[] { staffId, guid, context }, this.GetStaffImageOperationCompleted, userState);
        }

        private void OnGetStaffImageOperationCompleted(object arg)
        {
            if (this.GetStaffImageCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetStaffImageCompleted(this, new GetStaffImageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Callback cache for GetStudentsForParent.
        /// </summary>
        private SendOrPostCallback GetStudentsForParentOperationCompleted;

        public event GetStudentsForParentCompletedEventHandler GetStudentsForParentCompleted;

        /// <summary>
        /// Takes an int parentId instead of a student id. Each array element is a
        /// TupleOfstringstringstringboolean as deserialized; this proxy gives its fields no
        /// meaning.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/StudentService/GetStudentsForParent", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public TupleOfstringstringstringboolean[] GetStudentsForParent(int parentId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetStudentsForParent", new object[] { parentId, context });
            return (TupleOfstringstringstringboolean[])results[0];
        }

        public void GetStudentsForParentAsync(int parentId, ApplicationContext context)
        {
            this.GetStudentsForParentAsync(parentId, context, null);
        }

        public void GetStudentsForParentAsync(int parentId, ApplicationContext context, object userState)
        {
            if (this.GetStudentsForParentOperationCompleted == null)
            {
                this.GetStudentsForParentOperationCompleted = new SendOrPostCallback(this.OnGetStudentsForParentOperationCompleted);
            }
            this.InvokeAsync("GetStudentsForParent", new object[] { parentId, context }, this.GetStudentsForParentOperationCompleted, userState);
        }

        private void OnGetStudentsForParentOperationCompleted(object arg)
        {
            if (this.GetStudentsForParentCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetStudentsForParentCompleted(this, new GetStudentsForParentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Callback cache for GetDisciplineHistory.
        /// </summary>
        private SendOrPostCallback GetDisciplineHistoryOperationCompleted;

        public event GetDisciplineHistoryCompletedEventHandler GetDisciplineHistoryCompleted;

        /// <summary>
        /// Returns the DisciplineHistoryInfo array for studentId in whatever order the service
        /// sends it.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/StudentService/GetDisciplineHistory", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DisciplineHistoryInfo[] GetDisciplineHistory(long studentId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetDisciplineHistory", new object[] { studentId, context });
            return (DisciplineHistoryInfo[])results[0];
        }

        public void GetDisciplineHistoryAsync(long studentId, ApplicationContext context)
        {
            this.GetDisciplineHistoryAsync(studentId, context, null);
        }

        public void GetDisciplineHistoryAsync(long studentId, ApplicationContext context, object userState)
        {
            if (this.GetDisciplineHistoryOperationCompleted == null)
            {
                this.GetDisciplineHistoryOperationCompleted = new SendOrPostCallback(this.OnGetDisciplineHistoryOperationCompleted);
            }
            this.InvokeAsync("GetDisciplineHistory", new object[] { studentId, context }, this.GetDisciplineHistoryOperationCompleted, userState);
        }

        private void OnGetDisciplineHistoryOperationCompleted(object arg)
        {
            if (this.GetDisciplineHistoryCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetDisciplineHistoryCompleted(this, new GetDisciplineHistoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Callback cache for GetDisciplineDetail.
        /// </summary>
        private SendOrPostCallback GetDisciplineDetailOperationCompleted;

        public event GetDisciplineDetailCompletedEventHandler GetDisciplineDetailCompleted;

        /// <summary>
        /// Needs both the long studentId and the int incidentId. They are sent in that order,
        /// followed by context.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/StudentService/GetDisciplineDetail", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DisciplineInfo GetDisciplineDetail(long studentId, int incidentId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetDisciplineDetail", new object[] { studentId, incidentId, context });
            return (DisciplineInfo)results[0];
        }

        public void GetDisciplineDetailAsync(long studentId, int incidentId, ApplicationContext context)
        {
            this.GetDisciplineDetailAsync(studentId, incidentId, context, null);
        }

        public void GetDisciplineDetailAsync(long studentId, int incidentId, ApplicationContext context, object userState)
        {
            if (this.GetDisciplineDetailOperationCompleted == null)
            {
                this.GetDisciplineDetailOperationCompleted = new SendOrPostCallback(this.OnGetDisciplineDetailOperationCompleted);
            }
            this.InvokeAsync("GetDisciplineDetail", new object[] { studentId, incidentId, context }, this.GetDisciplineDetailOperationCompleted, userState);
        }

        private void OnGetDisciplineDetailOperationCompleted(object arg)
        {
            if (this.GetDisciplineDetailCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetDisciplineDetailCompleted(this, new GetDisciplineDetailCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Callback cache for GetPortfolioDocuments.
        /// </summary>
        private SendOrPostCallback GetPortfolioDocumentsOperationCompleted;

        public event GetPortfolioDocumentsCompletedEventHandler GetPortfolioDocumentsCompleted;

        /// <summary>
        /// Each returned GetPortfolioDocumentsResultSet is passed through as deserialized; this
        /// proxy builds nothing from it.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/StudentService/GetPortfolioDocuments", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public GetPortfolioDocumentsResultSet[] GetPortfolioDocuments(long studentId, ApplicationContext context)
        {
            object[] results = this.Invoke("GetPortfolioDocuments", new object[] { studentId, context });
            return (GetPortfolioDocumentsResultSet[])results[0];
        }

        public void GetPortfolioDocumentsAsync(long studentId, ApplicationContext context)
        {
            this.GetPortfolioDocumentsAsync(studentId, context, null);
        }

        public void GetPortfolioDocumentsAsync(long studentId, ApplicationContext context, object userState)
        {
            if (this.GetPortfolioDocumentsOperationCompleted == null)
            {
                this.GetPortfolioDocumentsOperationCompleted = new SendOrPostCallback(this.OnGetPortfolioDocumentsOperationCompleted);
            }
            this.InvokeAsync("GetPortfolioDocuments", new object[] { studentId, context }, this.GetPortfolioDocumentsOperationCompleted, userState);
        }

        private void OnGetPortfolioDocumentsOperationCompleted(object arg)
        {
            if (this.GetPortfolioDocumentsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetPortfolioDocumentsCompleted(this, new GetPortfolioDocumentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Callback cache for DownloadPortfolioDocument.
        /// </summary>
        private SendOrPostCallback DownloadPortfolioDocumentOperationCompleted;

        public event DownloadPortfolioDocumentCompletedEventHandler DownloadPortfolioDocumentCompleted;

        /// <summary>
        /// Unlike the other calls, this one takes no student id. The file is addressed only by
        /// storageFileName and storageFilePath, sent as strings in that order. Both are strings, so
        /// swapping the two arguments still compiles.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/StudentService/DownloadPortfolioDocument", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] DownloadPortfolioDocument(string storageFileName, string storageFilePath, ApplicationContext context)
        {
            object[] results = this.Invoke("DownloadPortfolioDocument", new object[] { storageFileName, storageFilePath, context });
            // The whole document comes back as one in-memory byte array, sent over the wire as
            // base64 text.
            return (byte[])results[0];
        }

        public void DownloadPortfolioDocumentAsync(string storageFileName, string storageFilePath, ApplicationContext context)
        {
            this.DownloadPortfolioDocumentAsync(storageFileName, storageFilePath, context, null);
        }

        public void DownloadPortfolioDocumentAsync(string storageFileName, string storageFilePath, ApplicationContext context, object userState)
        {
            if (this.DownloadPortfolioDocumentOperationCompleted == null)
            {
                this.DownloadPortfolioDocumentOperationCompleted = new SendOrPostCallback(this.OnDownloadPortfolioDocumentOperationCompleted);
            }
            this.InvokeAsync("DownloadPortfolioDocument", new object[] { storageFileName, storageFilePath, context }, this.DownloadPortfolioDocumentOperationCompleted, userState);
        }

        private void OnDownloadPortfolioDocumentOperationCompleted(object arg)
        {
            if (this.DownloadPortfolioDocumentCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.DownloadPortfolioDocumentCompleted(this, new DownloadPortfolioDocumentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Callback cache for GetHealthQuestions.
        /// </summary>
        private SendOrPostCallback GetHealthQuestionsOperationCompleted;

        public event GetHealthQuestionsCompletedEventHandler GetHealthQuestionsCompleted;

        /// <summary>
        /// The only operation whose request carries nothing but context.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/StudentService/GetHealthQuestions", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public HealthStatusInfo GetHealthQuestions(ApplicationContext context)
        {
            object[] results = this.Invoke("GetHealthQuestions", new object[] { context });
            return (HealthStatusInfo)results[0];
        }

        public void GetHealthQuestionsAsync(ApplicationContext context)
        {
            this.GetHealthQuestionsAsync(context, null);
        }

        public void GetHealthQuestionsAsync(ApplicationContext context, object userState)
        {
            if (this.GetHealthQuestionsOperationCompleted == null)
            {
                this.GetHealthQuestionsOperationCompleted = new SendOrPostCallback(this.OnGetHealthQuestionsOperationCompleted);
            }
            this.InvokeAsync("GetHealthQuestions", new object[] { context }, this.GetHealthQuestionsOperationCompleted, userState);
        }

        private void OnGetHealthQuestionsOperationCompleted(object arg)
        {
            if (this.GetHealthQuestionsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetHealthQuestionsCompleted(this, new GetHealthQuestionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Callback cache for UpdateHealthQuestions.
        /// </summary>
        private SendOrPostCallback UpdateHealthQuestionsOperationCompleted;

        public event UpdateHealthQuestionsCompletedEventHandler UpdateHealthQuestionsCompleted;

        /// <summary>
        /// The call that sends data for the service to store: the whole responses array goes in one
        /// request. The bool reply is whatever the service reports. A fault or transport failure
        /// throws rather than returning false.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/StudentService/UpdateHealthQuestions", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool UpdateHealthQuestions(HqResponseInfo[] responses, ApplicationContext context)
        {
            object[] results = this.Invoke("UpdateHealthQuestions", new object[] { responses, context });
            return (bool)results[0];
        }

        public void UpdateHealthQuestionsAsync(HqResponseInfo[] responses, ApplicationContext context)
        {
            this.UpdateHealthQuestionsAsync(responses, context, null);
        }

        public void UpdateHealthQuestionsAsync(HqResponseInfo[] responses, ApplicationContext context, object userState)
        {
            if (this.UpdateHealthQuestionsOperationCompleted == null)
            {
                this.UpdateHealthQuestionsOperationCompleted = new SendOrPostCallback(this.OnUpdateHealthQuestionsOperationCompleted);
            }
            // The responses array is serialized when the request is sent, so changing it after
            // this call returns may or may not affect what is sent.
            this.InvokeAsync("UpdateHealthQuestions", new object[] { responses, context }, this.UpdateHealthQuestionsOperationCompleted, userState);
        }

        private void OnUpdateHealthQuestionsOperationCompleted(object arg)
        {
            if (this.UpdateHealthQuestionsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.UpdateHealthQuestionsCompleted(this, new UpdateHealthQuestionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Callback cache for GetAttendanceDetailsByStudentId.
        /// </summary>
        private SendOrPostCallback GetAttendanceDetailsByStudentIdOperationCompleted;

        public event GetAttendanceDetailsByStudentIdCompletedEventHandler GetAttendanceDetailsByStudentIdCompleted;

        /// <summary>
        /// The [XmlIgnore] Specified flags follow the XML serializer's xxxSpecified convention.
        /// When studentIdSpecified is false, studentId is left out of the request, and
        /// recordCountSpecified does the same for recordCount. attendanceCheckPeriod and
        /// useAsDefault have no flag and are always sent.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/StudentService/GetAttendanceDetailsByStudentId", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public StudentAttendance GetAttendanceDetailsByStudentId(long studentId, [XmlIgnore] bool studentIdSpecified, ApplicationContext context, int attendanceCheckPeriod, bool useAsDefault, int recordCount, [XmlIgnore] bool recordCountSpecified)
        {
            // Invoke needs one value per declared parameter, so the array holds all seven entries,
            // including both flags, even though the flags are not written as elements.
            object[] results = this.Invoke("GetAttendanceDetailsByStudentId", new object[] { studentId, studentIdSpecified, context, attendanceCheckPeriod, useAsDefault, recordCount, recordCountSpecified });
            return (StudentAttendance)results[0];
        }

        /// <summary>
        /// The Async overloads omit the [XmlIgnore] markers. InvokeAsync takes its serialization
        /// rules from the synchronous method found by name, so the flags behave the same as they do
        /// there.
        /// </summary>
        public void GetAttendanceDetailsByStudentIdAsync(long studentId, bool studentIdSpecified, ApplicationContext context, int attendanceCheckPeriod, bool useAsDefault, int recordCount, bool recordCountSpecified)
        {
            this.GetAttendanceDetailsByStudentIdAsync(studentId, studentIdSpecified, context, attendanceCheckPeriod, useAsDefault, recordCount, recordCountSpecified, null);
        }

        public void GetAttendanceDetailsByStudentIdAsync(long studentId, bool studentIdSpecified, ApplicationContext context, int attendanceCheckPeriod, bool useAsDefault, int recordCount, bool recordCountSpecified, object userState)
        {
            if (this.GetAttendanceDetailsByStudentIdOperationCompleted == null)
            {
                this.GetAttendanceDetailsByStudentIdOperationCompleted = new SendOrPostCallback(this.OnGetAttendanceDetailsByStudentIdOperationCompleted);
            }
            // The value order here must match the synchronous signature exactly; moving context or
            // a flag would pair values with the wrong elements.
            this.InvokeAsync("GetAttendanceDetailsByStudentId", new object[] { studentId, studentIdSpecified, context, attendanceCheckPeriod, useAsDefault, recordCount, recordCountSpecified }, this.GetAttendanceDetailsByStudentIdOperationCompleted, userState);
        }

        private void OnGetAttendanceDetailsByStudentIdOperationCompleted(object arg)
        {
            if (this.GetAttendanceDetailsByStudentIdCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetAttendanceDetailsByStudentIdCompleted(this, new GetAttendanceDetailsByStudentIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }

    /// <summary>
    /// Handler signature for GetAttendanceDetailsByStudentIdCompleted; sender is the StudentService
    /// instance that ran the call.
    /// </summary>
    public delegate void GetAttendanceDetailsByStudentIdCompletedEventHandler(object sender, GetAttendanceDetailsByStudentIdCompletedEventArgs e);

    public partial class GetAttendanceDetailsByStudentIdCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Raw reply array from InvokeCompletedEventArgs, kept unconverted until Result is read.
        /// </summary>
        private object[] results;

        /// <summary>
        /// The constructor is internal, so only code in this assembly, such as the StudentService
        /// completion handler, can build these args. The base class stores exception, cancelled and
        /// userState.
        /// </summary>
        internal GetAttendanceDetailsByStudentIdCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public StudentAttendance Result
        {
            get
            {
                // RaiseExceptionIfNecessary checks Error first and throws
                // TargetInvocationException wrapping it, then throws InvalidOperationException if
                // the call was cancelled. Check e.Error and e.Cancelled before reading Result.
                this.RaiseExceptionIfNecessary();
                // On success, element 0 holds the deserialized StudentAttendance.
                return (StudentAttendance)this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler signature for GetGradeLevelIdByStudentIdCompleted.
    /// </summary>
    public delegate void GetGradeLevelIdByStudentIdCompletedEventHandler(object sender, GetGradeLevelIdByStudentIdCompletedEventArgs e);

    public partial class GetGradeLevelIdByStudentIdCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Unconverted reply array, holding the boxed int at index 0.
        /// </summary>
        private object[] results;

        internal GetGradeLevelIdByStudentIdCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// Each read repeats the failure check and the unboxing; nothing is cached.
        /// </summary>
        public int Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // Unboxing demands an int; any other boxed type would throw InvalidCastException
                // here.
                return (int)this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler signature for GetStudentSectionProgressCompleted.
    /// </summary>
    public delegate void GetStudentSectionProgressCompletedEventHandler(object sender, GetStudentSectionProgressCompletedEventArgs e);

    public partial class GetStudentSectionProgressCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetStudentSectionProgressCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// Result has the same type as the marking-period args below, so code can share a consumer
        /// but must subscribe to the correct event.
        /// </summary>
        public StudentProgress[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // Returns the same array reference on every read, so changes made by one reader
                // are seen by the next.
                return (StudentProgress[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler signature for GetStudentProgressByMarkingPeriodCompleted.
    /// </summary>
    public delegate void GetStudentProgressByMarkingPeriodCompletedEventHandler(object sender, GetStudentProgressByMarkingPeriodCompletedEventArgs e);

    public partial class GetStudentProgressByMarkingPeriodCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetStudentProgressByMarkingPeriodCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public StudentProgress[] Result
        {
            get
            {
                // Throws for a failed or cancelled call before touching results, which may hold no
                // usable element in that case.
                this.RaiseExceptionIfNecessary();
                return (StudentProgress[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler signature for GetStudentDashboardCompleted.
    /// </summary>
    public delegate void GetStudentDashboardCompletedEventHandler(object sender, GetStudentDashboardCompletedEventArgs e);

    public partial class GetStudentDashboardCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetStudentDashboardCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public StudentDashboardInfo Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // A null reply element comes back as a null StudentDashboardInfo, without
                // throwing.
                return (StudentDashboardInfo)this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler signature for GetStudentDemographicsCompleted.
    /// </summary>
    public delegate void GetStudentDemographicsCompletedEventHandler(object sender, GetStudentDemographicsCompletedEventArgs e);

    public partial class GetStudentDemographicsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetStudentDemographicsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public AddressFieldsInfo[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // Hands back the AddressFieldsInfo array exactly as deserialized.
                return (AddressFieldsInfo[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler signature for GetStudentGPACompleted.
    /// </summary>
    public delegate void GetStudentGPACompletedEventHandler(object sender, GetStudentGPACompletedEventArgs e);

    public partial class GetStudentGPACompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetStudentGPACompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public StudentGPAInfo Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // Returns the single StudentGPAInfo from element 0.
                return (StudentGPAInfo)this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler signature for GetStudentGradesCompleted.
    /// </summary>
    public delegate void GetStudentGradesCompletedEventHandler(object sender, GetStudentGradesCompletedEventArgs e);

    public partial class GetStudentGradesCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetStudentGradesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public StudentGradeInfo[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // Returns the StudentGradeInfo array, or null if the reply element was null.
                return (StudentGradeInfo[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler signature for GetStudentImageCompleted.
    /// </summary>
    public delegate void GetStudentImageCompletedEventHandler(object sender, GetStudentImageCompletedEventArgs e);

    public partial class GetStudentImageCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetStudentImageCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public byte[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // Returns the decoded image bytes. Every read yields the same array instance, so
                // edits by one reader are visible to the others.
                return (byte[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler signature for GetStaffImageCompleted.
    /// </summary>
    public delegate void GetStaffImageCompletedEventHandler(object sender, GetStaffImageCompletedEventArgs e);

    public partial class GetStaffImageCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetStaffImageCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public byte[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // Same shape as the student image result: raw bytes, with no format check.
                return (byte[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler signature for GetStudentsForParentCompleted.
    /// </summary>
    public delegate void GetStudentsForParentCompletedEventHandler(object sender, GetStudentsForParentCompletedEventArgs e);

    public partial class GetStudentsForParentCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetStudentsForParentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public TupleOfstringstringstringboolean[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // Returns the TupleOfstringstringstringboolean array as deserialized.
                return (TupleOfstringstringstringboolean[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler signature for GetDisciplineHistoryCompleted.
    /// </summary>
    public delegate void GetDisciplineHistoryCompletedEventHandler(object sender, GetDisciplineHistoryCompletedEventArgs e);

    public partial class GetDisciplineHistoryCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetDisciplineHistoryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public DisciplineHistoryInfo[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // Returns the DisciplineHistoryInfo array from element 0.
                return (DisciplineHistoryInfo[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler signature for GetDisciplineDetailCompleted.
    /// </summary>
    public delegate void GetDisciplineDetailCompletedEventHandler(object sender, GetDisciplineDetailCompletedEventArgs e);

    public partial class GetDisciplineDetailCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetDisciplineDetailCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public DisciplineInfo Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // Returns one DisciplineInfo for the requested incident.
                return (DisciplineInfo)this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler signature for GetPortfolioDocumentsCompleted.
    /// </summary>
    public delegate void GetPortfolioDocumentsCompletedEventHandler(object sender, GetPortfolioDocumentsCompletedEventArgs e);

    public partial class GetPortfolioDocumentsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetPortfolioDocumentsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public GetPortfolioDocumentsResultSet[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // Returns the GetPortfolioDocumentsResultSet array from element 0.
                return (GetPortfolioDocumentsResultSet[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler signature for DownloadPortfolioDocumentCompleted.
    /// </summary>
    public delegate void DownloadPortfolioDocumentCompletedEventHandler(object sender, DownloadPortfolioDocumentCompletedEventArgs e);

    public partial class DownloadPortfolioDocumentCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal DownloadPortfolioDocumentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public byte[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // The whole downloaded file is already in memory when the handler runs; reading
                // Result does not fetch it again.
                return (byte[])this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler signature for GetHealthQuestionsCompleted.
    /// </summary>
    public delegate void GetHealthQuestionsCompletedEventHandler(object sender, GetHealthQuestionsCompletedEventArgs e);

    public partial class GetHealthQuestionsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetHealthQuestionsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public HealthStatusInfo Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // Returns the HealthStatusInfo from element 0.
                return (HealthStatusInfo)this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler signature for UpdateHealthQuestionsCompleted.
    /// </summary>
    public delegate void UpdateHealthQuestionsCompletedEventHandler(object sender, UpdateHealthQuestionsCompletedEventArgs e);

    public partial class UpdateHealthQuestionsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal UpdateHealthQuestionsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// A false Result means the service replied false. Transport errors, faults and
        /// cancellation instead make this getter throw.
        /// </summary>
        public bool Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // Unboxes the bool at element 0; only a boxed bool passes this cast.
                return (bool)this.results[0];
            }
        }
    }
}
