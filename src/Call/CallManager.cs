using System.Reflection;
using Lorvolin.CA.OutlookIntegration2010.ServiceAgent;
using Lorvolin.CA.OutlookIntegrationDataContracts;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegrationCommon.Call
{
    public delegate void CallControlCommandReceivedEventHandler(CallControlInfo callControlInfo);

    /// <summary>
    /// Sends the user's call commands to the phone system and reports its call states.
    /// </summary>
    public class CallManager
    {
        private readonly PhoneSystemServiceAgent serviceAgent;

        public CallManager(PhoneSystemServiceAgent serviceAgent)
        {
            this.serviceAgent = serviceAgent;
            serviceAgent.CallControlCommandReceived += ServiceAgent_CallControlCommandReceived;
        }

        public event CallControlCommandReceivedEventHandler CallControlCommandReceived;

        public void ParkRetrieve()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            serviceAgent.ParkRetrieve();
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Dials the number from the user's phone and returns the new call's state.
        /// </summary>
        public CallControlInfo MakeCall(string number)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            var callControlInfo = new CallControlInfo { CallId = serviceAgent.MakeCall(number), CallStatus = "Dialing" };
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
            return callControlInfo;
        }

        /// <summary>
        /// Has the phone system play the voice-mail file on the user's phone.
        /// </summary>
        public void PlayVoiceMail(string path)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            serviceAgent.PlayVoiceMail(path);
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        private void ServiceAgent_CallControlCommandReceived(CallControlInfo callControlInfo)
        {
            if (CallControlCommandReceived != null)
            {
                CallControlCommandReceived(callControlInfo);
            }
        }
    }
}
