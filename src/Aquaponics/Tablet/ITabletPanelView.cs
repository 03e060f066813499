/*
 * Tablet panel that refreshes, toggles visibility and, as a language subscriber, takes language
 * updates.
 */
using Quantum.Seed.Modules.Language;

namespace Aquaponics.Tablet
{
    public interface ITabletPanelView : ILangSubscriber
    {
        void refreshPanel();
        void setActive(bool _active);
    }
}
