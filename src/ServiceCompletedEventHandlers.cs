using System.CodeDom.Compiler;

[GeneratedCode("wsdl", "4.8.3928.0")]
public delegate void ActivateAndInactivateStaffUsersCompletedEventHandler(object sender, ActivateAndInactivateStaffUsersCompletedEventArgs e);

[GeneratedCode("wsdl", "4.8.3928.0")]
public delegate void AddAnnouncementEmailCompletedEventHandler(object sender, AddAnnouncementEmailCompletedEventArgs e);

[GeneratedCode("wsdl", "4.8.3928.0")]
public delegate void AddCoursesToCourseGroupCompletedEventHandler(object sender, AddCoursesToCourseGroupCompletedEventArgs e);

[GeneratedCode("wsdl", "4.8.3928.0")]
public delegate void AddEditDeleteCourseCatalogCompletedEventHandler(object sender, AddEditDeleteCourseCatalogCompletedEventArgs e);

[GeneratedCode("wsdl", "4.8.3928.0")]
public delegate void AddEditDeleteCourseRequestCourseGroupCompletedEventHandler(object sender, AddEditDeleteCourseRequestCourseGroupCompletedEventArgs e);

[GeneratedCode("wsdl", "4.8.3928.0")]
public delegate void AddEditDeleteCourseRequestFormCompletedEventHandler(object sender, AddEditDeleteCourseRequestFormCompletedEventArgs e);

[GeneratedCode("wsdl", "4.8.3928.0")]
public delegate void AddEditDeleteCourseRequestFormSectionCompletedEventHandler(object sender, AddEditDeleteCourseRequestFormSectionCompletedEventArgs e);

[GeneratedCode("wsdl", "4.8.3928.0")]
public delegate void AddEmailReadStatusCompletedEventHandler(object sender, AddEmailReadStatusCompletedEventArgs e);

[GeneratedCode("wsdl", "4.8.3928.0")]
public delegate void AddMessageReadStatusCompletedEventHandler(object sender, AddMessageReadStatusCompletedEventArgs e);

[GeneratedCode("wsdl", "4.8.3928.0")]
public delegate void AddNewAnnouncementCompletedEventHandler(object sender, AddNewAnnouncementCompletedEventArgs e);

[GeneratedCode("wsdl", "4.8.3928.0")]
public delegate void AddNewMessageCompletedEventHandler(object sender, AddNewMessageCompletedEventArgs e);
