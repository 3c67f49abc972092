namespace VelbeTix
{
    /// <summary>
    /// Base of the service classes: the tag to report back and the screen to report to.
    /// A caller that is not an iCyteRixervice (an adapter asking for an image) leaves
    /// serviceDelegate null; only the synchronous calls may be used from there.
    /// </summary>
    public class CyteRixervice
    {
        protected ServiceTag tag;

        internal iCyteRixervice serviceDelegate;

        public CyteRixervice(ServiceTag tag, object serviceDelegate)
        {
            this.tag = tag;
            this.serviceDelegate = serviceDelegate as iCyteRixervice;
        }
    }
}
