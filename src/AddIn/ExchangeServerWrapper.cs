using System;
using System.Reflection;
using Microsoft.Office.Interop.Outlook;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegration2010.AddIn
{
    /// <summary>
    /// A class that convert email address type.
    /// </summary>
    public class ExchangeServerWrapper
    {
        #region Field

        /// <summary>
        /// Only addresses of this type are converted; any other type is returned unchanged.
        /// </summary>
        private const string EXCHANGESERVER = "EX";
        private const string MAPI = "MAPI";
        private const string GETEXCHANGEUSER = "GetExchangeUser";
        private const string GETEXCHANGEDISTRIBUTIONLIST = "GetExchangeDistributionList";
        private const string PRIMARYSMTPADDRESS = "PrimarySmtpAddress";

        /// <summary>
        /// Eagerly created single instance; the private constructor stops other instances from
        /// being made.
        /// </summary>
        private static readonly ExchangeServerWrapper instance = new ExchangeServerWrapper();
        #endregion
        
        #region Constructor
        /// <summary>
        /// Private constructor to prevent use.
        /// </summary>
        private ExchangeServerWrapper()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }
        #endregion
        
        #region Properties
        /// <summary>
        /// Gets instance of current class.
        /// </summary>
        public static ExchangeServerWrapper Instance
        {
            get
            {
                return instance;
            }
        }
        #endregion
        
        #region Public method

        /// <summary>
        /// Convert email address type from Exchange to SMTP.
        /// </summary>
        /// <param name="application"> An instance of Outlook.Application object.</param>
        /// <param name="emailAddressType">The email address type.</param>
        /// <param name="emailAddress">The emailAddress convert from.</param>
        /// <returns>the email address.</returns>
        public string ConvertToSMTP(_Application application, string emailAddressType, string emailAddress)
        {
            try
            {
                if (application != null && emailAddressType == EXCHANGESERVER)
                {
                    Recipient mailboxRecipient = application.GetNamespace(MAPI).CreateRecipient(emailAddress);
                    if (mailboxRecipient.Resolve())
                    {
                        string smtpAddress = GetSMTPAddress(mailboxRecipient.AddressEntry);
                        if (!string.IsNullOrEmpty(smtpAddress))
                        {
                            return smtpAddress;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Error(MethodBase.GetCurrentMethod(), e.Message, e);
            }
            
            return emailAddress;
        }
        #endregion

        #region Private method

        /// <summary>
        /// Return SMTPAddress corresponding to AddressEntry.
        /// </summary>
        /// <param name="addressEntry">Information about an address entry in the address lists available in a session.</param>
        /// <returns>SMTPAddress corresponding to AddressEntry.</returns>
        private static string GetSMTPAddress(AddressEntry addressEntry)
        {
            if (addressEntry != null)
            {
                string methodName = GetUserInfoMethodName(addressEntry.AddressEntryUserType);
                object userInfo = addressEntry.GetType().InvokeMember(methodName, BindingFlags.InvokeMethod, null, addressEntry, null);
                if (userInfo != null)
                {
                    try
                    {
                        DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
                        // A null property value makes ToString throw; the exception reaches
                        // ConvertToSMTP, which logs it and falls back.
                        return userInfo.GetType().InvokeMember(PRIMARYSMTPADDRESS, BindingFlags.GetProperty, null, userInfo, null).ToString();
                    }
                    finally
                    {
                        // The COM object from the accessor is released on both the success path
                        // and the exception path.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(userInfo);
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Get user info method name.
        /// </summary>
        /// <param name="userType">User address entry type.</param>
        /// <returns>Name of the method.</returns>
        /// <remarks>Any exception happen should be handled by the caller.</remarks>
        private static string GetUserInfoMethodName(OlAddressEntryUserType userType)
        {
            string methodName = string.Empty;
            if (userType == OlAddressEntryUserType.olExchangeUserAddressEntry)
            {
                methodName = GETEXCHANGEUSER;
            }
            else
            {
                methodName = GETEXCHANGEDISTRIBUTIONLIST;
            }
            return methodName;
        }
        #endregion
    }
}
