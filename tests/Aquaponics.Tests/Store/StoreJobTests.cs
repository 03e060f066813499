/*
 * Drives a store day from a new game through scripted player input. Each test starts a store day,
 * usually stocks the first shelf, then works the price tag, the customers, the till, the hired
 * cashier or the store door through run commands. NPC states are awaited with waitUntil and its
 * time limits. Assertions read game state back from rack transients, the player's HFS data, the
 * till's sale transient and UI texts found by object name.
 */
using System.Linq;
using Aquaponics.Cashier;
using Aquaponics.Cashier.CashierMachine;
using Aquaponics.Clock;
using Aquaponics.Commodity;
using Aquaponics.FarmStore;
using Aquaponics.Npc;
using Aquaponics.Payment;
using Aquaponics.PriceTag;
using Aquaponics.Rack;
using Quantum.Core.Data.Transient;
using TMPro;
using UnityEngine;
using Aquaponics.Player;
using Quantum.Seed.Facades;
using Xunit;

namespace Aquaponics.Tests.Store
{
    /// <summary>One test per store job (29-34), each from a new game on typed input.</summary>
    public class StoreJobTests : StoreFixture
    {
        /// <summary>
        /// Joins with single spaces the texts of every TMP_Text under the rack's price tag,
        /// inactive ones included, in hierarchy order. Callers only match its start, such as "BOK
        /// CHOY $10", so only the leading texts matter.
        /// </summary>
        private static string tag(RackObject _rack)
        {
            return string.Join(" ", _rack.GetComponentInChildren<PriceTagView>(true).GetComponentsInChildren<TMP_Text>(true).Select(t => t.text));
        }

        [Fact]
        public void InitialShelvesAreStockedFromACarriedBoxAndShowTheirGoodsAndPriceTag()
        {
            startStoreDay();
            // A store day begins with two racks, and the first shelf's tag starts with "- -" while
            // the shelf is empty.
            Assert.Equal(2, rackManager.getRacks().Count);
            Assert.StartsWith("- -", tag(firstShelf()));

            stockFirstShelf();

            RackObject shelf = firstShelf();
            // Stocking from the carried box puts four sub-items on the shelf's transient and four
            // matching objects in its sell storage. The tag then names the goods with a price of
            // 10.
            Assert.Equal(4, shelf.getTransient().getSubItems().Count);
            Assert.Equal(4, shelf.GetComponentInChildren<Aquaponics.StorageSell.PlantSellStorage>().getStorageObjects().Count);
            Assert.StartsWith("BOK CHOY $10", tag(shelf));
        }

        [Fact]
        public void EditingThePriceTagRepricesTheShelfAndRemembersThePrice()
        {
            startStoreDay();
            stockFirstShelf();

            setPrice(18);

            RackObject shelf = firstShelf();
            // The new price must reach every sub-item's sell price, not only the tag. It is also
            // stored as the player's last selling price for the shelf's commodity id.
            Assert.All(shelf.getTransient().getSubItems(), item => Assert.Equal(18, ((ICommoditySellTransient)item).getSellPrice()));
            Assert.Equal(18, Seed.Player.toHFS().getLastSellingPrice(shelf.getTransient().getCommodityId()));
            Assert.StartsWith("BOK CHOY $18", tag(shelf));
        }

        [Fact]
        public void CustomersRefuseAnOverPricedShelfThenBuyAndQueueAtTheTill()
        {
            startStoreDay();
            stockFirstShelf();
            setPrice(25);
            openStore();

            // At 25 a customer gives up and heads off to return the bag within 30 s. The shelf
            // still holding all four items shows that nothing was bought.
            waitUntil(() => customers().Any(c => c.getCurrentState() == ENpcState.GoingToReturnBag), 30f, "a customer turns away from the over-priced shelf");
            Assert.Equal(4, firstShelf().getTransient().getSubItems().Count);

            // Lowering the price to 15 while the store is open lets a customer buy. That customer
            // takes at least one item, waits to pay, is the queue's next to be dequeued and stands
            // within 0.2 units of the fixed till position.
            setPrice(15);
            waitUntil(() => customers().Any(c => c.getCurrentState() == ENpcState.WaitPayment), 40f, "a customer buys and waits at the till");
            OnlineNpc buyer = customers().First(c => c.getCurrentState() == ENpcState.WaitPayment);
            Assert.True(firstShelf().getTransient().getSubItems().Count < 4);
            Assert.True(UnityEngine.Object.FindObjectOfType<Aquaponics.Queue.QueueManager>().isTheNextDequeueObject(buyer));
            Assert.True(Vector3.Distance(new Vector3(5.2f, 0f, 2.6f), buyer.transform.position) < 0.2f);
        }

        [Fact]
        public void TheTillRefusesAWrongAmountThenTakesCashAndCard()
        {
            startStoreDay();
            stockFirstShelf();
            // the rest of the box on the second shelf: the shelves last both customers
            run("goto ShelfSpot2");
            run("action Player/Interact");
            run("wait 1.5");
            openStore();
            run("goto Cashier");
            run("action Player/Interact");
            CashierObject till = UnityEngine.Object.FindObjectOfType<CashierObject>();
            var paid = new System.Collections.Generic.HashSet<EPaymentType>();
            // Serves customers until one cash and one card payment have been seen. The assertion
            // at the top fails on a fifth customer, so at most four are served.
            for (int served = 0; paid.Count < 2; served++)
            {
                Assert.True(served < 4, "both a cash and a card payment among the first customers");
                waitUntil(() => customers().Any(c => c.getCurrentCarryingEquipment() != null && c.getCurrentCarryingEquipment().GetComponent<PaymentInstrument>() != null), 40f, "a customer holds out a payment");
                // Takes the first held instrument found. The player aims at it by object name and
                // interacts to take it, after which the till's sale transient holds the total.
                PaymentInstrument instrument = customers().Select(c => c.getCurrentCarryingEquipment()).First(e => e != null && e.GetComponent<PaymentInstrument>() != null).GetComponent<PaymentInstrument>();
                run("aim " + instrument.name);
                run("action Player/Interact");
                run("wait 1");
                SalesTransient sale = till.getTransient();
                int total = sale.getTotalPrices();
                // Money is sampled before the payment so the final check can add exactly the sale
                // total.
                int before = money;
                if (instrument.getPaymentType() == EPaymentType.Money)
                {
                    // A cash sale is paid with 50, the smallest multiple of 50 above a total below
                    // 50 (see the payment rule test).
                    Assert.Equal(50, sale.getTotalPayment());
                    // Handing a whole 50 back as change is refused with a Wrong Amount
                    // confirmation, which yes_btn dismisses.
                    run("aim Dollar50");
                    run("action Player/Interact");
                    run("action Cashier/SubmitChangeMoney");
                    Assert.Equal("Wrong Amount", GameObject.Find("GlobalConfirmation").transform.Find("title_txt").GetComponent<TMP_Text>().text);
                    run("click yes_btn");
                    // Change is counted greedily with bills 50, 20, 10, 5 and 1 from the full
                    // difference. For example, a total of 15 gives 35 in change, handed over as
                    // 20, 10 and 5.
                    int change = sale.getTotalPayment() - total;
                    foreach (int bill in new[] { 50, 20, 10, 5, 1 })
                    {
                        for (; change >= bill; change -= bill)
                        {
                            run("aim Dollar" + bill);
                            run("action Player/Interact");
                        }
                    }
                    run("action Cashier/SubmitChangeMoney");
                }
                else
                {
                    run("aim CreditCardMachine");
                    run("action Player/Interact");
                    // Entering 1 on the card machine and submitting is rejected and leaves money
                    // unchanged. NumC then clears the entry.
                    run("click Num1/numpad_btn");
                    run("click CreditCardPanel/submit_btn");
                    Assert.Equal(before, money);
                    run("click NumC/numpad_btn");
                    // The total is typed digit by digit, so 25 becomes Num2 then Num5.
                    foreach (char digit in total.ToString())
                    {
                        run("click Num" + digit + "/numpad_btn");
                    }
                    run("click CreditCardPanel/submit_btn");
                }
                run("wait 1");
                // Either way the money rises by exactly the total, the sale completes and the
                // till's transient is cleared for the next customer.
                Assert.Equal(before + total, money);
                Assert.True(sale.isCompleted());
                Assert.Null(till.getTransient());
                // A set, so a second customer paying the same way does not end the loop.
                paid.Add(instrument.getPaymentType());
            }
        }

        [Fact]
        public void AHiredCashierTakesThePaymentsOnItsOwn()
        {
            startStoreDay();
            stockFirstShelf();
            openStore();
            // The hire popup's OK (in openStore) completed hire-cashier; its claim hires the cashier.
            run("action UI/ToggleTablet");
            run("click claim_btn");
            run("wait 0.3");
            run("action UI/ToggleTablet");
            // The hired cashier's object is active once the claim is made.
            Assert.True(GameObject.Find("HiredCashier").activeSelf);

            // Money going above 500 within 60 s shows a sale was paid without the player. The till
            // having no owner shows the player never took it.
            waitUntil(() => money > 500, 60f, "a customer paid the hired cashier");
            Assert.Null(UnityEngine.Object.FindObjectOfType<CashierObject>().getOwner());
        }

        [Fact]
        public void TheStoreOpensAtItsDoorAndClosesIntoTheNextDay()
        {
            startStoreDay();
            openStore();
            // Opening at the door sets both the store-open flag and the open sign.
            Assert.True(Seed.Player.toHFS().isStoreOpen());
            Assert.True(Seed.Player.toHFS().isStoreSignOpen());

            // the clock runs on to 19:00, when the day ends
            ClockManager clock = ClockManager.getInstance();
            // Skips whole hours until the hour reads 19. If the hour is already 19 or later,
            // nothing is skipped.
            while (clock.getUnitValue(EClockUnitType.Hour) < 19)
            {
                clock.skipNextUnit(EClockUnitType.Hour);
            }
            // After the 6 s wait the sign is closed, but the store stays open until the player
            // closes it at the door and confirms.
            run("wait 6");
            Assert.False(Seed.Player.toHFS().isStoreSignOpen());
            run("goto StoreDoorOpened");
            run("action Player/Interact");
            run("click yes_btn");
            run("wait 0.5");
            // Closing shows the daily report's canvas. Its startNextDay button moves the clock to
            // day 2 with the store closed.
            Assert.True(GameObject.Find("DailyReport").GetComponent<Canvas>().enabled);
            run("click startNextDay_btn");
            run("wait 0.5");

            Assert.Equal(2, clock.getUnitValue(EClockUnitType.Day));
            Assert.False(Seed.Player.toHFS().isStoreOpen());
        }
    }
}
