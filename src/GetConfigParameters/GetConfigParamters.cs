using System;
using System.Configuration;
using System.Reflection;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegration2010.GetConfigParameters
{
    /// <summary>
    /// Reads the add-in's own settings from its .dll.config.
    /// </summary>
    public static class GetConfigParamters
    {
        private const string OutlookMailControlFlag = "OutlookMailControlFlag";

        /// <summary>
        /// Returns the OutlookMailControlFlag value, or an empty string when it cannot be read.
        /// </summary>
        public static string GetOutlookMailControlFlag()
        {
            try
            {
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(typeof(GetConfigParamters).Assembly.Location);
                KeyValueConfigurationElement setting = configuration.AppSettings.Settings[OutlookMailControlFlag];
                if (setting != null)
                {
                    return setting.Value;
                }
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Error(MethodBase.GetCurrentMethod(), e.Message, e);
            }
            return string.Empty;
        }
    }
}
