// Stand-in for the maker's product-app panel service (its SDK is not available here): the panel of
// the maker's other apps on the welcome screen. Nothing is drawn; the calls are recorded and logged.
using UnityEngine;

namespace Talmenix.Product
{
    /// <summary>
    /// A plain class (not a MonoBehaviour); the game reaches the one instance through
    /// LazyEasyAccess&lt;BBProductAppControl&gt;.Ins.
    /// </summary>
    public class BBProductAppControl
    {
        /// <summary>
        /// True once Hide has been called.
        /// </summary>
        public bool IsHidden { get; private set; }

        /// <summary>
        /// True once the game has told the panel that the welcome scene is over.
        /// </summary>
        public bool IsWelcomeSceneEnded { get; private set; }

        public void Hide()
        {
            IsHidden = true;
            Debug.Log("[BBProductAppControl] Hide");
        }

        public void EndWelcomeScene()
        {
            IsWelcomeSceneEnded = true;
            Debug.Log("[BBProductAppControl] EndWelcomeScene");
        }
    }
}
