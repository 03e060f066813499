/*
 * Follows a queue entry through being added, updated and removed, each with its transient data.
 */
namespace Aquaponics.Queue
{
    public interface IQueueListener
    {
        void onQueued(IQueueTransient _queueTransient);
        void onQueueUpdated(IQueueTransient _queueTransient);
        void onDequeued(IQueueTransient _queueTransient);
    }
}
