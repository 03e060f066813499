/*
 * Gives a queued object an integer id.
 */
namespace Aquaponics.Queue
{
    public interface IQueueObject
    {
        public int getQueueObjectId();
    }
}
