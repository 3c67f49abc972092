/*
 * Exercises the parent's Messages screen by tapping through the drawer and dialogs, then checks
 * both the screen text and the rows the server keeps in Server.State. OpenMessages gives every
 * test the same starting list. Message reads a stored row by subject, so tests can check fields
 * that are never shown on screen, such as ReadBy, DeletedFor, Recipients and OriginalMsgId. List
 * positions such as (0,0) and (1,1) depend on the server's sample messages, and one test expects
 * four stored rows.
 */
using System.Linq;
using Android.StandIn;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ParentPlus.Tests
{
    public class MessageTests : AppTest
    {
        /// <summary>
        /// This is the key the server stores for parent1, checked in the From, ReadBy and
        /// DeletedFor fields.
        /// </summary>
        const string Me = "CONTACT:501";

        /// <summary>Signs in as parent1 and opens Messages from the drawer (E-Mails &amp; Messages, Messages).</summary>
        void OpenMessages()
        {
            SignInBehindLicence("parent1", "secret1");
            Phone.Tap("tv_skip");
            Phone.Tap("btn_menuopen");
            // The group is expanded before its child is picked. Both indexes are drawer positions,
            // so reordering the drawer breaks every test here.
            Phone.Group("nav_expandableList", 6);
            Phone.Child("nav_expandableList", 6, 1);
        }

        JObject Message(string subject)
        {
            // Returns the first stored row with that subject, or null if none exists. The
            // validation test relies on that null to prove nothing was sent.
            return Server.State.Rows("Messages").FirstOrDefault(m => (string)m["Subject"] == subject);
        }

        [Fact]
        public void ReadMessageFromDrawerMarksItRead()
        {
            OpenMessages();
            Assert.Contains("tabName TextView \"Messages: All\"", Screen);
            Assert.Contains("\"Picture day\"", Screen);
            // Position (0,0) is "Great quiz result", from Maria Rivera.
            Phone.Child("messageExpandablelist", 0, 0);
            Assert.Contains("detail_subject TextView \"Great quiz result\"", Screen);
            Assert.Contains("detail_sendfrom TextView \"Maria Rivera\"", Screen);
            Assert.Contains("html: \"Emma scored 18/20 on the quiz.\"", Screen);
            // Opening the message adds Me to the server's ReadBy array.
            Assert.Contains(Me, Message("Great quiz result")["ReadBy"].Select(r => (string)r));
        }

        [Fact]
        public void SearchNarrowsTheList()
        {
            OpenMessages();
            Phone.Type("txt_search", "picture");
            Assert.Contains("\"Picture day\"", Screen);
            Assert.DoesNotContain("\"Great quiz result\"", Screen);
        }

        [Fact]
        public void SendNewMessage()
        {
            OpenMessages();
            Phone.Tap("btn_newmessage");
            Phone.Tap("toBtn");
            // Checkbox 2 is David Chen, who is stored as STAFF:12.
            Phone.Check("checkBox#2");
            Phone.Tap("addBtn");
            Assert.Contains("toReceipients TextView \"David Chen\"", Screen);
            Phone.Type("subject", "Goggles");
            Phone.Type("composeMessage", "Liam has his own.");
            Phone.Tap("send");
            Assert.Contains("note_des#0 TextView \"Goggles\"", Screen);
            var sent = Message("Goggles");
            Assert.Equal(Me, (string)sent["From"]);
            Assert.Equal("STAFF:12", (string)sent["Recipients"].Single()["Key"]);
            Assert.Equal("Liam has his own.", (string)sent["MessageDescription"]);
        }

        [Fact]
        public void RecipientSearchWithNoMatchClearsBackAndARecipientPickedAgainIsSentOnce()
        {
            OpenMessages();
            Phone.Tap("btn_newmessage");
            Phone.Tap("toBtn");
            Phone.Check("checkBox#1");
            Phone.Check("checkBox#2");
            // "zz" matches no recipient, so no checkboxes are listed. Clearing the text brings the
            // list back.
            Phone.Type("searchText", "zz");
            Assert.DoesNotContain("checkBox", Screen);
            Phone.Type("searchText", "");
            Phone.Check("checkBox#1");
            Phone.Tap("addBtn");
            Phone.Type("subject", "Goggles");
            Phone.Type("composeMessage", "Liam has his own.");
            Phone.Tap("send");
            // The keys are sorted so that the stored order does not matter. Exactly two keys prove
            // that the picks made before the search survived, and that picking STAFF:11 again
            // added no duplicate.
            Assert.Equal(new[] { "STAFF:11", "STAFF:12" }, Message("Goggles")["Recipients"].Select(r => (string)r["Key"]).OrderBy(k => k));
        }

        [Fact]
        public void ReplyGoesToTheSender()
        {
            OpenMessages();
            Phone.Child("messageExpandablelist", 0, 0);
            Phone.Tap("reply_message");
            Assert.Contains("toReceipients TextView \"Maria Rivera\"", Screen);
            // A reply copies the subject with a "RE: " prefix and addresses it to the sender.
            Assert.Contains("subject EditText \"RE: Great quiz result\"", Screen);
            Phone.Type("composeMessage", "Thank you");
            Phone.Tap("send");
            Assert.Contains("\"RE: Great quiz result\"", Screen);
            var reply = Message("RE: Great quiz result");
            Assert.Equal("STAFF:11", (string)reply["Recipients"].Single()["Key"]);
            // OriginalMsgId 1 links the reply to "Great quiz result", and STAFF:11 is its sender,
            // Maria Rivera.
            Assert.Equal(1, (int)reply["OriginalMsgId"]);
        }

        [Fact]
        public void ReplyToSenderWhoCannotReceive()
        {
            OpenMessages();
            // Position (1,1) is "Picture day", as the delete test confirms.
            Phone.Child("messageExpandablelist", 1, 1);
            Phone.Tap("reply_message");
            Assert.Contains("\"The sender cannot receive Emails or Messages.\"", Screen);
            Assert.Contains("\"Message: Details\"", Screen);
            // A count of four rows shows that no reply was stored.
            Assert.Equal(4, Server.State.Rows("Messages").Count());
        }

        [Fact]
        public void DeleteReceivedAndSentMessages()
        {
            OpenMessages();
            Phone.Child("messageExpandablelist", 1, 1);
            // Deleting takes a Yes confirmation, then an Ok on the success message.
            Phone.Tap("delete_message");
            Assert.Contains("\"Are you sure you want to delete message?\"", Screen);
            Phone.Press("Yes");
            Assert.Contains("\"Message deleted successfully\"", Screen);
            Phone.Press("Ok");
            Assert.DoesNotContain("\"Picture day\"", Screen);
            // The row is kept on the server, and deletion only adds Me to its DeletedFor array.
            Assert.Contains(Me, Message("Picture day")["DeletedFor"].Select(r => (string)r));
            // After the first delete, position (1,0) still holds "Lab safety goggles", so the
            // second deletion covers the other message.
            Phone.Child("messageExpandablelist", 1, 0);
            Assert.Contains("detail_subject TextView \"Lab safety goggles\"", Screen);
            Phone.Tap("delete_message");
            Phone.Press("Yes");
            Phone.Press("Ok");
            Assert.DoesNotContain("\"Lab safety goggles\"", Screen);
            Assert.Contains(Me, Message("Lab safety goggles")["DeletedFor"].Select(r => (string)r));
        }

        [Fact]
        public void NewMessageNeedsRecipientSubjectAndText()
        {
            OpenMessages();
            Phone.Tap("btn_newmessage");
            // The checks run in a fixed order: a recipient first, then the subject, then the text.
            // Each error dialog is closed with OK before the next step.
            Phone.Tap("send");
            Assert.Contains("\"Please select at least one user.\"", Screen);
            Phone.Press("OK");
            Phone.Tap("toBtn");
            Phone.Tap("addBtn");
            Assert.Contains("\"Please select at least one Recipient.\"", Screen);
            Phone.Press("OK");
            Phone.Check("checkBox#1");
            Phone.Tap("addBtn");
            Phone.Tap("send");
            Assert.Contains("\"Subject is required.\"", Screen);
            Phone.Press("OK");
            Phone.Type("subject", "Hello");
            Phone.Tap("send");
            Assert.Contains("\"Message is required.\"", Screen);
            // A null row proves that the failed send stored nothing.
            Assert.Null(Message("Hello"));
        }
    }
}
