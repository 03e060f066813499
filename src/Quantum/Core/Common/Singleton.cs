namespace Quantum.Core.Common
{
    /// <summary>
    /// A plain class with one lazily constructed instance.
    /// </summary>
    public class Singleton<T> where T : new()
    {
        private static T instance;

        public static T getInstance()
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
}
