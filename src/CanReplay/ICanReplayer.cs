/*
 * ReplayState lists the stages of a replay. ICanReplayer is the read-only view of a replay's
 * identifiers, progress, error text, file path and state that IConsumer.ReplayUpdate receives.
 */
namespace CanReplay
{
    enum ReplayState 
    { 
        NotStarted, 
        Ready, 
        Running, 
        Stopped, 
        Finished
    };
    interface ICanReplayer
    {       
        string ControllerId { get; }

        string FilterId { get; }

        int MessageNumber { get; } 

        int TotalMessage { get; } 

        int PercentageProgress { get; } 

        string ErrorMsg { get; } 

        string FilePath { get; } 

        ReplayState CANReplayState { get; }

    }
}
