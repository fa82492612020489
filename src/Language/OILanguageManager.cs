using System.Reflection;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegrationCommon.Language
{
    /// <summary>
    /// Switches the captions to the language that the phone system reports.
    /// </summary>
    public static class OILanguageManager
    {
        public delegate void LanguageChangeEventHandler();

        public static event LanguageChangeEventHandler LanguageChanged;

        /// <summary>
        /// Raises LanguageChanged when the language differs from the current one and is known.
        /// </summary>
        public static void ChangeLanguage(string language)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            if (language != OILanguageController.GetInstance.Language && OILanguageController.GetInstance.Load(language))
            {
                if (LanguageChanged != null)
                {
                    LanguageChanged();
                }
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }
    }
}
