/*
 * Plain data holder pairing an installation name with a school link, both settable strings.
 */
namespace ParentPlus_Android
{
    public class SylerioSchoolDetails
    {
        public string InstallationName { get; set; }
        public string SchoolLink { get; set; }
    }
}
