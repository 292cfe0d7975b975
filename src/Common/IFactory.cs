namespace BraroNia.Common
{
    /// <summary>
    /// Creates a T from constructor arguments.
    /// </summary>
    public interface IFactory<T>
    {
        T Create(params object[] data);
    }
}
