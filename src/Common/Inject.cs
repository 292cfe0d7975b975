namespace BraroNia.Common
{
    /// <summary>
    /// Takes a dependency from outside, such as the type a factory creates.
    /// </summary>
    public interface Inject<T>
    {
        void Inject(T data);
    }
}
