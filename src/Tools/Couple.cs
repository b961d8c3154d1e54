/*
 * Pairs two values of any types in settable properties; the parameterless constructor leaves both
 * at their defaults.
 */
namespace Planet.Tools
{
    /// <summary>
    /// A mutable pair.
    /// </summary>
    public class Couple<T1, T2>
    {
        public Couple()
        {
        }

        public Couple(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }

        public T1 First { get; set; }

        public T2 Second { get; set; }
    }
}
