/*
 * Enumerations for the bus manager wrapper: window and sorting modes, filter settings, CAN message
 * fields and directions, menu entries, default choices and tree image indexes. Some combine
 * numerically: a show mode is a window mode plus a sorting mode. Where 0 is Invalid, an unassigned
 * value reads as invalid. Where Invalid is -1, 0 belongs to a real member instead.
 */
namespace BusManagerWrapper
{
    /// <summary>
    /// Image indexes of a monitor filter node, as InitImageList adds them: 37 inactive, 38 active.
    /// </summary>
    public enum BMW_FILTERNODE_IMAGE_INDEX
    {
        BMW_FILTEROFF = 37,
        BMW_FILTERON = 38,
    }

    public enum EActor
    {
        EActor_Invalid = -1,
        EActor_Create = 0,
        EActor_Edit = 1,
    }

    public enum EBMWMode
    {
        EBMW_Invalid = 0,
        /// <summary>
        /// Window modes use the 256 and 512 bits, which leaves the low bits free for a sorting
        /// mode.
        /// </summary>
        EBMW_Static = 256,
        EBMW_Floating = 512,
    }

    public enum EBMWShowMode
    {
        EBMW_Invalid = -1,
        /// <summary>
        /// Each show value is a window mode plus a sorting value: 257 = EBMW_Static 256 +
        /// EBMW_Normal 1, 260 = 256 + EBMW_Hier_Time 4, and 514 = EBMW_Floating 512 +
        /// EBMW_Hier_MsgID 2. Masking with 255 gives back the sorting mode, and masking with 768
        /// gives back the window mode.
        /// </summary>
        EBMW_StaticNormal = 257,
        EBMW_StaticHier_MsgID = 258,
        EBMW_StaticHier_Time = 260,
        EBMW_FloatinNormal = 513,
        EBMW_FloatingHier_MsgID = 514,
        EBMW_FloatingHier_Time = 516,
        /// <summary>
        /// Hidden is 0, so it has no window bit set and is also what an unassigned EBMWShowMode
        /// holds.
        /// </summary>
        EBMW_Hidden = 0,
    }

    public enum EBMWSortingMode
    {
        EBMW_Invalid = 0,
        EBMW_Normal = 1,
        EBMW_Hier_MsgID = 2,
        EBMW_Hier_Time = 4,
    }

    public enum ECANMMRTIMenu
    {
        /// <summary>
        /// These members have no explicit values, so they are numbered 0 to 9 in declaration order,
        /// separators included; inserting or reordering an entry changes every later value.
        /// </summary>
        ConfigureLayoutNames,
        FirstSeparator,
        ConfigureBMSettings,
        GlobalActivateAllFilters,
        GlobalDeactivateAllFilters,
        GlobalDeleteAllFilters,
        GlobalUnfilteredMonitoring,
        CreateGlobalMonitorFilter,
        SecondSeparator,
        CANMMRTIProperties,
    }

    public enum ECANMessageField
    {
        /// <summary>
        /// None is -1, which leaves MsgID at 0 and Ps at 11.
        /// </summary>
        None = -1,
        MsgID,
        Direction,
        DataLen,
        CANUnqiueID,
        MsgData1,
        MsgData2,
        Time,
        Deltatime,
        Dppf,
        Prio,
        Source,
        Ps,
    }

    internal enum ECanMessageData
    {
        /// <summary>
        /// ETime is 0, EDataLength is 5, and EMessageData1 to EMessageData8 run from 6 to 13.
        /// </summary>
        ETime,
        ECanUniqueID,
        ECanExtendedMessage,
        EMsgDirection,
        ECanMessgae,
        EDataLength,
        EMessageData1,
        EMessageData2,
        EMessageData3,
        EMessageData4,
        EMessageData5,
        EMessageData6,
        EMessageData7,
        EMessageData8,
    }

    public enum EControllerMenu
    {
        /// <summary>
        /// Values run from 0 to 11 in declaration order, separators included.
        /// </summary>
        ActivateAllFilters,
        DeactivateAllFilters,
        DeleteAllFilters,
        OpenUnfilteredCANMonitor,
        OpenUnfilteredCANReplay,
        CreateCANMonitorFilter,
        Firstseparator,
        ShowAllMessages,
        ShowOnlyTXMessages,
        ShowOnlyRXMessages,
        SecondSeparator,
        AddDatabase,
    }

    public enum EFilterMode
    {
        EFilterMode_Invalid = 0,
        EFilterMode_Pass = 1,
        EFilterMode_Blocking = 2,
    }

    public enum EFilterStatus
    {
        EFilterStatus_Invalid = -1,
        /// <summary>
        /// Activate is 0, so default(EFilterStatus) and an unassigned field read as Activate, not
        /// as EFilterStatus_Invalid.
        /// </summary>
        EFilterStatus_Activate = 0,
        EFilterStatus_DeActivate = 1,
    }

    public enum EFilterType
    {
        EFilterType_Invalid = -1,
        EFilterType_Message = 0,
        EFilterType_Range = 1,
        EFilterType_Node = 2,
    }

    public enum EInitiator
    {
        INVALID_INITIATOR = -1,
        CONTROLDESKUSER = 0,
    }

    public enum EMessageDirection
    {
        EInvalidMessage = 0,
        ERXmessage = 1,
        ETXMessage = 2,
        /// <summary>
        /// ERXTXMessage 3 equals ERXmessage 1 | ETXMessage 2 as bits, but EAllMessages 4 is a
        /// separate value, not a combination.
        /// </summary>
        ERXTXMessage = 3,
        EAllMessages = 4,
    }

    public enum EMessageSignalType
    {
        EInvalidType = -1,
        ENormalSignal = 0,
        EModeManager = 1,
        EModeDependentSignal = 2,
    }

    public enum ESDDefaultValue
    {
        Invalid = 0,
        Physical = 1,
        Raw = 2,
    }

    public enum ESDDefaults
    {
        Invalid = 0,
        DefaultToZero = 1,
        DefaultFromDBC = 2,
        DefaultUserDefined = 3,
    }

    public enum ESEErrorDefaultsTo
    {
        Invalid = 0,
        NoError = 1,
        ErrorFromDBC = 2,
        ErrorUserDefined = 3,
    }

    public enum ESMChooseDynamicSignal
    {
        Invalid = 0,
        All = 1,
        None = 2,
        Selected = 3,
    }

    public enum ESMDynamicSignalDefaultsTo
    {
        Invalid = 0,
        AllToZero = 1,
        UserDefined = 2,
    }

    public enum ESMParity
    {
        Invalid = 0,
        Odd = 1,
        Even = 2,
    }

    public enum ESRRangesDefaultsTo
    {
        Invalid = 0,
        RangeFromDBC = 1,
        RangeUserDefined = 2,
    }

    public enum ETemp3
    {
        INVALIDVALUE = -1,
    }

    public enum LayoutAction
    {
        ADD_OPEN_DETAILS,
        REVOKE_OPEN_DETAILS,
        SET_GLOBAL_DETAILS,
    }

    /// <summary>
    /// Indexes into the tree's image list; InitImageList adds MonitorFilter at 37 and
    /// MonitorFilter_Active at 38.
    /// </summary>
    public enum TreeIcons
    {
        MFE = 37,
        MFE_ACTIVE = 38,
    }
}
