namespace Talmenix.Uno
{
    /// <summary>
    /// One shared instance of a plain class, created on first use.
    /// </summary>
    /// <typeparam name="T">A class with a parameterless constructor.</typeparam>
    public static class LazyEasyAccess<T> where T : class, new()
    {
        private static T _ins;

        public static T Ins
        {
            get
            {
                if (_ins == null)
                {
                    _ins = new T();
                }
                return _ins;
            }
        }
    }
}
