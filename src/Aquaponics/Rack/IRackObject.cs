/*
 * Shelf object as a network behaviour: exposes its sell storage, rack transient and id, toggles
 * interaction and price tag clicks, sets the price tag view, and takes one listener for each event
 * kind: transient changes, clicks, pick-ups and price tag clicks.
 */
using Aquaponics.Rack.Data;
using Aquaponics.StorageSell;
using Quantum;
using Quantum.Core.Objects;

namespace Aquaponics.Rack
{
    public interface IRackObject : IQuantumNetworkBehaviour
    {
        ISellStorage getSellStorage();

        RackTransient getTransient();

        void setClickablePriceTag(bool _value);

        void setInteractableRack(bool _value);

        void setListenerTransientChanged(IListenerRackTransientChanged _listenerRackTransientChanged);

        void setPriceTagView(string _title, int _price, bool _isSpecial);

        void setRackObjectClickedListener(IRackObjectClickedListener _listener);

        void setRackPickedUpChangedSetListener(IRackPickedUpChangedListener _listener);

        int getId();

        void setRackPriceTagClickedListener(IRackPriceTagClickedListener _listener);

        bool isInteractable();
    }
}
