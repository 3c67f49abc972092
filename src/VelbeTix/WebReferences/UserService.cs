/*
 * Gives the app a SOAP client for a web service that handles user login and authentication, school
 * lookups, password recovery and push-notification registration. The service class builds its
 * endpoint from an Android string resource. Each operation has a blocking method that returns the
 * typed result, and a pair of async methods that pass the same arguments to the base protocol's
 * InvokeAsync. Each async call finishes through a per-operation callback, created on first use,
 * which wraps the base class's InvokeCompletedEventArgs in a typed event-args object and raises
 * the matching event. The event-args classes hold the raw results array and check for an error or
 * cancellation before any result slot is read.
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
    [WebServiceBinding(Name = "UserServiceSoap", Namespace = "http://tempuri.org/")]
    public partial class UserService : SoapHttpClientProtocol
    {
        public UserService()
        {
            // Each new instance reads the base address from the app's string resources, so
            // construction needs a live Android application context. The service file name is
            // appended with no separator in between, so the resource value must end with a slash:
            // a base of "api/" yields "api/UserService.svc", while "api" would yield
            // "apiUserService.svc".
            this.Url = Android.App.Application.Context.GetString(ParentPlus_Android.Resource.String.service_url) + "UserService.svc";
        }

        /// <summary>
        /// Completion delegate for RegisterUserForPush async calls. It stays null until the first
        /// async call and is then reused by every later call on this instance, so one delegate
        /// serves all pending calls and only userState tells them apart.
        /// </summary>
        private SendOrPostCallback RegisterUserForPushOperationCompleted;

        /// <summary>
        /// Raised once for each finished RegisterUserForPushAsync call, whether it succeeded,
        /// failed or was cancelled. Subscribe before starting the call, because a completion that
        /// finds no handler is dropped together with any error it carries.
        /// </summary>
        public event RegisterUserForPushCompletedEventHandler RegisterUserForPushCompleted;

        /// <summary>
        /// The attribute fixes the SOAPAction header and the request and response namespaces.
        /// Literal plus Wrapped means the arguments are sent as child elements of one
        /// RegisterUserForPush element, named after the parameters and in parameter order, with no
        /// SOAP encoding. Renaming or reordering parameters therefore changes the XML the server
        /// receives.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/UserService/RegisterUserForPush", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool RegisterUserForPush(CyteRix.DeviceRegistration registration, ApplicationContext context)
        {
            // Invoke serializes both arguments, posts them over HTTP to Url and blocks the calling
            // thread until the response is parsed. A SOAP fault arrives as a SoapException and a
            // transport failure as a WebException; neither is caught here.
            object[] results = this.Invoke("RegisterUserForPush", new object[] { registration, context });
            // Slot 0 holds the deserialized return value. Later slots, when present, carry out
            // parameters in declaration order, as ForgotPassword shows.
            return (bool)results[0];
        }

        /// <summary>
        /// Passes a null userState, so the completion args report UserState as null and this call
        /// has no state object that CancelAsync could target.
        /// </summary>
        public void RegisterUserForPushAsync(CyteRix.DeviceRegistration registration, ApplicationContext context)
        {
            this.RegisterUserForPushAsync(registration, context, null);
        }

        public void RegisterUserForPushAsync(CyteRix.DeviceRegistration registration, ApplicationContext context, object userState)
        {
            // The callback is built only on first use and then kept in the field, so later calls
            // do not create a new delegate.
            if (this.RegisterUserForPushOperationCompleted == null)
            {
                this.RegisterUserForPushOperationCompleted = new SendOrPostCallback(this.OnRegisterUserForPushOperationCompleted);
            }
            // InvokeAsync returns at once while the request runs in the background. The base class
            // captures an AsyncOperation here and posts the callback through it, so on a thread
            // with a SynchronizationContext, such as a UI thread, the completion event is raised
            // back on that thread. userState is not sent to the server; it is only handed back as
            // the event args' UserState.
            this.InvokeAsync("RegisterUserForPush", new object[] { registration, context }, this.RegisterUserForPushOperationCompleted, userState);
        }

        /// <summary>
        /// Runs on the context that InvokeAsync captured. arg is the InvokeCompletedEventArgs built
        /// by the base class, which is why the cast below needs no type test.
        /// </summary>
        private void OnRegisterUserForPushOperationCompleted(object arg)
        {
            // With no subscriber, the result, the error and the cancel flag are all discarded
            // here, so a failed call with no handler leaves no trace.
            if (this.RegisterUserForPushCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // Results, Error, Cancelled and UserState move into the typed args unchanged. The
                // typed Result property reads Results only after Error and Cancelled have been
                // checked.
                this.RegisterUserForPushCompleted(this, new RegisterUserForPushCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Each operation has its own callback field, so a deregistration completion raises only
        /// DeregisterUserForPushCompleted and never the registration event.
        /// </summary>
        private SendOrPostCallback DeregisterUserForPushOperationCompleted;

        /// <summary>
        /// Handlers read the boolean outcome through e.Result, which throws if the call failed or
        /// was cancelled, so check e.Error first when a throw is unwanted.
        /// </summary>
        public event DeregisterUserForPushCompletedEventHandler DeregisterUserForPushCompleted;

        /// <summary>
        /// Same wire shape as registration: a DeregisterUserForPush wrapper element holding the
        /// deregistration object and the context, written by XmlSerializer in literal form.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/UserService/DeregisterUserForPush", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool DeregisterUserForPush(CyteRix.DeviceDeregister deregistration, ApplicationContext context)
        {
            // XmlSerializer writes the deregistration object's public members, so its type has to
            // stay serializable, which means public with a parameterless constructor, or this call
            // fails before anything is sent.
            object[] results = this.Invoke("DeregisterUserForPush", new object[] { deregistration, context });
            return (bool)results[0];
        }

        public void DeregisterUserForPushAsync(CyteRix.DeviceDeregister deregistration, ApplicationContext context)
        {
            // With a null userState, two overlapping deregistrations cannot be told apart in the
            // handler except through their results.
            this.DeregisterUserForPushAsync(deregistration, context, null);
        }

        public void DeregisterUserForPushAsync(CyteRix.DeviceDeregister deregistration, ApplicationContext context, object userState)
        {
            if (this.DeregisterUserForPushOperationCompleted == null)
            {
                this.DeregisterUserForPushOperationCompleted = new SendOrPostCallback(this.OnDeregisterUserForPushOperationCompleted);
            }
            // The method name string must match a method on this class that carries
            // SoapDocumentMethod. The base class uses that method's signature to map the array
            // items by position, so the array order must follow its parameter order.
            this.InvokeAsync("DeregisterUserForPush", new object[] { deregistration, context }, this.DeregisterUserForPushOperationCompleted, userState);
        }

        private void OnDeregisterUserForPushOperationCompleted(object arg)
        {
            if (this.DeregisterUserForPushCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // The args are built even for failed calls; the error travels inside them and
                // surfaces when Result is read or Error is inspected.
                this.DeregisterUserForPushCompleted(this, new DeregisterUserForPushCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback ParseSchoolStringOperationCompleted;

        /// <summary>
        /// Raised for each finished ParseSchoolStringAsync call; e.Result carries the
        /// MobileServiceContext or throws on failure.
        /// </summary>
        public event ParseSchoolStringCompletedEventHandler ParseSchoolStringCompleted;

        /// <summary>
        /// Sends the school string and the key as two plain string elements and returns the
        /// MobileServiceContext the server writes back. Neither string is checked locally before it
        /// is sent.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/UserService/ParseSchoolString", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public MobileServiceContext ParseSchoolString(string schoolString, string key)
        {
            object[] results = this.Invoke("ParseSchoolString", new object[] { schoolString, key });
            // This is a reference-type cast, so if slot 0 is null it yields null rather than
            // throwing, as the bool unboxing in the push operations would; callers need a null
            // check.
            return (MobileServiceContext)results[0];
        }

        public void ParseSchoolStringAsync(string schoolString, string key)
        {
            // Forwards to the overload below with no user state.
            this.ParseSchoolStringAsync(schoolString, key, null);
        }

        public void ParseSchoolStringAsync(string schoolString, string key, object userState)
        {
            if (this.ParseSchoolStringOperationCompleted == null)
            {
                this.ParseSchoolStringOperationCompleted = new SendOrPostCallback(this.OnParseSchoolStringOperationCompleted);
            }
            // Both strings go out in the same order as in the blocking call, because the base
            // class maps them against the ParseSchoolString signature.
            this.InvokeAsync("ParseSchoolString", new object[] { schoolString, key }, this.ParseSchoolStringOperationCompleted, userState);
        }

        private void OnParseSchoolStringOperationCompleted(object arg)
        {
            if (this.ParseSchoolStringCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // Repackages the base args into ParseSchoolStringCompletedEventArgs; the cast to
                // MobileServiceContext is deferred until a handler reads Result.
                this.ParseSchoolStringCompleted(this, new ParseSchoolStringCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback ValidateMobileAuthTokenOperationCompleted;

        /// <summary>
        /// Raised when a token validation started with ValidateMobileAuthTokenAsync ends; read
        /// e.Result for the permissions.
        /// </summary>
        public event ValidateMobileAuthTokenCompletedEventHandler ValidateMobileAuthTokenCompleted;

        /// <summary>
        /// Six arguments go out as child elements in this order. Both change dates are strings, so
        /// whatever text the caller holds is sent as it is, with no date formatting or parsing
        /// here.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/UserService/ValidateMobileAuthToken", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public UserAuthTokenPermissions ValidateMobileAuthToken(string authToken, string deviceName, string permissionChangeDate, string userGuid, ApplicationContext context, string restrictionListChangeDate)
        {
            // The array matches the parameter list by position. Swapping permissionChangeDate and
            // restrictionListChangeDate here would still compile, since both are strings, but
            // would send each value under the other's element name.
            object[] results = this.Invoke("ValidateMobileAuthToken", new object[] { authToken, deviceName, permissionChangeDate, userGuid, context, restrictionListChangeDate });
            // A null slot 0 gives a null permissions object rather than an exception.
            return (UserAuthTokenPermissions)results[0];
        }

        public void ValidateMobileAuthTokenAsync(string authToken, string deviceName, string permissionChangeDate, string userGuid, ApplicationContext context, string restrictionListChangeDate)
        {
            this.ValidateMobileAuthTokenAsync(authToken, deviceName, permissionChangeDate, userGuid, context, restrictionListChangeDate, null);
        }

        public void ValidateMobileAuthTokenAsync(string authToken, string deviceName, string permissionChangeDate, string userGuid, ApplicationContext context, string restrictionListChangeDate, object userState)
        {
            if (this.ValidateMobileAuthTokenOperationCompleted == null)
            {
                this.ValidateMobileAuthTokenOperationCompleted = new SendOrPostCallback(this.OnValidateMobileAuthTokenOperationCompleted);
            }
            // Sends the same six values as the blocking call; userState goes only to InvokeAsync
            // and never into the request.
            this.InvokeAsync("ValidateMobileAuthToken", new object[] { authToken, deviceName, permissionChangeDate, userGuid, context, restrictionListChangeDate }, this.ValidateMobileAuthTokenOperationCompleted, userState);
        }

        private void OnValidateMobileAuthTokenOperationCompleted(object arg)
        {
            if (this.ValidateMobileAuthTokenCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // Repackages the base args into ValidateMobileAuthTokenCompletedEventArgs without
                // touching the results.
                this.ValidateMobileAuthTokenCompleted(this, new ValidateMobileAuthTokenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback AuthenticateMobileAppUserOperationCompleted;

        /// <summary>
        /// Raised when an AuthenticateMobileAppUserAsync call ends; a rejected login that the
        /// server reports as a SOAP fault appears as e.Error, not as a Result.
        /// </summary>
        public event AuthenticateMobileAppUserCompletedEventHandler AuthenticateMobileAppUserCompleted;

        /// <summary>
        /// User name and password travel as plain string elements inside the SOAP body, so any
        /// protection in transit depends on the scheme of the configured Url.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/UserService/AuthenticateMobileAppUser", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public UserDetailsInfo AuthenticateMobileAppUser(string schoolDBName, string userName, string password, UserLoginDetailsInfo loginDetails, string userRole, string userGuid)
        {
            // The password goes into the argument array unchanged; nothing here hashes or masks
            // it.
            object[] results = this.Invoke("AuthenticateMobileAppUser", new object[] { schoolDBName, userName, password, loginDetails, userRole, userGuid });
            // Returns the UserDetailsInfo from slot 0, or null if that slot is null.
            return (UserDetailsInfo)results[0];
        }

        public void AuthenticateMobileAppUserAsync(string schoolDBName, string userName, string password, UserLoginDetailsInfo loginDetails, string userRole, string userGuid)
        {
            this.AuthenticateMobileAppUserAsync(schoolDBName, userName, password, loginDetails, userRole, userGuid, null);
        }

        public void AuthenticateMobileAppUserAsync(string schoolDBName, string userName, string password, UserLoginDetailsInfo loginDetails, string userRole, string userGuid, object userState)
        {
            if (this.AuthenticateMobileAppUserOperationCompleted == null)
            {
                this.AuthenticateMobileAppUserOperationCompleted = new SendOrPostCallback(this.OnAuthenticateMobileAppUserOperationCompleted);
            }
            // Same six values as the blocking call, in the same order, so the request body is
            // identical.
            this.InvokeAsync("AuthenticateMobileAppUser", new object[] { schoolDBName, userName, password, loginDetails, userRole, userGuid }, this.AuthenticateMobileAppUserOperationCompleted, userState);
        }

        private void OnAuthenticateMobileAppUserOperationCompleted(object arg)
        {
            if (this.AuthenticateMobileAppUserCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // Repackages the base args into AuthenticateMobileAppUserCompletedEventArgs for
                // the handlers.
                this.AuthenticateMobileAppUserCompleted(this, new AuthenticateMobileAppUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetAuthenticatedSchoolInfoOnLoginOperationCompleted;

        public event GetAuthenticatedSchoolInfoOnLoginCompletedEventHandler GetAuthenticatedSchoolInfoOnLoginCompleted;

        /// <summary>
        /// Sends userName, userRole and password and returns an array of SchoolInfoOnLogin, one
        /// entry for each school the server returns.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/UserService/GetAuthenticatedSchoolInfoOnLogin", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public SchoolInfoOnLogin[] GetAuthenticatedSchoolInfoOnLogin(string userName, string userRole, string password)
        {
            object[] results = this.Invoke("GetAuthenticatedSchoolInfoOnLogin", new object[] { userName, userRole, password });
            // The array cast passes null through when slot 0 is null, so callers should test for
            // null as well as for length zero.
            return (SchoolInfoOnLogin[])results[0];
        }

        public void GetAuthenticatedSchoolInfoOnLoginAsync(string userName, string userRole, string password)
        {
            this.GetAuthenticatedSchoolInfoOnLoginAsync(userName, userRole, password, null);
        }

        public void GetAuthenticatedSchoolInfoOnLoginAsync(string userName, string userRole, string password, object userState)
        {
            if (this.GetAuthenticatedSchoolInfoOnLoginOperationCompleted == null)
            {
                this.GetAuthenticatedSchoolInfoOnLoginOperationCompleted = new SendOrPostCallback(this.OnGetAuthenticatedSchoolInfoOnLoginOperationCompleted);
            }
            // Uses the same three arguments as the blocking call; only the completion path
            // differs.
            this.InvokeAsync("GetAuthenticatedSchoolInfoOnLogin", new object[] { userName, userRole, password }, this.GetAuthenticatedSchoolInfoOnLoginOperationCompleted, userState);
        }

        private void OnGetAuthenticatedSchoolInfoOnLoginOperationCompleted(object arg)
        {
            if (this.GetAuthenticatedSchoolInfoOnLoginCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetAuthenticatedSchoolInfoOnLoginCompleted(this, new GetAuthenticatedSchoolInfoOnLoginCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetSchoolInfoOnLoginOperationCompleted;

        public event GetSchoolInfoOnLoginCompletedEventHandler GetSchoolInfoOnLoginCompleted;

        /// <summary>
        /// Same result type as the authenticated variant, but the request carries only userName and
        /// userRole, with no password.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/UserService/GetSchoolInfoOnLogin", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public SchoolInfoOnLogin[] GetSchoolInfoOnLogin(string userName, string userRole)
        {
            object[] results = this.Invoke("GetSchoolInfoOnLogin", new object[] { userName, userRole });
            // Null passes through the array cast here as well.
            return (SchoolInfoOnLogin[])results[0];
        }

        public void GetSchoolInfoOnLoginAsync(string userName, string userRole)
        {
            this.GetSchoolInfoOnLoginAsync(userName, userRole, null);
        }

        public void GetSchoolInfoOnLoginAsync(string userName, string userRole, object userState)
        {
            if (this.GetSchoolInfoOnLoginOperationCompleted == null)
            {
                this.GetSchoolInfoOnLoginOperationCompleted = new SendOrPostCallback(this.OnGetSchoolInfoOnLoginOperationCompleted);
            }
            // The two-element array must keep userName before userRole to match
            // GetSchoolInfoOnLogin.
            this.InvokeAsync("GetSchoolInfoOnLogin", new object[] { userName, userRole }, this.GetSchoolInfoOnLoginOperationCompleted, userState);
        }

        private void OnGetSchoolInfoOnLoginOperationCompleted(object arg)
        {
            if (this.GetSchoolInfoOnLoginCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetSchoolInfoOnLoginCompleted(this, new GetSchoolInfoOnLoginCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback ForgotPasswordOperationCompleted;

        public event ForgotPasswordCompletedEventHandler ForgotPasswordCompleted;

        /// <summary>
        /// Void with out parameters: the service's response fields come back as extra slots of the
        /// results array instead of a return value. ForgotPasswordResultSpecified is marked
        /// XmlIgnore, so XmlSerializer does not write it as its own element; instead it reports
        /// whether the ForgotPasswordResult element was present.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/UserService/ForgotPassword", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void ForgotPassword(string userName, ApplicationContext context, string url, out bool ForgotPasswordResult, [XmlIgnore] out bool ForgotPasswordResultSpecified, out string errorMesg)
        {
            // Only userName, context and url are sent; the out parameters have no slot in the
            // request.
            object[] results = this.Invoke("ForgotPassword", new object[] { userName, context, url });
            // Slots 0, 1 and 2 map to the result, its Specified flag and errorMesg, in that order.
            // If slot 1 is false, a false result means the element was missing, not that the
            // request was refused.
            ForgotPasswordResult = (bool)results[0];
            ForgotPasswordResultSpecified = (bool)results[1];
            // errorMesg is cast from slot 2, so it is null whenever that slot is null.
            errorMesg = (string)results[2];
        }

        public void ForgotPasswordAsync(string userName, ApplicationContext context, string url)
        {
            this.ForgotPasswordAsync(userName, context, url, null);
        }

        public void ForgotPasswordAsync(string userName, ApplicationContext context, string url, object userState)
        {
            if (this.ForgotPasswordOperationCompleted == null)
            {
                this.ForgotPasswordOperationCompleted = new SendOrPostCallback(this.OnForgotPasswordOperationCompleted);
            }
            // The async form returns nothing directly; the three outputs reach the handler through
            // the properties of ForgotPasswordCompletedEventArgs.
            this.InvokeAsync("ForgotPassword", new object[] { userName, context, url }, this.ForgotPasswordOperationCompleted, userState);
        }

        private void OnForgotPasswordOperationCompleted(object arg)
        {
            if (this.ForgotPasswordCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // All three output slots travel inside Results and are unpacked by separate
                // properties on the args.
                this.ForgotPasswordCompleted(this, new ForgotPasswordCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback ParentIndexOperationCompleted;

        public event ParentIndexCompletedEventHandler ParentIndexCompleted;

        /// <summary>
        /// apRecordIdSpecified and isStaffSpecified are XmlIgnore flags that decide whether
        /// apRecordId and isStaff are written at all. For example, apRecordId 0 with its flag false
        /// sends no apRecordId element, while 0 with the flag true sends an explicit 0.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/UserService/ParentIndex", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ParentIndexInfo ParentIndex(ApplicationContext context, string[] portalSpecNames, int apRecordId, [XmlIgnore] bool apRecordIdSpecified, string groupName, string userRole, bool isStaff, [XmlIgnore] bool isStaffSpecified)
        {
            // All eight values, both flags included, go into the array, because the serializer
            // reads each flag from its parameter position even though the flag never appears as an
            // element.
            object[] results = this.Invoke("ParentIndex", new object[] { context, portalSpecNames, apRecordId, apRecordIdSpecified, groupName, userRole, isStaff, isStaffSpecified });
            return (ParentIndexInfo)results[0];
        }

        /// <summary>
        /// The async overloads take the flags as plain bools without XmlIgnore. They only forward
        /// the values; the attributes on the blocking ParentIndex method, named in InvokeAsync, are
        /// what the serializer consults.
        /// </summary>
        public void ParentIndexAsync(ApplicationContext context, string[] portalSpecNames, int apRecordId, bool apRecordIdSpecified, string groupName, string userRole, bool isStaff, bool isStaffSpecified)
        {
            this.ParentIndexAsync(context, portalSpecNames, apRecordId, apRecordIdSpecified, groupName, userRole, isStaff, isStaffSpecified, null);
        }

        public void ParentIndexAsync(ApplicationContext context, string[] portalSpecNames, int apRecordId, bool apRecordIdSpecified, string groupName, string userRole, bool isStaff, bool isStaffSpecified, object userState)
        {
            if (this.ParentIndexOperationCompleted == null)
            {
                this.ParentIndexOperationCompleted = new SendOrPostCallback(this.OnParentIndexOperationCompleted);
            }
            // Keep this array in the same eight-item order as the blocking call, or values shift
            // into the wrong elements and flags.
            this.InvokeAsync("ParentIndex", new object[] { context, portalSpecNames, apRecordId, apRecordIdSpecified, groupName, userRole, isStaff, isStaffSpecified }, this.ParentIndexOperationCompleted, userState);
        }

        private void OnParentIndexOperationCompleted(object arg)
        {
            if (this.ParentIndexCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // Repackages the base args into ParentIndexCompletedEventArgs; the ParentIndexInfo
                // cast waits until Result is read.
                this.ParentIndexCompleted(this, new ParentIndexCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetPushNotificationSpecOperationCompleted;

        public event GetPushNotificationSpecCompletedEventHandler GetPushNotificationSpecCompleted;

        /// <summary>
        /// Returns a boolean through an out parameter plus a Specified flag. When
        /// GetPushNotificationSpecResultSpecified is false, the false in
        /// GetPushNotificationSpecResult only means that no value came back.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/UserService/GetPushNotificationSpec", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void GetPushNotificationSpec(ApplicationContext context, string districtCode, out bool GetPushNotificationSpecResult, [XmlIgnore] out bool GetPushNotificationSpecResultSpecified)
        {
            // context and districtCode are the only request elements.
            object[] results = this.Invoke("GetPushNotificationSpec", new object[] { context, districtCode });
            GetPushNotificationSpecResult = (bool)results[0];
            // Slot 1 holds the presence flag that the serializer filled in for the missing or
            // present result element.
            GetPushNotificationSpecResultSpecified = (bool)results[1];
        }

        public void GetPushNotificationSpecAsync(ApplicationContext context, string districtCode)
        {
            this.GetPushNotificationSpecAsync(context, districtCode, null);
        }

        public void GetPushNotificationSpecAsync(ApplicationContext context, string districtCode, object userState)
        {
            if (this.GetPushNotificationSpecOperationCompleted == null)
            {
                this.GetPushNotificationSpecOperationCompleted = new SendOrPostCallback(this.OnGetPushNotificationSpecOperationCompleted);
            }
            // Forwards the same two arguments; in the handler, the flag and the value are read
            // through two separate properties.
            this.InvokeAsync("GetPushNotificationSpec", new object[] { context, districtCode }, this.GetPushNotificationSpecOperationCompleted, userState);
        }

        private void OnGetPushNotificationSpecOperationCompleted(object arg)
        {
            if (this.GetPushNotificationSpecCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetPushNotificationSpecCompleted(this, new GetPushNotificationSpecCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetUserTypeMasterOperationCompleted;

        public event GetUserTypeMasterCompletedEventHandler GetUserTypeMasterCompleted;

        /// <summary>
        /// Returns a single TupleOfintintintint element; its members are defined where that type is
        /// declared, not in this client.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/UserService/GetUserTypeMaster", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public TupleOfintintintint GetUserTypeMaster(ApplicationContext context)
        {
            object[] results = this.Invoke("GetUserTypeMaster", new object[] { context });
            // A null slot gives a null tuple object.
            return (TupleOfintintintint)results[0];
        }

        public void GetUserTypeMasterAsync(ApplicationContext context)
        {
            this.GetUserTypeMasterAsync(context, null);
        }

        public void GetUserTypeMasterAsync(ApplicationContext context, object userState)
        {
            if (this.GetUserTypeMasterOperationCompleted == null)
            {
                this.GetUserTypeMasterOperationCompleted = new SendOrPostCallback(this.OnGetUserTypeMasterOperationCompleted);
            }
            // The only request argument is the context.
            this.InvokeAsync("GetUserTypeMaster", new object[] { context }, this.GetUserTypeMasterOperationCompleted, userState);
        }

        private void OnGetUserTypeMasterOperationCompleted(object arg)
        {
            if (this.GetUserTypeMasterCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetUserTypeMasterCompleted(this, new GetUserTypeMasterCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetLoginPageSpecInfoOperationCompleted;

        public event GetLoginPageSpecInfoCompletedEventHandler GetLoginPageSpecInfoCompleted;

        /// <summary>
        /// Unlike ParentIndex, where the context comes first, here the context is the last
        /// argument. The element order follows the method signature, so keep userRole, userGuid,
        /// context.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/UserService/GetLoginPageSpecInfo", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public LoginPageSpecificationInfo GetLoginPageSpecInfo(string userRole, string userGuid, ApplicationContext context)
        {
            object[] results = this.Invoke("GetLoginPageSpecInfo", new object[] { userRole, userGuid, context });
            // Returns the LoginPageSpecificationInfo from slot 0, or null if that slot is null.
            return (LoginPageSpecificationInfo)results[0];
        }

        public void GetLoginPageSpecInfoAsync(string userRole, string userGuid, ApplicationContext context)
        {
            this.GetLoginPageSpecInfoAsync(userRole, userGuid, context, null);
        }

        public void GetLoginPageSpecInfoAsync(string userRole, string userGuid, ApplicationContext context, object userState)
        {
            if (this.GetLoginPageSpecInfoOperationCompleted == null)
            {
                this.GetLoginPageSpecInfoOperationCompleted = new SendOrPostCallback(this.OnGetLoginPageSpecInfoOperationCompleted);
            }
            // Same three-argument order as the blocking call.
            this.InvokeAsync("GetLoginPageSpecInfo", new object[] { userRole, userGuid, context }, this.GetLoginPageSpecInfoOperationCompleted, userState);
        }

        private void OnGetLoginPageSpecInfoOperationCompleted(object arg)
        {
            if (this.GetLoginPageSpecInfoCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetLoginPageSpecInfoCompleted(this, new GetLoginPageSpecInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetSchoolInfoOperationCompleted;

        public event GetSchoolInfoCompletedEventHandler GetSchoolInfoCompleted;

        /// <summary>
        /// Sends only the context and returns a SchoolInfo.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/UserService/GetSchoolInfo", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public SchoolInfo GetSchoolInfo(ApplicationContext context)
        {
            object[] results = this.Invoke("GetSchoolInfo", new object[] { context });
            return (SchoolInfo)results[0];
        }

        public void GetSchoolInfoAsync(ApplicationContext context)
        {
            this.GetSchoolInfoAsync(context, null);
        }

        public void GetSchoolInfoAsync(ApplicationContext context, object userState)
        {
            if (this.GetSchoolInfoOperationCompleted == null)
            {
                this.GetSchoolInfoOperationCompleted = new SendOrPostCallback(this.OnGetSchoolInfoOperationCompleted);
            }
            // Only the context is sent; userState stays on the client.
            this.InvokeAsync("GetSchoolInfo", new object[] { context }, this.GetSchoolInfoOperationCompleted, userState);
        }

        private void OnGetSchoolInfoOperationCompleted(object arg)
        {
            if (this.GetSchoolInfoCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetSchoolInfoCompleted(this, new GetSchoolInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetMobileAppUserDetailsOperationCompleted;

        public event GetMobileAppUserDetailsCompletedEventHandler GetMobileAppUserDetailsCompleted;

        /// <summary>
        /// Takes schoolCode and userGuid directly, with no ApplicationContext, and returns
        /// UserDetails.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/UserService/GetMobileAppUserDetails", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public UserDetails GetMobileAppUserDetails(string schoolCode, string userGuid)
        {
            object[] results = this.Invoke("GetMobileAppUserDetails", new object[] { schoolCode, userGuid });
            return (UserDetails)results[0];
        }

        public void GetMobileAppUserDetailsAsync(string schoolCode, string userGuid)
        {
            this.GetMobileAppUserDetailsAsync(schoolCode, userGuid, null);
        }

        public void GetMobileAppUserDetailsAsync(string schoolCode, string userGuid, object userState)
        {
            if (this.GetMobileAppUserDetailsOperationCompleted == null)
            {
                this.GetMobileAppUserDetailsOperationCompleted = new SendOrPostCallback(this.OnGetMobileAppUserDetailsOperationCompleted);
            }
            // The array keeps schoolCode before userGuid, matching the blocking signature.
            this.InvokeAsync("GetMobileAppUserDetails", new object[] { schoolCode, userGuid }, this.GetMobileAppUserDetailsOperationCompleted, userState);
        }

        private void OnGetMobileAppUserDetailsOperationCompleted(object arg)
        {
            if (this.GetMobileAppUserDetailsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetMobileAppUserDetailsCompleted(this, new GetMobileAppUserDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetOLFLinkForUserOperationCompleted;

        public event GetOLFLinkForUserCompletedEventHandler GetOLFLinkForUserCompleted;

        /// <summary>
        /// Returns a string. If slot 0 is null the cast yields null, so callers should check before
        /// using the value.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/UserService/GetOLFLinkForUser", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetOLFLinkForUser(ApplicationContext context)
        {
            object[] results = this.Invoke("GetOLFLinkForUser", new object[] { context });
            return (string)results[0];
        }

        public void GetOLFLinkForUserAsync(ApplicationContext context)
        {
            this.GetOLFLinkForUserAsync(context, null);
        }

        public void GetOLFLinkForUserAsync(ApplicationContext context, object userState)
        {
            if (this.GetOLFLinkForUserOperationCompleted == null)
            {
                this.GetOLFLinkForUserOperationCompleted = new SendOrPostCallback(this.OnGetOLFLinkForUserOperationCompleted);
            }
            // The completion hands the string to handlers through
            // GetOLFLinkForUserCompletedEventArgs.Result.
            this.InvokeAsync("GetOLFLinkForUser", new object[] { context }, this.GetOLFLinkForUserOperationCompleted, userState);
        }

        private void OnGetOLFLinkForUserOperationCompleted(object arg)
        {
            if (this.GetOLFLinkForUserCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetOLFLinkForUserCompleted(this, new GetOLFLinkForUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }

    /// <summary>
    /// Handler signature for ParseSchoolStringCompleted; sender is the UserService instance whose
    /// completion callback raised the event.
    /// </summary>
    public delegate void ParseSchoolStringCompletedEventHandler(object sender, ParseSchoolStringCompletedEventArgs e);

    public delegate void ValidateMobileAuthTokenCompletedEventHandler(object sender, ValidateMobileAuthTokenCompletedEventArgs e);

    public delegate void AuthenticateMobileAppUserCompletedEventHandler(object sender, AuthenticateMobileAppUserCompletedEventArgs e);

    public delegate void GetAuthenticatedSchoolInfoOnLoginCompletedEventHandler(object sender, GetAuthenticatedSchoolInfoOnLoginCompletedEventArgs e);

    public delegate void GetSchoolInfoOnLoginCompletedEventHandler(object sender, GetSchoolInfoOnLoginCompletedEventArgs e);

    /// <summary>
    /// ForgotPassword handlers get three values through the args instead of a single Result.
    /// </summary>
    public delegate void ForgotPasswordCompletedEventHandler(object sender, ForgotPasswordCompletedEventArgs e);

    /// <summary>
    /// Handler for ParentIndexCompleted; the ParentIndexInfo is reached through e.Result.
    /// </summary>
    public delegate void ParentIndexCompletedEventHandler(object sender, ParentIndexCompletedEventArgs e);

    /// <summary>
    /// GetPushNotificationSpec handlers read a value and a presence flag rather than a single
    /// Result.
    /// </summary>
    public delegate void GetPushNotificationSpecCompletedEventHandler(object sender, GetPushNotificationSpecCompletedEventArgs e);

    public delegate void GetUserTypeMasterCompletedEventHandler(object sender, GetUserTypeMasterCompletedEventArgs e);

    public delegate void GetLoginPageSpecInfoCompletedEventHandler(object sender, GetLoginPageSpecInfoCompletedEventArgs e);

    public delegate void GetSchoolInfoCompletedEventHandler(object sender, GetSchoolInfoCompletedEventArgs e);

    public delegate void GetMobileAppUserDetailsCompletedEventHandler(object sender, GetMobileAppUserDetailsCompletedEventArgs e);

    public delegate void GetOLFLinkForUserCompletedEventHandler(object sender, GetOLFLinkForUserCompletedEventArgs e);

    public partial class ParseSchoolStringCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Raw results array exactly as the base class supplied it; it is read only through Result,
        /// which checks for failure first.
        /// </summary>
        private object[] results;

        /// <summary>
        /// The constructor is internal, so these args are created inside this assembly, here by the
        /// completion callback of UserService.
        /// </summary>
        internal ParseSchoolStringCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public MobileServiceContext Result
        {
            get
            {
                // RaiseExceptionIfNecessary throws a TargetInvocationException wrapping Error if
                // the call failed, or an InvalidOperationException if it was cancelled, so the
                // array is indexed only after a successful call.
                this.RaiseExceptionIfNecessary();
                return (MobileServiceContext)this.results[0];
            }
        }
    }

    public partial class ValidateMobileAuthTokenCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal ValidateMobileAuthTokenCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            // Keeps the array for the typed Result property; the base constructor has already
            // stored the error, cancel flag and state.
            this.results = results;
        }

        public UserAuthTokenPermissions Result
        {
            get
            {
                // The failure check comes before the cast, so a failed validation throws here
                // instead of returning stale or null permissions.
                this.RaiseExceptionIfNecessary();
                return (UserAuthTokenPermissions)this.results[0];
            }
        }
    }

    public partial class AuthenticateMobileAppUserCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal AuthenticateMobileAppUserCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public UserDetailsInfo Result
        {
            get
            {
                // Reading Result after a failed login throws, wrapping the original SoapException
                // or WebException.
                this.RaiseExceptionIfNecessary();
                return (UserDetailsInfo)this.results[0];
            }
        }
    }

    public partial class GetAuthenticatedSchoolInfoOnLoginCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetAuthenticatedSchoolInfoOnLoginCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public SchoolInfoOnLogin[] Result
        {
            get
            {
                // Returns the school array from slot 0 only after the failure check passes; it can
                // still be null.
                this.RaiseExceptionIfNecessary();
                return (SchoolInfoOnLogin[])this.results[0];
            }
        }
    }

    public partial class GetSchoolInfoOnLoginCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetSchoolInfoOnLoginCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public SchoolInfoOnLogin[] Result
        {
            get
            {
                // Same guard as the authenticated variant: success is required before the array
                // slot is read.
                this.RaiseExceptionIfNecessary();
                return (SchoolInfoOnLogin[])this.results[0];
            }
        }
    }

    public partial class ForgotPasswordCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal ForgotPasswordCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// Each of the three ForgotPassword properties repeats the failure check, so reading any
        /// one of them after a failed call throws.
        /// </summary>
        public bool ForgotPasswordResult
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (bool)this.results[0];
            }
        }

        /// <summary>
        /// Slot 1 is the presence flag; false means that ForgotPasswordResult carries no server
        /// value.
        /// </summary>
        public bool ForgotPasswordResultSpecified
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (bool)this.results[1];
            }
        }

        /// <summary>
        /// The lowercase name matches the out parameter of the blocking method; slot 2 holds the
        /// message string.
        /// </summary>
        public string errorMesg
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (string)this.results[2];
            }
        }
    }

    public partial class ParentIndexCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal ParentIndexCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ParentIndexInfo Result
        {
            get
            {
                // Throws on failure or cancellation, and otherwise casts slot 0 to
                // ParentIndexInfo.
                this.RaiseExceptionIfNecessary();
                return (ParentIndexInfo)this.results[0];
            }
        }
    }

    public partial class GetPushNotificationSpecCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetPushNotificationSpecCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// Value slot; interpret it together with GetPushNotificationSpecResultSpecified below.
        /// </summary>
        public bool GetPushNotificationSpecResult
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (bool)this.results[0];
            }
        }

        /// <summary>
        /// Presence flag from slot 1; when it is false, treat the value property as absent.
        /// </summary>
        public bool GetPushNotificationSpecResultSpecified
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (bool)this.results[1];
            }
        }
    }

    public partial class GetUserTypeMasterCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetUserTypeMasterCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public TupleOfintintintint Result
        {
            get
            {
                // The guard runs first, then slot 0 is cast to the tuple type.
                this.RaiseExceptionIfNecessary();
                return (TupleOfintintintint)this.results[0];
            }
        }
    }

    public partial class GetLoginPageSpecInfoCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetLoginPageSpecInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public LoginPageSpecificationInfo Result
        {
            get
            {
                // Throws on failure before slot 0 is cast to LoginPageSpecificationInfo.
                this.RaiseExceptionIfNecessary();
                return (LoginPageSpecificationInfo)this.results[0];
            }
        }
    }

    public partial class GetSchoolInfoCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetSchoolInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public SchoolInfo Result
        {
            get
            {
                // Guarded read of the SchoolInfo in slot 0.
                this.RaiseExceptionIfNecessary();
                return (SchoolInfo)this.results[0];
            }
        }
    }

    public partial class GetMobileAppUserDetailsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetMobileAppUserDetailsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public UserDetails Result
        {
            get
            {
                // Guarded read of the UserDetails in slot 0.
                this.RaiseExceptionIfNecessary();
                return (UserDetails)this.results[0];
            }
        }
    }

    public partial class GetOLFLinkForUserCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetOLFLinkForUserCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public string Result
        {
            get
            {
                // Guarded read of the string in slot 0, which can be null on success.
                this.RaiseExceptionIfNecessary();
                return (string)this.results[0];
            }
        }
    }

    /// <summary>
    /// Declared apart from the other delegates but used the same way, as the type of
    /// RegisterUserForPushCompleted.
    /// </summary>
    public delegate void RegisterUserForPushCompletedEventHandler(object sender, RegisterUserForPushCompletedEventArgs e);

    public partial class RegisterUserForPushCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal RegisterUserForPushCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public bool Result
        {
            get
            {
                // Without this check, a failed call would reach the unboxing below with no result
                // to unbox.
                this.RaiseExceptionIfNecessary();
                // Unboxes slot 0 to bool; reached only after the guard confirms success.
                return (bool)this.results[0];
            }
        }
    }

    /// <summary>
    /// Handler type for DeregisterUserForPushCompleted.
    /// </summary>
    public delegate void DeregisterUserForPushCompletedEventHandler(object sender, DeregisterUserForPushCompletedEventArgs e);

    public partial class DeregisterUserForPushCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal DeregisterUserForPushCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public bool Result
        {
            get
            {
                // The same failure guard as registration, applied before the deregistration
                // outcome is unboxed.
                this.RaiseExceptionIfNecessary();
                return (bool)this.results[0];
            }
        }
    }
}
