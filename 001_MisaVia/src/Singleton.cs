namespace MisaVia
{
    /// <summary>
    /// One shared instance per type. Instance creates it on first use; Init runs Initialise once.
    /// </summary>
    public abstract class Singleton<T> where T : Singleton<T>, new()
    {
        #region Variables
        private static readonly object mLock = new object();
        private static T mInstance;
        private bool mInitialised;
        #endregion

        #region Getter/Setter
        public static T Instance
        {
            get
            {
                lock (mLock)
                {
                    if (mInstance == null)
                        mInstance = new T();
                    return mInstance;
                }
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Runs Initialise the first time it is called; later calls do nothing.
        /// </summary>
        public void Init()
        {
            lock (mLock)
            {
                if (mInitialised)
                    return;
                mInitialised = true;
            }
            Initialise();
        }

        protected virtual void Initialise()
        {
        }
        #endregion
    }
}
