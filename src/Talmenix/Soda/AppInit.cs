using UnityEngine;

namespace Talmenix.Soda
{
    /// <summary>
    /// The app's start-up state as the framework keeps it.
    /// </summary>
    public static class AppInit
    {
        /// <summary>
        /// True once the player has left the welcome screen.
        /// </summary>
        public static bool IsWelcomeEnded { get; private set; }

        public static void EndWelcome()
        {
            IsWelcomeEnded = true;
            Debug.Log("[AppInit] EndWelcome");
        }
    }
}
