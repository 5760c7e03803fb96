using System.Collections.Generic;

namespace pelvozo
{
    /// <summary>
    /// Two values compared by value, usable as a grouping or dictionary key.
    /// </summary>
    public class Couple<T1, T2>
    {
        public Couple(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }

        public T1 First { get; private set; }
        public T2 Second { get; private set; }

        public override bool Equals(object obj)
        {
            var other = obj as Couple<T1, T2>;
            return other != null &&
                   EqualityComparer<T1>.Default.Equals(First, other.First) &&
                   EqualityComparer<T2>.Default.Equals(Second, other.Second);
        }

        public override int GetHashCode()
        {
            return EqualityComparer<T1>.Default.GetHashCode(First) * 31 + EqualityComparer<T2>.Default.GetHashCode(Second);
        }
    }
}
