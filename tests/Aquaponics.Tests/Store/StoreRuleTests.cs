/*
 * Checks the rules the store relies on, partly by calling managers found in the scene and partly
 * by scripted input. It covers the cash and card amounts the till computes, auto-pay, the
 * over-price threshold, the three-place customer queue, and buying, moving and selling shelves. It
 * also covers the farm store's harvest box, the greenhouse door, the doors before the story's
 * claim, and a container box filling from harvest boxes. Sales use the customer ids 900 and 901
 * with a lone CommoditySellTransient made by Transient.make(null, true).
 */
using System.Collections.Generic;
using System.Linq;
using Aquaponics.Cashier;
using Aquaponics.Commodity;
using Aquaponics.Market;
using Aquaponics.Payment;
using Aquaponics.Player;
using Aquaponics.Queue;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Facades;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.Store
{
    /// <summary>The rules the store jobs rest on: change due, over-price, queue order, shelves bought and sold.</summary>
    public class StoreRuleTests : StoreFixture
    {
        /// <summary>
        /// Bare queue entrant identified only by its id. The queue test looks entrants up with
        /// fresh instances carrying the same id, so the queue must match by id rather than by
        /// reference.
        /// </summary>
        private sealed class Shopper : IQueueObject
        {
            private readonly int id;

            public Shopper(int _id)
            {
                id = _id;
            }

            public int getQueueObjectId()
            {
                return id;
            }
        }

        /// <summary>
        /// Each row gives a sale total, a payment type and the payment the till expects. Cash pays
        /// the smallest multiple of 50 strictly above the total (30 and 49 give 50, 50 gives 100),
        /// while a card pays the total itself.
        /// </summary>
        [Theory]
        [InlineData(30, EPaymentType.Money, 50)]
        [InlineData(49, EPaymentType.Money, 50)]
        [InlineData(50, EPaymentType.Money, 100)]
        [InlineData(30, EPaymentType.CreditCard, 30)]
        public void CashRoundsUpPastTheTotalToTheNext50AndACardPaysTheTotal(int _total, EPaymentType _type, int _paid)
        {
            startNewGame();
            CashierManager cashier = Object.FindObjectOfType<CashierManager>();
            CommoditySellTransient item = Transient<CommoditySellTransient>.make(null, true);
            item.setSellPrice(_total);

            // Adds a one-item sale for customer 900 with no payment type yet.
            // cmd_UpdateSalesPayment then sets the type, which fixes the total payment read back
            // from the till's transient.
            cashier.server_AddSalesTransients(900, new List<ICommoditySellTransient> { item }, 0, (int)EPaymentType.None);
            cashier.cmd_UpdateSalesPayment(900, _type);

            SalesTransient sale = cashier.getCashierObject().getTransient();
            Assert.Equal(_paid, sale.getTotalPayment());
            Assert.Equal((int)_type, sale.getPaymentType());
        }

        [Fact]
        public void AutoPayCompletesASaleOnceAndSkipsACustomerWithNone()
        {
            startNewGame();
            CashierManager cashier = Object.FindObjectOfType<CashierManager>();
            CommoditySellTransient item = Transient<CommoditySellTransient>.make(null, true);
            item.setSellPrice(15);
            cashier.server_AddSalesTransients(900, new List<ICommoditySellTransient> { item }, 0, (int)EPaymentType.None);

            // The second call for 900 adds nothing because that sale is already done, and 901 has
            // no sale. The money therefore rises once by 15, from 500 to 515.
            cashier.server_triggerAutoPay(900);
            cashier.server_triggerAutoPay(900);
            cashier.server_triggerAutoPay(901);
            Assert.Equal(515, Seed.Player.toHFS().getMoney());
        }

        [Fact]
        public void GoodsAreOverPricedOnlyAboveTheirHighPrice()
        {
            startStoreDay();
            stockFirstShelf();
            // Reads the first item through the interface. setPrice changes every sub-item's price,
            // so this item follows the tag.
            ICommoditySellTransient first = (ICommoditySellTransient)firstShelf().getTransient().getSubItems()[0];

            // At exactly the high sell price the item is not over-priced, but one above it is.
            setPrice(first.getHighSellPrice());
            Assert.False(first.isOverPrice());
            setPrice(first.getHighSellPrice() + 1);
            Assert.True(first.isOverPrice());
        }

        [Fact]
        public void TheQueueServesInArrivalOrderAndHoldsOnlyItsPoints()
        {
            startNewGame();
            QueueManager queue = Object.FindObjectOfType<QueueManager>();
            // Position of the queue's first point, where the head entrant must stand after the
            // queue advances.
            Vector3 head = GameObject.Find("QueuePoint1").transform.position;

            Assert.True(queue.JoinQueue(new Shopper(901)));
            Assert.True(queue.JoinQueue(new Shopper(902)));
            Assert.True(queue.JoinQueue(new Shopper(903)));
            // Three entrants fill the queue, and a fourth is refused until a place frees.
            Assert.False(queue.JoinQueue(new Shopper(904)));
            Assert.True(queue.isTheNextDequeueObject(new Shopper(901)));

            // nextQueue removes the head, 901. 902 becomes next and moves to the first point, and
            // the freed place now admits 904.
            queue.nextQueue();
            Assert.True(queue.isTheNextDequeueObject(new Shopper(902)));
            Assert.Equal(head, queue.getQueueTransient(new Shopper(902)).getPosition());
            Assert.True(queue.JoinQueue(new Shopper(904)));
        }

        [Fact]
        public void ABoughtShelfWaitsAtTheDockUntilMovedAndAShelfSellsOnlyWhenEmpty()
        {
            startStoreDay();
            PlayerInteractableRackMediator shelves = PlayerInteractableRackMediator.getInstance();

            // as the tablet's shelf shop does
            shelves.buyRack(2, 200);
            // buyRack(2, 200) takes 200, leaving 300. It adds a third rack on the dock and counts
            // one owned rack for 2.
            Assert.Equal(300, money);
            Assert.Equal(3, rackManager.getRacks().Count);
            Assert.True(rackManager.isRackDockHasRackObject());
            Assert.Equal(1, shelves.getTotalOwnedRack(2));
            // A second purchase while the dock is occupied is refused, so the money stays at 300.
            shelves.buyRack(2, 200);
            Assert.Equal(300, money);

            // moved off the dock: held 1.5 s with empty hands, put down where the player looks
            Aquaponics.Rack.RackObject bought = rackManager.getRacks().Single(r => r.getPersistent().getId() == 2);
            Aquaponics.FirstPersonSandbox.SandboxItemInteraction hands = Object.FindObjectOfType<Aquaponics.FirstPersonSandbox.SandboxItemInteraction>();
            run("goto LargePlantShelf(Clone)");
            // Holding Interact for 2.5 s, longer than the 1.5 s pickup, leaves the shelf's network
            // identity in the player's hands.
            run("action Player/Interact 2.5");
            Assert.Equal(bought.netIdentity, hands.getHeldItemIdentity());
            run("aim ShelfMoveSpot");
            run("action Item/PickupItem");
            run("wait 0.5");
            Assert.Null(hands.getHeldItemIdentity());
            // Once put down, the object and its transient agree on the position and the dock is
            // free again.
            Assert.Equal(GameObject.Find("ShelfMoveSpot").transform.position, bought.transform.position);
            Assert.Equal(bought.transform.position, bought.getTransient().getPosition());
            Assert.False(rackManager.isRackDockHasRackObject());

            run("goto LargePlantShelf(Clone)");
            // InteractAlt2 on the empty moved shelf asks to sell it. Confirming brings the money
            // back to 500, returning the 200 paid, and removes the rack.
            run("action Player/InteractAlt2");
            run("click yes_btn");
            run("wait 0.3");
            Assert.Equal(500, money);
            Assert.Equal(2, rackManager.getRacks().Count);

            stockFirstShelf();
            run("goto ShelfSpot1");
            // The same action on the stocked first shelf sells nothing, so the rack count and
            // money stay as they were.
            run("action Player/InteractAlt2");
            run("wait 0.3");
            Assert.Equal(2, rackManager.getRacks().Count);
            Assert.Equal(500, money);
        }

        [Fact]
        public void TheFarmStoreHandsOutANewHarvestBoxAndChargesTheGreenhouse()
        {
            startNewGame();
            // Taking a new harvest box leaves the player carrying a box of the Harvest type, and
            // no money is taken, as the closing 500 check shows.
            run("goto NewHarvestBox");
            run("action Player/Interact");
            run("wait 1.5");
            GameObject carried = Mirror.NetworkClient.localPlayer.GetComponent<OnlinePlayer>().getCharacter().getCarryingEquipment();
            Assert.Equal(Aquaponics.Box.Data.EBoxType.Harvest, carried.GetComponent<Aquaponics.Box.BoxObject>().getBoxType());

            // The plot tree tester (the debug action's first press makes it, the second shows it) plays chapter 1
            // to the greenhouse key; its claim runs EnableGreenhouseDoor.
            run("action DebugMode/ShowPlotTreeTester");
            run("wait 0.1");
            run("action DebugMode/ShowPlotTreeTester");
            // Each click is followed by a 0.3 s wait so the next button exists when clicked. The
            // sequence must match the tester's popups in exactly this order.
            foreach (string step in new[] { "autoClaimBtn", "yes_btn", "autoCompleteBtn", "autoClaimBtn", "yes_btn", "autoClaimBtn", "autoCompleteBtn", "autoClaimBtn", "yes_btn", "autoClaimBtn", "yes_btn", "closeBtn" })
            {
                run("click " + step);
                run("wait 0.3");
            }
            run("goto GreenhouseDoorClosed");
            run("action Player/Interact");
            // Confirming at the greenhouse door with 500 is refused with a balance message, and
            // the money is left untouched.
            run("click yes_btn");
            run("wait 0.3");
            Assert.Contains("Your balance is not enough.", GameObject.Find("GlobalConfirmation").GetComponentsInChildren<TMPro.TMP_Text>().Select(t => t.text));
            Assert.Equal(500, money);
        }

        /// <summary>At a new game's 07:00 the doors ask nothing before the story's claim; then the store door opens the store.</summary>
        [Fact]
        public void TheDoorsWaitForTheStory()
        {
            startNewGame();
            run("goto StoreDoorClosed");
            run("action Player/Interact");
            run("wait 0.3");
            run("goto GreenhouseDoorClosed");
            run("action Player/Interact");
            run("wait 0.3");
            // Before the claim, neither door's interaction brings up a confirmation containing
            // "Open".
            Assert.DoesNotContain("Open", texts("GlobalConfirmation"));

            openStore();
            Assert.True(Seed.Player.toHFS().isStoreOpen());
        }

        /// <summary>
        /// A container box from the tablet's rack shop, carried: holding Interact on a harvest box collects its
        /// goods (bok choy, one commodity), until the container's 8 are full ("Your container box is full.").
        /// </summary>
        [Fact]
        public void AContainerBoxCollectsHarvestBoxesUntilItIsFull()
        {
            startNewGame();
            run("action UI/ToggleTablet");
            run("click buyRackButton/tab_btn");
            run("click buyButton#3");
            run("wait 0.5");
            run("action UI/ToggleTablet");
            run("wait 0.3");
            run("goto ContainerBox(Clone)");
            run("aim ContainerBox(Clone)/Interactable");
            run("action Player/Interact");
            run("wait 1.5");
            // Single also asserts that the bought box is the only Container-type box in the scene.
            Aquaponics.Box.BoxObject container = Object.FindObjectsOfType<Aquaponics.Box.BoxObject>().Single(b => b.getBoxType() == Aquaponics.Box.Data.EBoxType.Container);

            run("goto InitBoxPoint1");
            // Holding Interact for 2 s on the first harvest box fills the container to 8. The
            // second harvest box then adds nothing.
            run("action Player/Interact 2");
            run("wait 3");
            Assert.Equal(8, container.getCommodityCount());
            run("goto InitBoxPoint2");
            run("action Player/Interact 2");
            run("wait 1");
            Assert.Equal(8, container.getCommodityCount());
            Assert.Contains("Your container box is full.", texts("Notifications"));
        }
    }
}
