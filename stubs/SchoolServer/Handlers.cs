// Stand-in for the school's service implementations: base of the per-service handler classes (one per proxy, named <Service>Handlers), with the look-ups they share.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using VelbeTix;

namespace SchoolStandIn
{
    public abstract class Handlers
    {
        protected readonly School S;

        protected Handlers(School school)
        {
            S = school;
        }

        /// <summary>Builds a data contract from an anonymous object or row (through JSON, which also sets its Specified flags).</summary>
        protected static T Make<T>(object o)
        {
            return o == null ? default(T) : School.To<T>(o as JToken ?? School.From(o));
        }

        protected static T[] All<T>(IEnumerable<JToken> rows)
        {
            return School.To<T>(rows);
        }

        protected JObject SchoolByCode(string code)
        {
            return S.Rows("Schools").FirstOrDefault(s => string.Equals((string)s["SchoolCode"], code, StringComparison.OrdinalIgnoreCase));
        }

        protected JObject User(string login)
        {
            return S.Rows("Users").FirstOrDefault(u => string.Equals((string)u["UserLoginID"], login, StringComparison.OrdinalIgnoreCase));
        }

        protected JObject AccountByGuid(string guid)
        {
            return S.Row("Accounts", "UserGUID", guid);
        }

        /// <summary>The account (a user at one school) a request context names, by APRecordId, else UserId.</summary>
        protected JObject Account(ApplicationContext c)
        {
            if (c == null)
            {
                return null;
            }
            return (c.APRecordId != 0 ? S.Row("Accounts", "APRecordID", c.APRecordId) : null) ?? (c.UserId != 0 ? S.Row("Accounts", "UserID", c.UserId) : null);
        }

        protected JObject UserOf(JObject account)
        {
            return account == null ? null : User((string)account["UserLoginID"]);
        }

        protected IEnumerable<JObject> Children(JObject account)
        {
            return account == null ? Enumerable.Empty<JObject>() : account["Students"].Select(id => S.Row("Students", "StudentID", id)).Where(s => s != null);
        }

        /// <summary>The student a request names (its id, else the context's selected student).</summary>
        protected long StudentId(ApplicationContext c, long id = 0)
        {
            return id != 0 ? id : c == null ? 0 : c.SelectedStudentId;
        }

        /// <summary>Rows of a table for a school (rows without SchoolCode belong to every school).</summary>
        protected IEnumerable<JObject> ForSchool(string table, string schoolCode)
        {
            return S.Rows(table).Where(r => r["SchoolCode"] == null || (string)r["SchoolCode"] == schoolCode);
        }

        protected JObject SchoolOf(ApplicationContext c)
        {
            return S.Row("Schools", "SchoolId", c == null ? 0 : c.SchoolId);
        }

        /// <summary>Whether a row reaches a parent: its SchoolCode (if any) is the account's, and its StudentIds / APRecordIDs (if any) name one of the children / the account.</summary>
        protected static bool Visible(JObject row, JObject account, IEnumerable<JObject> kids)
        {
            return (row["SchoolCode"] == null || (string)row["SchoolCode"] == (string)account["SchoolCode"])
                && (row["StudentIds"] == null || row["StudentIds"].Any(id => kids.Any(k => (long)k["StudentID"] == (long)id)))
                && (row["APRecordIDs"] == null || row["APRecordIDs"].Any(id => (int)id == (int)account["APRecordID"]));
        }

        protected bool Visible(JObject row, JObject account)
        {
            return account != null && Visible(row, account, Children(account).ToList());
        }

        /// <summary>Whether the account or one of its children is a member of a group.</summary>
        protected bool InGroup(JObject group, JObject account)
        {
            var kids = account["Students"].Select(k => (long)k).ToList();
            return group["Members"].Any(m => ((string)m["Type"] == "STUDENT" && kids.Contains((long)m["Id"])) || ((string)m["Type"] != "STUDENT" && (long)m["Id"] == (int)account["APRecordID"]));
        }

        protected MobileServiceContext MobileContext(JObject school)
        {
            if (school == null)
            {
                return null;
            }
            var m = Make<MobileServiceContext>(new { SchoolId = (int)school["SchoolId"], YearId = (int)school["YearId"], ConnectionString = (string)school["SchoolCode"], HasParentPortalLicense = true, HasStudentPortalLincense = true, HasTeacherPortalLicense = true });
            m.ParentMobileAppLicense = false;
            return m;
        }

        /// <summary>The bytes of a stored file: its text content.</summary>
        protected byte[] FileBytes(string storageFileName)
        {
            var f = S.Row("Files", "StorageFileName", storageFileName?.TrimStart('/'));
            return f == null ? null : Encoding.UTF8.GetBytes((string)f["Content"] ?? "");
        }
    }
}
