#pragma warning disable 1591

using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;


/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
public delegate void saveSendCalendarEmailNotificationCompletedEventHandler(object sender, saveSendCalendarEmailNotificationCompletedEventArgs e);

#pragma warning restore 1591
