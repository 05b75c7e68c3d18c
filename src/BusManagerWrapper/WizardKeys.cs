namespace BusManagerWrapper
{
    /// <summary>
    /// Wizard command names. Each value equals its member name, so the constant can be used
    /// wherever the wizard name string is expected.
    /// </summary>
    public class WizardKeys
    {
        // AddDatabase wizard cmd name
        public const string AddDatabase = "AddDatabase";
        //AddMessage wizard cmd name
        public const string AddMessage = "AddMessage";

        //MessageManipulation wizard cmd name
        public const string MessageManipulation = "MessageManipulation";

        //MessageTriggering wizard cmd name
        public const string MessageTriggering = "MessageTriggering";

        //SignalDefaults wizard cmd name
        public const string SignalDefaults = "SignalDefaults";

        //SignalRanges wizard cmd name
        public const string SignalRanges = "SignalRanges";

        //SignalErrors wizard cmd name
        public const string SignalErrors = "SignalErrors";

        //SigManipDynamicSignalValue wizard cmd name
        public const string SigManipDynamicSignalValue = "SigManipDynamicSignalValue";
    }
}
