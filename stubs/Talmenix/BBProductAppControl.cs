// Stand-in for the maker's product-app panel service (its SDK is not available here): the panel of
// the maker's other apps on the welcome screen. Nothing is drawn; the calls are logged.
using UnityEngine;

namespace Talmenix.Product
{
    /// <summary>
    /// A plain class (not a MonoBehaviour); the game reaches the one instance through
    /// LazyEasyAccess&lt;BBProductAppControl&gt;.Ins.
    /// </summary>
    public class BBProductAppControl
    {
        public void Hide()
        {
            Debug.Log("[BBProductAppControl] Hide");
        }

        public void EndWelcomeScene()
        {
            Debug.Log("[BBProductAppControl] EndWelcomeScene");
        }
    }
}
