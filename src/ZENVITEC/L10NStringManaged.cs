/*
 * Extends L10NString with an internal, overridable reference count. The constructors pass the key
 * and text to the base and use empty strings for any that are omitted.
 */
namespace ZENVITEC
{
    public class L10NStringManaged : L10NString
    {
        public L10NStringManaged() : base(string.Empty, string.Empty)
        {
        }

        public L10NStringManaged(string key) : base(key, string.Empty)
        {
        }

        public L10NStringManaged(string key, string str) : base(key, str)
        {
        }

        internal virtual int refCount { get; set; }
    }
}
