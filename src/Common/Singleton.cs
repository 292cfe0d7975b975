namespace BraroNia.Common
{
    using System;

    /// <summary>
    /// One lazily created instance per T, made through its parameterless constructor, public or not.
    /// </summary>
    public class Singleton<T> where T : class
    {
        private static readonly Lazy<T> instance = new Lazy<T>(() => (T)Activator.CreateInstance(typeof(T), true));

        public static T Instance => instance.Value;
    }
}
