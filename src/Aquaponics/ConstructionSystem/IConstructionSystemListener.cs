/*
 * Notified with each new construction item as an IConstructionItem.
 */
namespace Aquaponics.ConstructionSystem
{
    public interface IConstructionSystemListener
    {
        void notifyNewConstructionItem(IConstructionItem _constructionItem);
    }
}
