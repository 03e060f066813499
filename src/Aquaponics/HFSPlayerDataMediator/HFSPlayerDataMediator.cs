/*
 * Mirrors the server-side player manager's money to every client through a synced integer and
 * pushes it into the cashier, tablet and HUD views. On the server, startup subscribes to the
 * player manager and seeds the balance, and each later change notification re-reads the money.
 * Mirror runs the hook on clients when the value changes, and client startup calls the hook once
 * by hand with the current value so the views show the initial balance.
 */
using Quantum.Core.Objects;
using Quantum.Seed.Facades;
using Aquaponics.Cashier;
using Aquaponics.Player;
using Aquaponics.Tablet;
using UnityEngine;
using Mirror;
using HUD;

namespace Aquaponics.HFSPlayerDataMediator
{
    public class HFSPlayerDataMediator : QuantumNetworkBehaviour, IHFSPlayerManagerSubscriber
    {
        [SerializeField] private CashierObject cashierObject;
        [SerializeField] private TabletView tabletView;
        [SerializeField] private HUDMoneyView hudMoneyView;
        [SerializeField] private HUDButtonView hudButtonView;

        [SyncVar(hook = nameof(onStoreBalanceChanged))] private int storeBalance;
        
        public override void OnStartServer()
        {
            base.OnStartServer();

            Seed.Player.toHFS().subscribe(this);

            setStoreBalance(Seed.Player.toHFS().getMoney());
        }

        public override void OnStartClient()
        {
            base.OnStartClient();
            onStoreBalanceChanged(0, storeBalance);
        }

        private void onStoreBalanceChanged(int _old, int _new)
        {
            // Each view reference is optional, and any unassigned one is skipped.
            cashierObject?.setDisplayStoreBalance(_new);
            tabletView?.setDisplayStoreBalance(_new);
            hudMoneyView?.setDisplayMoney(_new);
            hudButtonView?.setDisplayButton();
        }

        [Server]
        private void setStoreBalance(int _money)
        {
            storeBalance = _money;
        }

        public void onHFSPlayerManagerChanged(IHFSPlayerManager _playerManager)
        {
            setStoreBalance(_playerManager.getMoney());
        }
    }
}
