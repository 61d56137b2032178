/*
 * Exposes app configuration values as extension methods on AppClass, each reading one fixed key:
 * CodeName reads a string through GetString and the other readers return flags through GetBool.
 * Only IsCodeNameValid adds logic on top of a read.
 */
using UnoCfg;

namespace Talmenix.Uno
{
    public static class UnoConfExtTalmenixEntry
    {
        /// Code Name for HMS CTS
        public static string CodeName(this AppClass app) => app.GetString("code_name");

        /// <summary>
        /// Treats a code name as usable unless it is null or empty, or both starts with "(" and
        /// ends with ")"; for example "(unset)" gives false while "abc" gives true.
        /// </summary>
        public static bool IsCodeNameValid(this AppClass app)
        {
            string codeName = app.CodeName();
            // The empty check must stay first: the short-circuiting || keeps StartsWith from
            // running on a null code name.
            return !(string.IsNullOrEmpty(app.CodeName())
                     || (codeName.StartsWith("(") && codeName.EndsWith(")")));
        }

        /// HasAd
        public static bool HasAd(this AppClass app) => app.GetBool("has_ad");

        /// IsForKids
        public static bool IsForKids(this AppClass app) => app.GetBool("is_for_kids");

        /// 是否接入 UGame
        public static bool UGameEnabled(this AppClass app) => app.GetBool("enable_ugame");

        /// 是否接入IAP
        public static bool IAPEnabled(this AppClass app) => app.GetBool("enable_iap");

        /// 是否接入华为支付
        public static bool HuaweiPayEnabled(this AppClass app) =>
            app.GetBool("enable_huawei_pay");

        /// Talk2Kiki Activity 小游戏
        public static bool IsTalk2KikiLittleGame(this AppClass app) =>
            app.GetBool("talk2kiki_little_game");

        /// MV Player
        public static bool OnlineMvPlayerEnabled(this AppClass app) =>
            app.GetBool("enable_online_mv_player");

        /// Youtube Video
        public static bool YoutubeVideoEnabled(this AppClass app) =>
            app.GetBool("enable_youtube_video");

        /// 是否接入Google 家庭专区
        [System.Obsolete("谷歌不再有家庭专区了")]
        public static bool IsFamilyCategory(this AppClass app) => app.GetBool("is_family_category");

        public static bool IsNotUnoAudio(this AppClass app) => app.GetBool("is_not_uno_audio");

        /// <summary>
        /// The config key is disable_am_zh_to_zht, which differs from the method name, so a rename
        /// on either side must keep the key string unchanged.
        /// </summary>
        public static bool DisableAudioMasterZh2Zht(this AppClass app) =>
            app.GetBool("disable_am_zh_to_zht");
    }
}
