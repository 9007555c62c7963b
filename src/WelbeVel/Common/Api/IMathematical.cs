namespace WelbeVel.Common.Api
{
    /// <summary>
    /// The four arithmetic operations that Calculate chooses between.
    /// </summary>
    public enum MathematicalOperator
    {
        Add,
        Subtract,
        Multiply,
        Divide
    }

    /// <summary>
    /// Marker for classes that offer arithmetic.
    /// </summary>
    public interface IMathematical
    {
    }

    /// <summary>
    /// Arithmetic on values of type T, one method per operation or by operator.
    /// </summary>
    public interface IMathematical<T>
    {
        T Add(T value1, T value2);
        T Subtract(T value1, T value2);
        T Multiply(T value1, T value2);
        T Divide(T value1, T value2);
        T Calculate(MathematicalOperator type, T value1, T value2);
    }
}
