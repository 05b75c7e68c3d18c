/*
 * Receiver of replay updates; NotifyReplayUpdate skips it while EnableNotification is false.
 */
namespace CanReplay
{
    interface IConsumer
    {
        void ReplayUpdate(ICanReplayer oCanReplayer);
        bool EnableNotification { get; }
    }
}
