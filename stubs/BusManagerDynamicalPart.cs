// Stand-in for the host application's BusManagerDynamicalPart library: the replay and
// dynamic-message interfaces the host hands to the plug-in. Only the members src/ calls.
namespace BusManagerDynamicalPart
{
    /// <summary>Replay settings of one controller, as the host reads them.</summary>
    public interface IReplaySettings
    {
        string ControllerID { get; set; }
        string FilterID { get; set; }
        bool TriggerOnSignal { get; set; }
        string TriggerWholeVarPath { get; set; }
        string TriggerType { get; set; }
        double TriggerValue { get; set; }
        bool TriggerEdge { get; set; }
        double TriggerLevel { get; set; }
        string CSVFilePath { get; set; }
        double GeneralInterval { get; set; }
        bool GeneralAutoRepeat { get; set; }
        string General_RepeatType { get; set; }
        int GeneralPasses { get; set; }
        string GeneralStopEvent { get; set; }
        double GeneralLevel { get; set; }
        bool General_Activate { get; set; }
    }

    /// <summary>The host's replay component: takes the frames of a trace for one controller.</summary>
    public interface ICanReplay
    {
        bool ReplayMessages(string bstrControllerId, string bstrStartPathFreeRawMessages, string bstrSDFFilePath,
            IReplaySettings a_IReplaySettings, string[] arrMessages, int nMessageCount, bool bIsFinished);
        void Activate(string bstrControllerId, bool bActivate);
    }

    /// <summary>Properties of a message that the host creates dynamically.</summary>
    public interface ICanMessageProperty
    {
    }

    /// <summary>The host's dynamic message component.</summary>
    public interface IDynamicCanMessage
    {
        string GetStartPathFreeRawMessages(string a_ControllerName);
        bool CreateMessage(string bstrStartPathFreeRawMessages, string bstrSDFName,
            ICanMessageProperty a_ICanMessageProp, bool IsTXMessage, out string bstrFreeRawMessagesPath);
        bool DeleteMessage(string bstrFreeRawMessagesPath, string bstrSDFName, bool IsTXMessage);
    }

    /// <summary>
    /// The host's dynamic message component: keeps each message it is asked to create under a
    /// free raw message path below the given start path, per SDF, until it is deleted.
    /// </summary>
    public class DynamicCanMessageHost : IDynamicCanMessage
    {
        public readonly System.Collections.Generic.Dictionary<string, ICanMessageProperty> Messages =
            new System.Collections.Generic.Dictionary<string, ICanMessageProperty>();

        public string GetStartPathFreeRawMessages(string a_ControllerName)
        {
            throw new System.NotSupportedException("The plug-in answers this call itself.");
        }

        public bool CreateMessage(string bstrStartPathFreeRawMessages, string bstrSDFName,
            ICanMessageProperty a_ICanMessageProp, bool IsTXMessage, out string bstrFreeRawMessagesPath)
        {
            int n = 0;
            do { bstrFreeRawMessagesPath = bstrStartPathFreeRawMessages + "/" + (IsTXMessage ? "TX" : "RX") + "_Raw" + n++; }
            while (Messages.ContainsKey(bstrSDFName + "|" + bstrFreeRawMessagesPath));
            Messages[bstrSDFName + "|" + bstrFreeRawMessagesPath] = a_ICanMessageProp;
            return true;
        }

        public bool DeleteMessage(string bstrFreeRawMessagesPath, string bstrSDFName, bool IsTXMessage)
        {
            return Messages.Remove(bstrSDFName + "|" + bstrFreeRawMessagesPath);
        }
    }
}
