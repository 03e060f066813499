/*
 * A dock that checks for a component type, gives a deploy Transform, and shows or hides its
 * loading area.
 */
using UnityEngine;

namespace Aquaponics.ConstructionSystem
{
    public interface IConstructionLoadingDock
    {
        /// <summary>
        /// T must be a UnityEngine Component type.
        /// </summary>
        bool isExistItem<T>()
            where T : Component;

        Transform getDeployTransform();

        void showPartLoadingArea();

        void hidePartLoadingArea();
    }
}
