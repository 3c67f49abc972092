// Stand-in for the school's AdministrativeService.svc: e-mail, messages, calendar, newsfeed details, links and files, directory, groups, restrictions.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using VelbeTix;

namespace SchoolStandIn
{
    public class AdministrativeServiceHandlers : Handlers
    {
        const int StaffType = 1, ContactType = 3;

        public AdministrativeServiceHandlers(School school) : base(school)
        {
        }

        /// <summary>The e-mail address of a parent account (the user's, else one made from the login).</summary>
        string Address(JObject account)
        {
            var user = UserOf(account);
            return (string)user["Email"] ?? user["UserLoginID"] + "@parents.tormeto.example.org";
        }

        string NameOfAddress(string address)
        {
            var staff = S.Rows("Staff").FirstOrDefault(s => string.Equals((string)s["Email"], address, StringComparison.OrdinalIgnoreCase));
            var user = S.Rows("Users").FirstOrDefault(u => string.Equals((string)u["Email"], address, StringComparison.OrdinalIgnoreCase));
            return (string)staff?["Name"] ?? (string)user?["UserFullName"] ?? address;
        }

        IEnumerable<JObject> Mail(ApplicationContext context)
        {
            var account = Account(context);
            var me = account == null ? null : Address(account);
            return S.Rows("Emails").Where(e => me != null && string.Equals((string)e["OwnerEmail"], me, StringComparison.OrdinalIgnoreCase));
        }

        static string Folder(string category)
        {
            return category != null && category.StartsWith("Draft", StringComparison.OrdinalIgnoreCase) ? "Drafts" : category;
        }

        public EmailDetailsInfo GetEmailList(string category, ApplicationContext context)
        {
            return new EmailDetailsInfo { EmailReceipientList = All<EmailRecipientListDetail>(Mail(context).Where(e => string.Equals((string)e["Folder"], Folder(category), StringComparison.OrdinalIgnoreCase)).OrderByDescending(e => (DateTime)e["LastModifiedOn"])) };
        }

        public EmailInfo GetEmailDetails(int emailId, ApplicationContext context)
        {
            var mail = Mail(context).FirstOrDefault(e => (int)e["EmailID"] == emailId);
            if (mail == null)
            {
                return null;
            }
            mail["EmailStatus"] = 1;
            return Make<EmailInfo>(mail);
        }

        IEnumerable<JObject> StaffFor(JObject account, bool isTeacher)
        {
            if (account == null)
            {
                return Enumerable.Empty<JObject>();
            }
            var kids = account["Students"].Select(k => (long)k).ToList();
            var teachers = S.Rows("Sections").Where(s => s["Students"].Any(k => kids.Contains((long)k))).Select(s => (int)s["TeacherId"]).ToList();
            return ForSchool("Staff", (string)account["SchoolCode"]).Where(s => isTeacher ? teachers.Contains((int)s["StaffId"]) : (string)s["Role"] == "Administrator");
        }

        public EmailAddressList[] GetEmailRecipients(bool isTeacher, ApplicationContext context)
        {
            return StaffFor(Account(context), isTeacher).Select(s => new EmailAddressList { EmailAddress = (string)s["Email"], Name = (string)s["Name"], RecipientId = (int)s["StaffId"], RecipientTypeId = StaffType }).ToArray();
        }

        /// <summary>Puts a copy in the sender's Sent folder and in each recipient's Inbox; a draft with the same id is dropped.</summary>
        public bool SendEmail(EmailInfo email, EmailRecipientsInfo[] recipients, ApplicationContext context)
        {
            var account = Account(context);
            if (account == null || email == null || recipients == null || recipients.Length == 0)
            {
                return false;
            }
            var me = Address(account);
            Func<string, string> list = type => string.Join(";", recipients.Where(r => string.Equals(r.RecipientSentType, type, StringComparison.OrdinalIgnoreCase)).Select(r => r.RecipientEmailAddress));
            string to = list("TO"), cc = list("CC"), bcc = list("BCC");
            DropDraft(email, me);
            var now = DateTime.Now;
            var sent = new JObject
            {
                ["OwnerEmail"] = me, ["Folder"] = "Sent", ["Subject"] = email.Subject, ["MessageBody"] = email.MessageBody, ["FromEmailAddress"] = me, ["ToEmailAddress"] = to, ["CcEmailAddress"] = cc, ["BccEmailAddress"] = bcc,
                ["SenderName"] = string.Join(", ", recipients.Select(r => NameOfAddress(r.RecipientEmailAddress))), ["PostedOn"] = now, ["LastModifiedOn"] = now, ["EmailStatus"] = 1, ["Attachments"] = JArray.FromObject(email.Attachments ?? new EmailAttachmentInfo[0])
            };
            S.Add("Emails", sent, "EmailID");
            foreach (var address in recipients.Select(r => r.RecipientEmailAddress).Distinct())
            {
                var copy = (JObject)sent.DeepClone();
                copy["OwnerEmail"] = address;
                copy["Folder"] = "Inbox";
                copy["SenderName"] = (string)UserOf(account)["UserFullName"];
                copy["EmailStatus"] = 0;
                copy["RecipientID"] = account["APRecordID"];
                copy["CreatedByUserType"] = ContactType;
                copy["BccEmailAddress"] = "";
                S.Add("Emails", copy, "EmailID");
            }
            return true;
        }

        void DropDraft(EmailInfo email, string me)
        {
            var draft = S.Rows("Emails").FirstOrDefault(e => email.EmailID != 0 && (int)e["EmailID"] == email.EmailID && (string)e["OwnerEmail"] == me && (string)e["Folder"] == "Drafts");
            draft?.Remove();
        }

        public bool SaveEmailDraft(EmailInfo email, ApplicationContext context)
        {
            var account = Account(context);
            if (account == null || email == null)
            {
                return false;
            }
            var me = Address(account);
            DropDraft(email, me);
            var row = School.From(email);
            row["OwnerEmail"] = me;
            row["Folder"] = "Drafts";
            row["FromEmailAddress"] = me;
            row["IsDraft"] = true;
            row["SenderName"] = string.IsNullOrEmpty(email.ToEmailAddress) ? "(no recipient)" : email.ToEmailAddress;
            row["PostedOn"] = row["LastModifiedOn"] = DateTime.Now;
            row["EmailStatus"] = 1;
            if (email.EmailID != 0 && !S.Rows("Emails", "EmailID", email.EmailID).Any())
            {
                S.Table("Emails").Add(row);
            }
            else
            {
                S.Add("Emails", row, "EmailID");
            }
            return true;
        }

        public bool DeleteEmail(int emailId, ApplicationContext context)
        {
            var mail = Mail(context).FirstOrDefault(e => (int)e["EmailID"] == emailId);
            mail?.Remove();
            return mail != null;
        }

        public bool DeleteEmails(int[] emailIds, ApplicationContext context)
        {
            var mails = Mail(context).Where(e => emailIds != null && emailIds.Contains((int)e["EmailID"])).ToList();
            mails.ForEach(m => m.Remove());
            return mails.Count > 0;
        }

        public string GetEmailUnreadCount(ApplicationContext context)
        {
            return Mail(context).Count(e => (string)e["Folder"] == "Inbox" && (int)e["EmailStatus"] == 0).ToString();
        }

        /// <summary>A person key for messages: "CONTACT:501" or "STAFF:12".</summary>
        static string Key(string type, object id)
        {
            return type + ":" + id;
        }

        string Me(ApplicationContext context)
        {
            var account = Account(context);
            return account == null ? "" : Key("CONTACT", account["APRecordID"]);
        }

        IEnumerable<JObject> MessagesOf(string me)
        {
            return S.Rows("Messages").Where(m => !m["DeletedFor"].Any(d => (string)d == me) && ((string)m["From"] == me || m["Recipients"].Any(r => (string)r["Key"] == me)));
        }

        public UserMessageInfo GetMessages(ApplicationContext context)
        {
            var me = Me(context);
            return new UserMessageInfo
            {
                Messages = MessagesOf(me).OrderByDescending(m => (DateTime)m["PostedDate"]).Select(m =>
                {
                    bool received = (string)m["From"] != me;
                    return Make<MessageInfo>(new
                    {
                        MessageId = (int)m["MessageId"], Subject = (string)m["Subject"], PostedDate = (DateTime)m["PostedDate"], IsReceived = received,
                        Name = received ? (string)m["FromName"] : string.Join(", ", m["Recipients"].Select(r => (string)r["Name"])), IsRead = !received || m["ReadBy"].Any(r => (string)r == me)
                    });
                }).ToArray()
            };
        }

        public MessageDetailsInfo GetMessageDetails(int messageId, ApplicationContext context)
        {
            var me = Me(context);
            var m = MessagesOf(me).FirstOrDefault(x => (int)x["MessageId"] == messageId);
            if (m == null)
            {
                return null;
            }
            if (!m["ReadBy"].Any(r => (string)r == me))
            {
                ((JArray)m["ReadBy"]).Add(me);
            }
            var from = ((string)m["From"]).Split(':');
            return Make<MessageDetailsInfo>(new
            {
                MessageId = messageId,
                Subject = (string)m["Subject"],
                MessageDescription = (string)m["MessageDescription"],
                MessageFrom = (string)m["FromName"],
                UserName = (string)m["FromUserName"],
                Recipients = string.Join(", ", m["Recipients"].Select(r => (string)r["Name"])),
                PostedOn = ((DateTime)m["PostedDate"]).ToString("MM/dd/yyyy hh:mm tt"),
                CreatedByUserId = int.Parse(from[1]),
                CreatedByUserType = from[0] == "STAFF" ? StaffType : ContactType,
                OriginalMsgId = (int?)m["OriginalMsgId"] ?? 0
            });
        }

        public MessageRecipientsList[] GetMessageRecipients(bool isTeacher, ApplicationContext context)
        {
            return StaffFor(Account(context), isTeacher).Select(s => Make<MessageRecipientsList>(new { RecipientID = (int)s["StaffId"], RecipientName = (string)s["Name"], RecipientTypeID = StaffType })).ToArray();
        }

        JObject Person(int type, int id)
        {
            if (type == StaffType)
            {
                var s = S.Row("Staff", "StaffId", id);
                return s == null ? null : new JObject { ["Key"] = Key("STAFF", id), ["Name"] = s["Name"] };
            }
            var a = S.Row("Accounts", "APRecordID", id);
            return a == null ? null : new JObject { ["Key"] = Key("CONTACT", id), ["Name"] = UserOf(a)["UserFullName"] };
        }

        bool Post(ApplicationContext context, string subject, string body, IEnumerable<JObject> recipients, int original)
        {
            var account = Account(context);
            var to = recipients.Where(r => r != null).ToList();
            if (account == null || to.Count == 0)
            {
                return false;
            }
            var user = UserOf(account);
            S.Add("Messages", new JObject
            {
                ["Subject"] = subject, ["MessageDescription"] = body, ["From"] = Me(context), ["FromName"] = user["UserFullName"], ["FromUserName"] = user["Email"] ?? user["UserLoginID"],
                ["PostedDate"] = DateTime.Now, ["OriginalMsgId"] = original, ["Recipients"] = new JArray(to), ["ReadBy"] = new JArray(), ["DeletedFor"] = new JArray()
            }, "MessageId");
            return true;
        }

        public bool AddNewMessage(NewMessageInfo message, ApplicationContext context)
        {
            return message != null && message.RecipientList != null && Post(context, message.Subject, message.Message, message.RecipientList.Select(r => Person(r.RecipientTypeID == 0 ? StaffType : r.RecipientTypeID, r.RecipientID)), 0);
        }

        /// <summary>A reply goes to the sender of the original message (OriginalMsgId, else MessageId).</summary>
        public bool SendReplyMessage(MessageDetailsInfo message, ApplicationContext context)
        {
            if (message == null)
            {
                return false;
            }
            var original = S.Row("Messages", "MessageId", message.OriginalMsgId != 0 ? message.OriginalMsgId : message.MessageId);
            var to = original == null ? Person(message.CreatedByUserType, message.CreatedByUserId) : new JObject { ["Key"] = original["From"], ["Name"] = original["FromName"] };
            return Post(context, message.Subject, message.MessageDescription, new[] { to }, original == null ? 0 : (int)original["MessageId"]);
        }

        bool DeleteFor(ApplicationContext context, int messageId, bool sent)
        {
            var me = Me(context);
            var m = MessagesOf(me).FirstOrDefault(x => (int)x["MessageId"] == messageId && ((string)x["From"] == me) == sent);
            if (m == null)
            {
                return false;
            }
            ((JArray)m["DeletedFor"]).Add(me);
            return true;
        }

        public bool DeleteSentMessage(int messageId, ApplicationContext context)
        {
            return DeleteFor(context, messageId, true);
        }

        public bool DeleteReceivedMessage(int messageId, ApplicationContext context)
        {
            return DeleteFor(context, messageId, false);
        }

        /// <summary>The events the parent sees from a month before to two months after the date.</summary>
        public CalendarEventsInfo[] GetCalendarEventsForParent(DateTime date, ApplicationContext context)
        {
            var account = Account(context);
            DateTime from = new DateTime(date.Year, date.Month, 1).AddMonths(-1), to = from.AddMonths(3);
            return All<CalendarEventsInfo>(S.Rows("CalendarEvents").Where(e => Visible(e, account) && (DateTime)e["EndDate"] >= from && (DateTime)e["StartDate"] < to).OrderBy(e => (DateTime)e["StartDate"]));
        }

        public NewCalendarEventInfo[] GetGroupCalendarEvents(int groupId)
        {
            var group = S.Row("Groups", "CustomGroupID", groupId);
            return group == null ? new NewCalendarEventInfo[0] : All<NewCalendarEventInfo>(group["Events"] ?? new JArray());
        }

        /// <summary>Detail rows of an announcement, alert or class announcement: "From" with the sender, then its links.</summary>
        public InDetailInfo[] GetNotificationAlertDetails(int alertId)
        {
            var row = S.Row("Announcements", "AnnouncementId", alertId) ?? S.Row("Alerts", "AlertId", alertId)
                ?? S.Rows("Sections").SelectMany(s => s["ClassAnnouncements"] ?? new JArray()).Cast<JObject>().FirstOrDefault(a => (int)a["AnnouncementId"] == alertId);
            if (row == null)
            {
                return new InDetailInfo[0];
            }
            var rows = new List<InDetailInfo> { new InDetailInfo { Title = "From", Description = (string)row["From"] ?? "School office" } };
            rows.AddRange(All<InDetailInfo>(row["Links"] ?? new JArray()));
            return rows.ToArray();
        }

        public LabelAndTagsInfo[] GetLinksAndFilesFolders(ApplicationContext context)
        {
            return All<LabelAndTagsInfo>(ForSchool("LinkFolders", (string)SchoolOf(context)?["SchoolCode"]));
        }

        public SectionClassLinksNFiles[] GetLinksAndFilesDetails(int? folderId, ApplicationContext context)
        {
            return All<SectionClassLinksNFiles>(ForSchool("LinksAndFiles", (string)SchoolOf(context)?["SchoolCode"]).Where(l => (int?)l["FolderId"] == folderId));
        }

        public SectionClassFileInfo GetFileDetailsById(int fileId)
        {
            var row = S.Rows("LinksAndFiles").FirstOrDefault(l => (int)l["ID"] == fileId && !(bool)l["IsLink"]);
            return row == null || FileBytes((string)row["StorageFileName"]) == null ? null : Make<SectionClassFileInfo>(row);
        }

        public byte[] DownloadFile(string storageFileName)
        {
            return FileBytes(storageFileName) ?? new byte[0];
        }

        public byte[] DownloadEmailAttachment(string fileName)
        {
            return FileBytes(fileName) ?? new byte[0];
        }

        static readonly Dictionary<ApplicationEnumsUserType, string[]> Fields = new Dictionary<ApplicationEnumsUserType, string[]>
        {
            [ApplicationEnumsUserType.STAFF] = new[] { "Title", "E-Mail", "Phone" },
            [ApplicationEnumsUserType.CONTACT] = new[] { "E-Mail", "Phone", "Address" },
            [ApplicationEnumsUserType.STUDENT] = new[] { "Grade", "Homeroom" }
        };

        public DirectoryFieldInfo[] GetItemDescriptionForDirectory(ApplicationEnumsUserType userType)
        {
            return Fields[userType].Select(f => new DirectoryFieldInfo { FieldName = f }).ToArray();
        }

        /// <summary>People of the school of that type whose name contains searchName, sorted by name.</summary>
        public DirectoryPagedInfo GetDirectoryInfo(ApplicationEnumsUserType userType, string searchName, ApplicationContext context)
        {
            var code = (string)SchoolOf(context)?["SchoolCode"];
            IEnumerable<DirectoryInfo> people;
            if (userType == ApplicationEnumsUserType.STAFF)
            {
                people = ForSchool("Staff", code).Select(s => Person((long)s["StaffId"], (string)s["Guid"], (string)s["Name"], (string)s["Title"], (string)s["Email"], (string)s["Phone"]));
            }
            else if (userType == ApplicationEnumsUserType.CONTACT)
            {
                people = ForSchool("Accounts", code).Select(a => new { a, u = UserOf(a) }).Select(x => Person((int)x.a["APRecordID"], (string)x.a["UserGUID"], (string)x.u["UserFullName"], (string)x.u["Email"], (string)x.u["Phone"], (string)x.u["Address"]));
            }
            else
            {
                people = ForSchool("Students", code).Select(s => Person((long)s["StudentID"], (string)s["Guid"], s["FirstName"] + " " + s["LastName"], "Grade " + s["GradeLevelId"], (string)s["Homeroom"]));
            }
            return new DirectoryPagedInfo { Directory = people.Where(p => string.IsNullOrEmpty(searchName) || p.Name.IndexOf(searchName.Trim(), StringComparison.OrdinalIgnoreCase) >= 0).OrderBy(p => p.Name).ToArray() };
        }

        static DirectoryInfo Person(long id, string guid, string name, params string[] items)
        {
            Func<int, string> item = i => i < items.Length ? items[i] ?? "" : "";
            return new DirectoryInfo { ID = id, Guid = guid, Name = name, Item1 = item(0), Item2 = item(1), Item3 = item(2), Item4 = item(3), Item5 = item(4), Item6 = item(5) };
        }

        public PortalSpecificationInfo[] GetPortalSpecificationsByGroup(ApplicationContext context, string[] specificationGroups)
        {
            return All<PortalSpecificationInfo>(ForSchool("PortalSpecifications", (string)SchoolOf(context)?["SchoolCode"]).Where(p => specificationGroups == null || specificationGroups.Contains((string)p["SpecificationGroup"])));
        }

        JObject AccountOfUser(int userId, ApplicationContext context)
        {
            return S.Row("Accounts", "APRecordID", userId) ?? S.Row("Accounts", "UserID", userId) ?? Account(context);
        }

        CustomGroupInfo Group(JObject g, JObject account)
        {
            var row = (JObject)g.DeepClone();
            row["IsGroupHead"] = g["Heads"].Any(h => (int)h == (int)account["APRecordID"]);
            return Make<CustomGroupInfo>(row);
        }

        /// <summary>The parent's own groups (those it heads or is a member of).</summary>
        public CustomGroupInfo[] GetCustomGroupsByHead(int userId, ApplicationContext context)
        {
            var account = AccountOfUser(userId, context);
            return account == null ? new CustomGroupInfo[0] : ForSchool("Groups", (string)account["SchoolCode"]).Where(g => g["Heads"].Any(h => (int)h == (int)account["APRecordID"]) || g["Members"].Any(m => (string)m["Type"] != "STUDENT" && (long)m["Id"] == (int)account["APRecordID"])).Select(g => Group(g, account)).ToArray();
        }

        public CustomGroupInfo[] GetCustomGroupForStudent(long studentId, ApplicationContext context)
        {
            var account = Account(context);
            return account == null ? new CustomGroupInfo[0] : S.Rows("Groups").Where(g => g["Members"].Any(m => (string)m["Type"] == "STUDENT" && (long)m["Id"] == studentId)).Select(g => Group(g, account)).ToArray();
        }

        public void GetCustomGroupHeadsByUserID(int userId, ApplicationContext context, out bool GetCustomGroupHeadsByUserIDResult)
        {
            var account = AccountOfUser(userId, context);
            GetCustomGroupHeadsByUserIDResult = account != null && S.Rows("Groups").Any(g => InGroup(g, account) || g["Heads"].Any(h => (int)h == (int)account["APRecordID"]));
        }

        public CustomGroupSummaryInfo GetGroupSummary(int groupId)
        {
            var g = S.Row("Groups", "CustomGroupID", groupId);
            return new CustomGroupSummaryInfo { Summary = (string)g?["Summary"] ?? "" };
        }

        public CustomGroupAlertNNotificationInfo[] GetGroupAlertNNotification(int groupId)
        {
            return All<CustomGroupAlertNNotificationInfo>(S.Row("Groups", "CustomGroupID", groupId)?["Posts"] ?? new JArray());
        }

        public CustomGroupLinkAndFilesInfo[] GetGroupFileNLinks(int groupId, int? labelTagId)
        {
            var res = S.Row("Groups", "CustomGroupID", groupId)?["Resources"] ?? new JArray();
            return All<CustomGroupLinkAndFilesInfo>(res.Where(r => labelTagId == null || (int?)r["LabelTagID"] == labelTagId));
        }

        public CustomGroupMemberInfo[] GetCustomGroupMembersByGroup(int groupId)
        {
            return All<CustomGroupMemberInfo>((S.Row("Groups", "CustomGroupID", groupId)?["Members"] ?? new JArray()).Select(m => new JObject { ["APID"] = m["Id"].ToString(), ["MemberName"] = m["MemberName"], ["Type"] = m["Type"] }));
        }

        /// <summary>No restriction record: null.</summary>
        public ReportCardAndScorePermissionInfo GetRestrictionListMemberById(int apRecordId, int studentId)
        {
            return Make<ReportCardAndScorePermissionInfo>(S.Rows("Restrictions").FirstOrDefault(r => (int)r["APRecordID"] == apRecordId && (long)r["StudentId"] == studentId));
        }

        public ScheduleRotationInfo[] GetScheduleRotationsBasedOnPermissions(ApplicationContext context)
        {
            return All<ScheduleRotationInfo>(ForSchool("Rotations", (string)SchoolOf(context)?["SchoolCode"]));
        }

        /// <summary>Whether the address (or user name) belongs to someone who can receive mail and messages.</summary>
        public void CanReply(string emailAddress, out bool CanReplyResult)
        {
            Func<JToken, bool> named = t => string.Equals((string)t, emailAddress, StringComparison.OrdinalIgnoreCase);
            var staff = S.Rows("Staff").FirstOrDefault(s => named(s["Email"]) || named(s["Name"]));
            var user = S.Rows("Users").FirstOrDefault(u => named(u["Email"]) || named(u["UserLoginID"]));
            CanReplyResult = staff != null ? (bool?)staff["CanReceive"] ?? true : user != null;
        }
    }
}
