/*
 * Wraps the outcome of asynchronous service calls so that a completion handler can read a typed
 * result. Each class keeps the raw result array and passes the error, cancellation flag and caller
 * state to AsyncCompletedEventArgs. The classes sit outside any namespace and are partial, and
 * their constructors are internal, so only code in this assembly creates them, usually from an
 * InvokeCompletedEventArgs inside a completion callback. A handler reads Result, which rethrows
 * any failure or cancellation before it unboxes or casts element 0 of the array. Twelve of the
 * classes yield a bool, one yields an array of quiz records and one yields a string.
 */
using System;
using System.ComponentModel;

public partial class ActivateAndInactivateStaffUsersCompletedEventArgs : AsyncCompletedEventArgs
{
    /// <summary>
    /// Response values in the order the service returned them; only element 0, the operation's
    /// return value, is ever read. The constructor stores the caller's array by reference and does
    /// not copy it.
    /// </summary>
    private object[] results;

    /// <summary>
    /// The base class exposes exception, cancelled and userState as Error, Cancelled and UserState.
    /// The array is not checked for null or length here, so a bad array only shows up when Result
    /// is read.
    /// </summary>
    internal ActivateAndInactivateStaffUsersCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
    {
        this.results = results;
    }

    public bool Result
    {
        get
        {
            // RaiseExceptionIfNecessary throws InvalidOperationException when the call was
            // cancelled, and TargetInvocationException wrapping Error when the call failed. A
            // handler that reads Result without first testing Error therefore gets an exception
            // rather than a default false. The check also runs before the array is touched.
            this.RaiseExceptionIfNecessary();
            // Unboxing needs element 0 to be a boxed bool: a null there throws
            // NullReferenceException, and any other type throws InvalidCastException.
            return (bool)this.results[0];
        }
    }
}

public partial class AddAnnouncementEmailCompletedEventArgs : AsyncCompletedEventArgs
{
    /// <summary>
    /// Same layout as the class above; only the class name and the operation it reports on differ.
    /// </summary>
    private object[] results;

    internal AddAnnouncementEmailCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
    {
        this.results = results;
    }

    public bool Result
    {
        get
        {
            this.RaiseExceptionIfNecessary();
            return (bool)this.results[0];
        }
    }
}

public partial class AddCoursesToCourseGroupCompletedEventArgs : AsyncCompletedEventArgs
{
    private object[] results;

    internal AddCoursesToCourseGroupCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
    {
        this.results = results;
    }

    public bool Result
    {
        get
        {
            this.RaiseExceptionIfNecessary();
            return (bool)this.results[0];
        }
    }
}

public partial class AddEditDeleteCourseCatalogCompletedEventArgs : AsyncCompletedEventArgs
{
    /// <summary>
    /// Like every bool-returning class in this file, it has no way to carry detail beyond true or
    /// false; failure detail travels only through Error.
    /// </summary>
    private object[] results;

    internal AddEditDeleteCourseCatalogCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
    {
        this.results = results;
    }

    public bool Result
    {
        get
        {
            this.RaiseExceptionIfNecessary();
            return (bool)this.results[0];
        }
    }
}

public partial class AddEditDeleteCourseRequestCourseGroupCompletedEventArgs : AsyncCompletedEventArgs
{
    private object[] results;

    internal AddEditDeleteCourseRequestCourseGroupCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
    {
        this.results = results;
    }

    public bool Result
    {
        get
        {
            this.RaiseExceptionIfNecessary();
            return (bool)this.results[0];
        }
    }
}

public partial class AddEditDeleteCourseRequestFormCompletedEventArgs : AsyncCompletedEventArgs
{
    private object[] results;

    internal AddEditDeleteCourseRequestFormCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
    {
        this.results = results;
    }

    public bool Result
    {
        get
        {
            this.RaiseExceptionIfNecessary();
            return (bool)this.results[0];
        }
    }
}

public partial class AddEditDeleteCourseRequestFormSectionCompletedEventArgs : AsyncCompletedEventArgs
{
    /// <summary>
    /// The constructor and getter follow the same order as the other classes: store the array, then
    /// check for failure before any cast.
    /// </summary>
    private object[] results;

    internal AddEditDeleteCourseRequestFormSectionCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
    {
        this.results = results;
    }

    public bool Result
    {
        get
        {
            this.RaiseExceptionIfNecessary();
            return (bool)this.results[0];
        }
    }
}

public partial class AddEmailReadStatusCompletedEventArgs : AsyncCompletedEventArgs
{
    private object[] results;

    internal AddEmailReadStatusCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
    {
        this.results = results;
    }

    public bool Result
    {
        get
        {
            this.RaiseExceptionIfNecessary();
            return (bool)this.results[0];
        }
    }
}

public partial class AddMessageReadStatusCompletedEventArgs : AsyncCompletedEventArgs
{
    private object[] results;

    internal AddMessageReadStatusCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
    {
        this.results = results;
    }

    public bool Result
    {
        get
        {
            this.RaiseExceptionIfNecessary();
            return (bool)this.results[0];
        }
    }
}

public partial class AddNewAnnouncementCompletedEventArgs : AsyncCompletedEventArgs
{
    private object[] results;

    internal AddNewAnnouncementCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
    {
        this.results = results;
    }

    public bool Result
    {
        get
        {
            this.RaiseExceptionIfNecessary();
            return (bool)this.results[0];
        }
    }
}

public partial class AddNewMessageCompletedEventArgs : AsyncCompletedEventArgs
{
    private object[] results;

    internal AddNewMessageCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
    {
        this.results = results;
    }

    public bool Result
    {
        get
        {
            this.RaiseExceptionIfNecessary();
            return (bool)this.results[0];
        }
    }
}

public partial class saveSendCalendarEmailNotificationCompletedEventArgs : AsyncCompletedEventArgs
{
    /// <summary>
    /// The lower-case first letter is part of the type name, and handlers must refer to it exactly
    /// as written.
    /// </summary>
    private object[] results;

    internal saveSendCalendarEmailNotificationCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
    {
        this.results = results;
    }

    public bool Result
    {
        get
        {
            // Reading Result on a cancelled call throws here, so a handler should test Cancelled
            // first when cancellation is expected.
            this.RaiseExceptionIfNecessary();
            return (bool)this.results[0];
        }
    }
}

public partial class GetAllQuizActivityforClassCompletedEventArgs : AsyncCompletedEventArgs
{
    private object[] results;

    internal GetAllQuizActivityforClassCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
    {
        this.results = results;
    }

    /// <summary>
    /// The type is qualified with VelbeTix because these classes are outside any namespace and this
    /// file imports only System and System.ComponentModel.
    /// </summary>
    public VelbeTix.QuizMasterInfo[] Result
    {
        get
        {
            this.RaiseExceptionIfNecessary();
            // This is a reference cast, so a null element 0 yields a null array rather than an
            // exception; handlers must tell null apart from an empty array.
            return (VelbeTix.QuizMasterInfo[])this.results[0];
        }
    }
}

public partial class GetQuestionByQuestionIDCompletedEventArgs : AsyncCompletedEventArgs
{
    private object[] results;

    internal GetQuestionByQuestionIDCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
    {
        this.results = results;
    }

    public string Result
    {
        get
        {
            this.RaiseExceptionIfNecessary();
            // Failure check first, then the cast; a null element 0 comes back as a null string
            // rather than an empty one.
            return (string)this.results[0];
        }
    }
}
