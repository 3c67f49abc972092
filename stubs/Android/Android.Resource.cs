// Stand-in for Android.Resource (Mono.Android): the framework's own resource ids the app names.
namespace Android
{
    public sealed partial class Resource
    {
        public sealed class Layout
        {
            public const int SimpleListItem1 = 17367043;
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
        }

        public sealed class Id
        {
            public const int Text1 = 16908308;
            public const int Content = 16908290;
        }
    }
}
