namespace WelbeVel.Common.Api
{
    /// <summary>
    /// Marker for classes that offer bitwise operations.
    /// </summary>
    public interface IBitwise
    {
    }

    /// <summary>
    /// Bitwise operations on values of type T.
    /// </summary>
    public interface IBitwise<T>
    {
        T Not(T value);
        T Or(T value1, T value2);
        T And(T value1, T value2);
        T Xor(T value1, T value2);
    }
}
