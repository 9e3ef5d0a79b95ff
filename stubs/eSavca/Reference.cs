// Stand-in for the maker's library (eSavca): a live reference made of a getter and an optional setter.
using System;

namespace eSavca.Reference
{
    /// <summary>Reads its getter on every Value read; writes go through the setter (ignored without one).</summary>
    public class Ref<T>
    {
        private readonly Func<T> _getter;
        private readonly Action<T> _setter;

        public Ref(Func<T> getter)
        {
            _getter = getter;
        }

        public Ref(Func<T> getter, Action<T> setter)
        {
            _getter = getter;
            _setter = setter;
        }

        public T Value
        {
            get { return _getter(); }
            set
            {
                if (_setter != null)
                    _setter(value);
            }
        }
    }
}
