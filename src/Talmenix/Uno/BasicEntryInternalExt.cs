namespace Talmenix.Uno
{
    public static class BasicEntryInternalExt
    {
        /// <summary>
        /// True when the app runs in Chinese (simplified or traditional), where the app-store
        /// update path is not used.
        /// </summary>
        public static bool IsChineseInternational(this BasicEntry entry)
        {
            string language = entry.GetLanguage();
            return language == "zh" || language == "zht";
        }
    }
}
