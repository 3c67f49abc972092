// Stand-in for Java.Net (Mono.Android): the namespace the app imports; URL as its one type.
namespace Java.Net
{
    public class URL : Java.Lang.Object
    {
        readonly string spec;

        public URL(string spec)
        {
            this.spec = spec;
        }

        public override string ToString() => spec;
    }
}
