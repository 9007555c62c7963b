namespace WelbeVel.Common.Api
{
    /// <summary>
    /// Creates instances of T by a type description.
    /// </summary>
    public interface IFactory<T>
    {
        T Get(string description, params object[] objects);
    }
}
