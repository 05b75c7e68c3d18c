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
}
