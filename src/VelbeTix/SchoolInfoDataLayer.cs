using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using ParentPlus_Android;
using SQLite;

namespace VelbeTix
{
    /// <summary>
    /// The device's SQLite database of registered schools and of each user's push-notification
    /// preference, kept in the app's files folder.
    /// </summary>
    public class SchoolInfoDataLayer
    {
        public class SchoolInfoOnLoginDB
        {
            [PrimaryKey, AutoIncrement]
            public int Id { get; set; }

            public string InstallationName { get; set; }

            public string SchoolLink { get; set; }
        }

        public class PushUserPreferenceDB
        {
            [PrimaryKey, AutoIncrement]
            public int Id { get; set; }

            public string Username { get; set; }

            public string SchoolCode { get; set; }

            public string DistrictCode { get; set; }

            public bool Preference { get; set; }
        }

        readonly SQLiteConnection db;

        public SchoolInfoDataLayer()
        {
            // The database has a fixed file name in the app's files folder, so every instance
            // opens the same database.
            db = new SQLiteConnection(Path.Combine(Application.Context.FilesDir.AbsolutePath, "SchoolInfo.db3"));
            // sqlite-net's CreateTable creates a missing table and adds columns new to the class,
            // keeping existing rows. It runs on every construction.
            db.CreateTable<MobileContext>();
            db.CreateTable<SchoolInfoOnLoginDB>();
            db.CreateTable<PushUserPreferenceDB>();
        }

        public TableQuery<MobileContext> getSchoolContext()
        {
            return db.Table<MobileContext>();
        }

        public void AddSchoolContext(MobileContext context)
        {
            try
            {
                db.Insert(context);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        public TableQuery<SchoolInfoOnLoginDB> GetSchoolInfoOnLoginDetails()
        {
            return db.Table<SchoolInfoOnLoginDB>();
        }

        public List<PushUserPreferenceDB> GetPushUserPreferences()
        {
            // ToList reads the rows now. The two TableQuery getters query only when enumerated.
            return db.Table<PushUserPreferenceDB>().ToList();
        }

        public void AddPushUserPreference(List<PushUserPreferenceDB> preferences)
        {
            try
            {
                // Failures are logged and swallowed, so the caller cannot tell whether the rows
                // were written. InsertAll fills in each new Id.
                db.InsertAll(preferences);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        public void UpdatePushUserPreference(List<PushUserPreferenceDB> preferences)
        {
            try
            {
                // UpdateAll matches rows by Id, so the preferences must carry Ids read from the
                // table. An unknown Id updates no row.
                db.UpdateAll(preferences);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
