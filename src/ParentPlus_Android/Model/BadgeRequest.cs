/*
 * Groups the platform, school code and user name into one request object.
 */
namespace ParentPlus_Android.Model
{
    public class BadgeRequest
    {

        public string Platform { get; set; }
        public string SchoolCode { get; set; }
        public string UserName { get; set; }
    }
}
