/*
 * A silhouette game object that keeps a reference to its construction item, set and read through a
 * pair of methods.
 */
using UnityEngine;

namespace Aquaponics.ConstructionSystem
{
    public interface IConstructionSilhouette
    {
        GameObject getGameObject();

        void setConstructionItem(IConstructionItem _constructionItem);

        IConstructionItem getConstructionItem();
    }
}
