using System.Linq;
using Android.StandIn;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ParentPlus.Tests
{
    public class EmailTests : AppTest
    {
        /// <summary>
        /// Mailbox rows are keyed by OwnerEmail, so one message exists as several rows: the
        /// sender's copy under this address and one copy per recipient address, as
        /// SendNewEmailToAndCc shows.
        /// </summary>
        const string Me = "pat.parker@example.org";

        /// <summary>Signs in as parent1 and opens E-Mail from its Home tile.</summary>
        void OpenEmail()
        {
            SignInBehindLicence("parent1", "secret1");
            Phone.Tap("tv_skip");
            Phone.Tap("RL3#4");
        }

        /// <summary>
        /// Returns the first matching row, or null once the row is gone; with FirstOrDefault a
        /// duplicate would go unnoticed, which is why SaveDraftThenContinueAndSendIt counts rows
        /// with Where and Single instead.
        /// </summary>
        JObject Mail(string owner, string subject)
        {
            return Server.State.Rows("Emails").FirstOrDefault(e => (string)e["OwnerEmail"] == owner && (string)e["Subject"] == subject);
        }

        [Fact]
        public void ReadEmailFromHomeTileMarksItRead()
        {
            OpenEmail();
            Assert.Contains("tab_name TextView \"E-Mail: Inbox\"", Screen);
            Assert.Contains("\"Field trip\"", Screen);
            Phone.Child("elvMain", 0, 0);
            Assert.Contains("Subject TextView \"Algebra II progress\"", Screen);
            Assert.Contains("html: \"Emma is doing very well this quarter.\"", Screen);
            // Opening the detail changes the stored row itself, so the test reads the server
            // rather than the screen to see the status become 1.
            Assert.Equal(1, (int)Mail(Me, "Algebra II progress")["EmailStatus"]);
            Phone.Back();
            // Back on Home, the tile's counter text is expected to read "-".
            Assert.Contains("Noftifications_home#4 TextView \"-\"", Screen);
        }

        [Fact]
        public void AttachmentDownloadsThenOpens()
        {
            OpenEmail();
            Phone.Child("elvMain", 0, 0);
            Phone.Tap("attachImg");
            // The first tap on the file name downloads the attachment and the status reads
            // "Found"; only the second tap hands the file to an outside viewer with the PDF MIME
            // type.
            Phone.Tap("email_file_name");
            Assert.Contains("fileStatus TextView \"Found\"", Screen);
            Phone.Tap("email_file_name");
            Assert.Contains(Phone.Outside, o => o.Contains("f-mail-progress.pdf") && o.Contains("application/pdf"));
        }

        [Fact]
        public void FolderMenuAndSearchNarrowTheList()
        {
            OpenEmail();
            Phone.Type("search_item", "office");
            Assert.Contains("\"Office hours\"", Screen);
            Assert.DoesNotContain("\"Field trip\"", Screen);
            Phone.Tap("emailFilter");
            // Each folder switch changes the tab title, and the search box filters within the
            // folder then shown; typing an empty string restores the full list.
            Phone.Press("Sent Items");
            Assert.Contains("\"E-Mail: Sent items\"", Screen);
            Assert.Contains("\"Question about homework\"", Screen);
            Phone.Type("search_item", "absence");
            Assert.DoesNotContain("\"Question about homework\"", Screen);
            Phone.Type("search_item", "");
            Assert.Contains("\"Question about homework\"", Screen);
            Phone.Tap("emailFilter");
            Phone.Press("Drafts");
            Assert.Contains("\"E-Mail: Drafts\"", Screen);
            Assert.Contains("\"Volunteer sign-up\"", Screen);
            Phone.Type("search_item", "library");
            Assert.DoesNotContain("\"Volunteer sign-up\"", Screen);
            Phone.Type("search_item", "");
            Assert.Contains("\"Volunteer sign-up\"", Screen);

            // Leaves E-Mail through its side menu for Messages, then returns through the Messages
            // screen's own menu, whose view ids differ; group 6 holds both entries.
            Phone.Tap("left_slide_menu");
            Phone.Group("navigation_menu", 6);
            Phone.Child("navigation_menu", 6, 1);
            Assert.Contains("tabName TextView \"Messages: All\"", Screen);
            Phone.Tap("leftMenu");
            Phone.Group("navigationMenu", 6);
            Phone.Child("navigationMenu", 6, 0);
            Assert.Contains("tab_name TextView \"E-Mail: Inbox\"", Screen);
        }

        [Fact]
        public void EmptyFolderShowsNoData()
        {
            // This account's seeded mailbox is empty, so the list shows the no-data text instead
            // of any groups.
            SignInBehindLicence("noemail1", "secret4");
            Phone.Tap("tv_skip");
            Phone.Tap("RL3#4");
            Assert.Contains("\"No data to display.\"", Screen);
        }

        [Fact]
        public void EmailGoneFromServerShowsNoEmailFound()
        {
            OpenEmail();
            // Removing the row after the list has loaded shows that the detail screen fetches the
            // mail again rather than reusing the list's copy; on that failure the app returns to
            // Home, not to the list.
            Mail(Me, "Algebra II progress").Remove();
            Phone.Child("elvMain", 0, 0);
            Assert.Contains("\"No E-Mail Found.\"", Screen);
            Phone.Press("OK");
            Assert.Contains("== HomeActivity ==", Screen);
        }

        [Fact]
        public void DeleteFromDetail()
        {
            OpenEmail();
            // Group 1, child 0 is the "Field trip" mail, as the later assertions confirm.
            Phone.Child("elvMain", 1, 0);
            Phone.Tap("delete_mail_detail");
            Assert.Contains("\"Are you sure you want to delete the E-Mail?\"", Screen);
            Phone.Press("OK");
            Assert.Contains("\"Email deleted successfully\"", Screen);
            // This dialog's button is labelled "Ok", not "OK", and Press must match the label
            // exactly.
            Phone.Press("Ok");
            Assert.DoesNotContain("\"Field trip\"", Screen);
            Assert.Null(Mail(Me, "Field trip"));
        }

        [Fact]
        public void DeleteSeveralInDeleteMode()
        {
            OpenEmail();
            Phone.Tap("delete_mail");
            Phone.Tap("delete_all_btn");
            // Deleting with nothing checked only warns; nothing leaves the server.
            Assert.Contains("\"Please select an E-Mail to delete.\"", Screen);
            Phone.Press("OK");
            // Rows 1 and 2 are "Field trip" and "Office hours"; row 0, "Algebra II progress", must
            // survive.
            Phone.Check("emailcheckbox#1");
            Phone.Check("emailcheckbox#2");
            Phone.Tap("delete_all_btn");
            Assert.Contains("\"Are you sure you want to Delete selected Emails?\"", Screen);
            Phone.Press("Ok");
            Assert.Contains("\"Email deleted successfully\"", Screen);
            Phone.Press("Ok");
            Assert.Contains("\"Algebra II progress\"", Screen);
            Assert.DoesNotContain("\"Office hours\"", Screen);
            Assert.Null(Mail(Me, "Field trip"));
            Assert.Null(Mail(Me, "Office hours"));
        }

        [Fact]
        public void DeleteModeSearchDeletesTheMailShown()
        {
            OpenEmail();
            Phone.Tap("delete_mail");
            Phone.Type("search_item", "office");
            // After filtering, index 0 is the one row shown ("Office hours"), not the unfiltered
            // first row; the NotNull check proves the checkbox maps to the filtered list.
            Phone.Check("emailcheckbox#0");
            Phone.Tap("delete_all_btn");
            Phone.Press("Ok");
            Phone.Press("Ok");
            Assert.Null(Mail(Me, "Office hours"));
            Assert.NotNull(Mail(Me, "Algebra II progress"));
        }

        [Fact]
        public void SendNewEmailToAndCc()
        {
            OpenEmail();
            Phone.Tap("new_mail");
            Phone.Tap("toText");
            Phone.Check("checkBox#1");
            Phone.Tap("lay_Add");
            Phone.Tap("ccText");
            // The Cc picker is switched to the administration list before its row 1 is checked, so
            // To and Cc come from different lists.
            Phone.Tap("lay_administration");
            Phone.Check("checkBox#1");
            Phone.Tap("lay_Add");
            Assert.Contains("to_Address TextView \"m.rivera@tormeto.example.org\"", Screen);
            Assert.Contains("cc_Address TextView \"h.ross@tormeto.example.org\"", Screen);
            Phone.Type("subject_Edit", "Reading list");
            Phone.Type("compose_Edit", "Which books for next term?");
            Phone.Tap("send_Btn");
            Assert.Contains("\"E-Mail: Inbox\"", Screen);
            var sent = Mail(Me, "Reading list");
            // The sender's copy goes to Sent, while each recipient gets an own row; the Cc copy
            // lands in that recipient's Inbox.
            Assert.Equal("Sent", (string)sent["Folder"]);
            Assert.Equal("m.rivera@tormeto.example.org", (string)sent["ToEmailAddress"]);
            Assert.Equal("h.ross@tormeto.example.org", (string)sent["CcEmailAddress"]);
            Assert.Equal("Which books for next term?", (string)Mail("m.rivera@tormeto.example.org", "Reading list")["MessageBody"]);
            Assert.Equal("Inbox", (string)Mail("h.ross@tormeto.example.org", "Reading list")["Folder"]);
            Phone.Tap("emailFilter");
            Phone.Press("Sent Items");
            Assert.Contains("\"Reading list\"", Screen);
        }

        [Fact]
        public void RecipientUncheckedWhileSearchingIsLeftOut()
        {
            OpenEmail();
            Phone.Tap("new_mail");
            Phone.Tap("toText");
            Phone.Check("checkBox#1");
            Phone.Check("checkBox#2");
            Phone.Type("editCoursesSearch", "maria");
            // With the search narrowed to one match, the unindexed checkbox is that row, and Check
            // clears it; only d.chen, checked earlier, stays in To.
            Phone.Check("checkBox");
            Phone.Type("editCoursesSearch", "");
            Phone.Tap("lay_Add");
            Assert.Contains("to_Address TextView \"d.chen@tormeto.example.org\"", Screen);
        }

        [Fact]
        public void ReplyPrefillsSenderAndSubject()
        {
            OpenEmail();
            Phone.Child("elvMain", 0, 0);
            Phone.Tap("replyImg");
            Assert.Contains("to_Address TextView \"m.rivera@tormeto.example.org\"", Screen);
            // Reply fills To with the original sender and prefixes the subject with "RE: ".
            Assert.Contains("subject_Edit EditText \"RE: Algebra II progress\"", Screen);
            Phone.Type("compose_Edit", "Thank you!");
            Phone.Tap("send_Btn");
            var reply = Mail("m.rivera@tormeto.example.org", "RE: Algebra II progress");
            Assert.Equal(Me, (string)reply["FromEmailAddress"]);
            // StartsWith lets the stored body carry more text after what was typed.
            Assert.StartsWith("Thank you!", (string)reply["MessageBody"]);
        }

        [Fact]
        public void SaveDraftThenContinueAndSendIt()
        {
            OpenEmail();
            Phone.Tap("new_mail");
            Phone.Type("subject_Edit", "Bake sale");
            Phone.Type("compose_Edit", "I can bring cookies.");
            Phone.Tap("save_icon");
            Assert.Contains("\"The E - Mail has been saved successfully.\"", Screen);
            // Saving writes a Drafts row on the server at once, before any recipient is chosen.
            Assert.Equal("Drafts", (string)Mail(Me, "Bake sale")["Folder"]);
            Phone.Press("OK");
            Phone.Tap("emailFilter");
            Phone.Press("Drafts");
            // Opening the draft refills the compose fields from the stored row.
            Phone.Child("emailList1", 0, 0);
            Assert.Contains("subject_Edit EditText \"Bake sale\"", Screen);
            Assert.Contains("compose_Edit EditText \"I can bring cookies.\"", Screen);
            Phone.Tap("toText");
            Phone.Check("checkBox#2");
            Phone.Tap("lay_Add");
            Phone.Tap("send_Btn");
            var mine = Server.State.Rows("Emails").Where(e => (string)e["OwnerEmail"] == Me && (string)e["Subject"] == "Bake sale").ToList();
            // Single fails if sending added a Sent row beside the draft instead of replacing it.
            Assert.Equal("Sent", (string)mine.Single()["Folder"]);
            Assert.NotNull(Mail("d.chen@tormeto.example.org", "Bake sale"));
        }

        [Fact]
        public void SendAndSaveNeedTheirFields()
        {
            OpenEmail();
            Phone.Tap("new_mail");
            Phone.Tap("save_icon");
            // Save needs only a subject or content, while Send checks its fields in this order:
            // recipient, subject, content.
            Assert.Contains("\"Please enter the E-Mail Subject Or Content.\"", Screen);
            Phone.Press("OK");
            Phone.Tap("send_Btn");
            Assert.Contains("\"Please select at least one E-Mail Recipient.\"", Screen);
            Phone.Press("OK");
            Phone.Tap("toText");
            // Confirming the picker with nothing checked gives the same recipient warning.
            Phone.Tap("lay_Add");
            Assert.Contains("\"Please select at least one E-Mail Recipient.\"", Screen);
            Phone.Press("OK");
            Phone.Check("checkBox#3");
            Phone.Tap("lay_Add");
            Phone.Tap("send_Btn");
            Assert.Contains("\"Please enter the E-Mail Subject.\"", Screen);
            Phone.Press("OK");
            Phone.Type("subject_Edit", "Hi");
            Phone.Tap("send_Btn");
            Assert.Contains("\"Please enter the E-Mail Content.\"", Screen);
            // No row is stored, since every attempt stopped at a validation message.
            Assert.Null(Mail(Me, "Hi"));
        }
    }
}
