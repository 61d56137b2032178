using UnityEngine;

namespace Talmenix.Soda
{
    /// <summary>
    /// The framework's app start-up calls.
    /// </summary>
    public static class AppInit
    {
        public static void EndWelcome()
        {
            Debug.Log("[AppInit] EndWelcome");
        }
    }
}
