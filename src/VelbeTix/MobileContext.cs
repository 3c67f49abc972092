using SQLite;

namespace VelbeTix
{
    /// <summary>
    /// A school the parent registered on this device, as stored by SchoolInfoDataLayer.
    /// </summary>
    public class MobileContext
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string schoolDBName { get; set; }

        public string schoolName { get; set; }
    }
}
