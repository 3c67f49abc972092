/*
 * Checks the newsfeed screens against the server's seeded rows: items reached from the drawer, a
 * home tile with three tabs, item details with a link and an attachment, and an empty tab. Each
 * test starts through Home, which signs in as parent1 behind the licence and taps tv_skip. The one
 * test that edits Server.State does so before Home. Assertions match quoted text in Screen, where
 * a #n suffix picks one of several views that share an id.
 */
using Android.StandIn;
using Xunit;

namespace ParentPlus.Tests
{
    public class NewsfeedTests : AppTest
    {
        void Home()
        {
            SignInBehindLicence("parent1", "secret1");
            Phone.Tap("tv_skip");
        }

        [Fact]
        public void DrawerNewsfeedListsAnnouncementsAlertsAndNotifications()
        {
            Home();
            Phone.Tap("btn_menuopen");
            Phone.Group("nav_expandableList", 4);
            Assert.Contains("== SchoolAnnouncements ==", Screen);
            Assert.Contains("dynamicheader TextView \"School Announcements, Notifications and Alerts\"", Screen);
            Assert.Contains("title_txt_gs_selectclass#0 TextView \"Welcome back\"", Screen);
            Assert.Contains("title_txt_gs_selectclass#2 TextView \"Snow day\"", Screen);
            Assert.Contains("title_txt_gs_selectclass#3 TextView \"Report cards posted\"", Screen);
            // Lower school picnic must stay out of the drawer list even though the other three
            // items appear in it.
            Assert.DoesNotContain("Lower school picnic", Screen);
        }

        [Fact]
        public void HomeTileOpensTabsOfTheirOwnItems()
        {
            Home();
            // RL3#0 opens the first tab and each later tap switches tab. Every step checks that
            // the previous tab's item is gone, so Snow day shows only after alertbtn and Report
            // cards posted only after notifbtn.
            Phone.Tap("RL3#0");
            Assert.Contains("\"Science fair\"", Screen);
            Assert.DoesNotContain("Snow day", Screen);
            Phone.Tap("alertbtn");
            Assert.Contains("\"Snow day\"", Screen);
            Assert.DoesNotContain("Science fair", Screen);
            Phone.Tap("notifbtn");
            Assert.Contains("\"Report cards posted\"", Screen);
            Assert.DoesNotContain("Snow day", Screen);
        }

        [Fact]
        public void ItemDetailsShowSenderAndALinkThatOpens()
        {
            Home();
            Phone.Tap("RL3#0");
            Phone.Tap("title_txt_gs_selectclass#0");
            Assert.Contains("Title TextView \"Helen Ross\"", Screen);
            Assert.Contains("\"School calendar\"", Screen);
            Phone.Tap("download");
            // Phone.Outside gathers what left the app, and this form of Assert.Contains passes if
            // any entry holds the calendar link.
            Assert.Contains(Phone.Outside, o => o.Contains("http://127.0.0.1/tormeto/calendar"));
        }

        [Fact]
        public void AttachmentDownloadsAndOpensThenASecondDownloadFindsIt()
        {
            Home();
            Phone.Tap("RL3#0");
            Phone.Tap("title_txt_gs_selectclass#1");
            Assert.Contains("lastcharacterids TextView \"yet to download\"", Screen);
            // The first tap downloads and opens the file, which turns the status to Found. The
            // second tap then meets the same name and shows the duplicate-file message instead.
            Phone.Tap("lastcharacterids");
            Assert.Contains(Phone.Outside, o => o.Contains("f-science-fair.pdf"));
            Assert.Contains("lastcharacterids TextView \"Found\"", Screen);
            Phone.Tap("lastcharacterids");
            Assert.Contains("There is already a file with the same name in this device.", Screen);
        }

        [Fact]
        public void EmptyTabShowsNothingToDisplay()
        {
            // Removing the Alerts row with AlertId 12 leaves the notifbtn tab empty. The change is
            // made before Home so it is in place before the app shows anything.
            Server.State.Row("Alerts", "AlertId", 12).Remove();
            Home();
            Phone.Tap("RL3#0");
            Phone.Tap("notifbtn");
            Assert.Contains("There is nothing to display.", Screen);
        }
    }
}
