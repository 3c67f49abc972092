/*
 * Carries the Service attribute but holds no state; its constructor and OnBind both have empty
 * bodies.
 */
using Android.App;
using Android.Content;
using Android.Widget;
using Java.Lang;
using ParentPlus_Android.Adapter;


namespace ParentPlus_Android
{
    [Service]
    public class directoryDownload
    {
      
        public directoryDownload()
        { 
        }
        public void OnBind()
        {
        }
    }
}
