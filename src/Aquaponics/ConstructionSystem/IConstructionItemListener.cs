/*
 * Receives the concrete ConstructionItem class, not IConstructionItem, when its server side
 * starts.
 */
namespace Aquaponics.ConstructionSystem
{
    public interface IConstructionItemListener
    {
        void onConstructionItemStartServer(ConstructionItem _constructionItem);
    }
}
