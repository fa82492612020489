/*
 * Reads a single named header out of a mail item's raw transport headers, through one shared
 * instance created when the type is first used.
 */
using System;
using Microsoft.Office.Interop.Outlook;
using Lorvolin.CA.OutlookIntegration2010.GetConfigParameters;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegration2010.Helper
{
    public class ExtendedMapiHelper
    {
        private static readonly ExtendedMapiHelper instance = new ExtendedMapiHelper();

        public static ExtendedMapiHelper Instance
        {
            get { return instance; }
        }

        public string ReadMessageHeader(_MailItem mailItem, string header)
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            try
            {
                // Returns an empty string in each of these cases: the config flag is "1", the item
                // is null, the header name is empty, the header text is empty, the name is not
                // found, or an exception is caught and logged.
                if (GetConfigParamters.GetOutlookMailControlFlag() != "1")
                {
                    if (mailItem != null && !string.IsNullOrEmpty(header))
                    {
                        // initialize with the proper transport headers property tag
                        var headerVal = mailItem.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x007D001E") as string;
                        if (!string.IsNullOrEmpty(headerVal))
                        {
                            // Matching is ordinal and takes the first place the name appears
                            // anywhere in the header text. Example: for "X-Mailer: Abc\r\nTo: ..."
                            // and the header "X-Mailer", the index is 0. Adding 8 plus 1 skips the
                            // name and colon, leaving " Abc\r\nTo: ...". The first CRLF piece is "
                            // Abc", and Trim returns "Abc".
                            var index = headerVal.IndexOf(header, StringComparison.Ordinal);
                            if (index != -1)
                            {
                                var leftoverHeaders = headerVal.Substring(index + header.Length + 1);
                                headerVal = leftoverHeaders.Split(
                                    new[] { "\r\n" }, StringSplitOptions.None)[0];

                                DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
                                return headerVal.Trim();
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                ErrorLog.Instance.Error(System.Reflection.MethodBase.GetCurrentMethod(), e.Message);
            }

            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
            return string.Empty;
        }
    }
}
