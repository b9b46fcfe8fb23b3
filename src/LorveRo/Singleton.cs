namespace LorveRo
{
    /// <summary>
    /// One lazily created instance per type, reached as Singleton&lt;X&gt;.Instance or X.Instance.
    /// Created without locking, so it is meant to be used from a single thread.
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new T();
                }
                return _instance;
            }
        }

        protected Singleton()
        {
        }
    }
}
