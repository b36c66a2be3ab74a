/*
 * Plays the first levels through typed host commands and checks the cashier counter's rules. These
 * cover the customer's greeting and order, dragging ordered items onto the belt, ringing prices up
 * on the register, paying out change, handing over the receipt, patience running out, and the
 * candy, robot and ad helpers. Each test starts from GameTest's fresh launch, reaches a level and
 * advances game time with wait lines. It then reads the outcome from Text and Image components,
 * the Look listing or captured console output. Helpers such as Ordered read Customer.instance at
 * call time, so they follow whichever customer is current.
 */
using System.Linq;
using HighSchoolCashier;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class CounterTests : GameTest
    {
        /// <summary>
        /// i indexes the current customer's orders list, and each entry is itself an index into
        /// ActiveItems. So Ordered(1) is the second item ordered, not the second item on the shelf.
        /// </summary>
        Items Ordered(int i = 0)
        {
            return Customer.instance.ActiveItems[Customer.instance.orders[i]];
        }

        [Fact]
        public void ACustomerAtTheCounterGreetsAndShowsTheOrder()
        {
            // This is the same menu path as StartLevel but waits 5.5 seconds instead of 8, so the
            // greeting is checked before the order appears. The later 2.5 seconds brings the total
            // to StartLevel's 8.
            Type("MainMenu.StartGame", "GameManager.OpenChapter", "GameManager.SelectLevel 0", "GameManager.PlayLevel", "wait 5.5");
            Assert.Contains(TextOf("OrderText1"), new[] { "Hi, I'd like to order...", "Hello, could I get...", "Hey, I want..." });
            Assert.Contains("Speech1: speech1", Look());
            Type("wait 2.5");
            Assert.Equal(Ordered().GetComponent<Image>().sprite, Find<Image>("Order1_1").sprite);
            Assert.Equal(1f, Find<Image>("Order1_1").fillAmount);
            // Only the ordered item accepts raycasts, so the following drag of any other shelf
            // item reports nothing to drag.
            Assert.All(Level.instance.activeItems, item => Assert.Equal(item == Ordered(), item.GetComponent<Image>().raycastTarget));
            Items other = Level.instance.activeItems.First(item => item != Ordered());
            Type("drag " + other.gameObject.name + " 0 24");
            Assert.Contains("nothing to drag", output.ToString());
            // Once the robot helper is used, no shelf item accepts raycasts any more.
            Type("Level.Robot", "wait 1");
            Assert.All(Level.instance.activeItems, item => Assert.False(item.GetComponent<Image>().raycastTarget));
        }

        [Fact]
        public void AnOrderedItemGoesToTheBeltWithItsPriceOrBackWhenDroppedElsewhere()
        {
            StartLevel(0);
            Items item = Ordered();
            Vector3 shelf = item.transform.position;
            // Drops at -2 24 and at 0 27 both miss the belt, and after half a second the item is
            // back at its shelf position. The drop at 0 24 lands it on BeltSlot1.
            Type("drag " + item.gameObject.name + " -2 24", "wait 0.5");
            Assert.Equal(shelf, item.transform.position);
            Type("drag " + item.gameObject.name + " 0 27", "wait 0.5");
            Assert.Equal(shelf, item.transform.position);
            Type("drag " + item.gameObject.name + " 0 24", "wait 0.5");
            Assert.Equal(Find<Transform>("BeltSlot1").position, item.transform.position);
            // The belt tag shows the item's price to two decimals, for example 1.5 as "$1.50".
            Assert.Equal("$" + PlayerStats.prices[item.itemNo].ToString("0.00"), TextOf("BeltPrice1"));
            Assert.Contains(item.gameObject.name + "(Clone)", Look());
        }

        [Fact]
        public void RingingUpAddsMatchingPricesAndRefusesOthers()
        {
            // Level 1 is played here with one star recorded for level 0 beforehand.
            PlayerStats.levelStars[0] = 1;
            StartLevel(1);
            PutOrderOnBelt();
            Type("wait 1");
            // Both costs are read before typing, while Ordered still points at this customer.
            float[] prices = { Ordered(0).cost, Ordered(1).cost };
            // Three wrong entries follow: a total that does not match, a number with two dots, and
            // a key that was cleared before adding. Each leaves the refusal text.
            EnterPrice("99.99");
            Assert.Equal("Incorrect Price Entered", TextOf("POSText"));
            EnterPrice("1.2.5");
            Assert.Equal("Incorrect Price Entered", TextOf("POSText"));
            Type("POSMachine.EnterCost 7", "POSMachine.Clear", "POSMachine.AddCost");
            Assert.Equal("Incorrect Price Entered", TextOf("POSText"));
            // The first price is typed unformatted (for example "1.5") and the second with two
            // decimals, so both forms are accepted.
            EnterPrice(prices[0].ToString());
            Assert.Equal("Total Cost: $" + prices[0].ToString("0.00"), TextOf("POSText"));
            Assert.Equal("+ $" + prices[0].ToString("0.00") + "\n", TextOf("History"));
            EnterPrice(prices[1].ToString("0.00"));
            // The expected sum is built in decimal, so 1.1 plus 2.2 prints "3.30" without float
            // drift. The field toShow is checked rather than the Text.
            Assert.Equal("Total Cost: $" + ((decimal)prices[0] + (decimal)prices[1]).ToString("0.00"), Find<POSMachine>("POSMachine").toShow);
            Type("wait 4");
            // After four seconds the second item rests at the customer's second tray position and
            // is parented to the customer.
            Assert.Equal(Customer.instance.trayPositions[1].transform.position, Ordered(1).transform.position);
            Assert.Equal(Customer.instance.transform, Ordered(1).transform.parent);
        }

        [Fact]
        public void PaymentTakesTheSmallestNoteAndCountsTheChangeDown()
        {
            StartLevel(0);
            PutOrderOnBelt();
            RingUp();
            float price = Ordered().cost;
            Currency note = Wallet.instance.spawn;
            // The note handed over is the first entry in the wallet's currency list whose value
            // covers the price.
            Assert.Equal(Wallet.instance.currency.First(c => c.value >= price), note);
            Type("drag " + note.gameObject.name + " -1 26", "wait 1");
            // Change is rounded to cents, for example a 5 note for a 3.75 price gives 1.25.
            float change = (float)System.Math.Round(note.value - price, 2);
            Assert.Equal("Return: $" + change.ToString("0.00"), TextOf("POSText2"));

            // A currency worth more than the change is refused with the incorrect sound, and the
            // change owed stays as it was.
            Currency dear = POSMachine.instance.currencyList.First(c => c.value > change);
            Type("drag " + dear.gameObject.name + " 5 26.5", "wait 0.5");
            Assert.Contains("SoundSource: incorrect playing", Look());
            Assert.Equal(change, POSMachine.instance.change);

            // The last register currency not above the change is accepted and subtracted. For
            // example, 1.25 minus 1 leaves "Return: $0.25", and exactly zero shows "Thank you!"
            // instead.
            Currency coin = POSMachine.instance.currencyList.Last(c => c.value <= change);
            Type("drag " + coin.gameObject.name + " 5 26.5", "wait 0.5");
            change = (float)System.Math.Round(change - coin.value, 2);
            Assert.Equal(change == 0 ? "Thank you!" : "Return: $" + change.ToString("0.00"), TextOf("POSText2"));
            Assert.Contains(coin.gameObject.name + "(Clone)", Look());
            // Pay hands over whatever change is left, so the register ends on "Thank you!" and the
            // receipt fills.
            Pay();
            Assert.Equal("Thank you!", TextOf("POSText2"));
            Assert.Equal(1f, Find<Image>("Receipt").fillAmount);
        }

        [Fact]
        public void HandingOverTheReceiptSendsTheCustomerAwayHappyAndCallsTheNext()
        {
            StartLevel(0);
            Customer first = Customer.instance;
            PutOrderOnBelt();
            RingUp();
            Pay();
            Type("drag Receipt 5 26.5", "wait 1");
            Assert.Contains("VoiceOverSource: happyExit playing", Look());
            Type("wait 2");
            Assert.Equal("1/3", TextOf("ServedText"));
            Assert.NotSame(first, Customer.instance);
            // The served customer ends up at x 14.
            Assert.Equal(14f, first.transform.position.x);
            // Eight more seconds pass before the next customer is served, the same wait StartLevel
            // uses.
            Type("wait 8");
            Serve();
            Assert.Equal("2/3", TextOf("ServedText"));
        }

        [Fact]
        public void PatienceDrainsAndATimedOutCustomerLeavesAngryUncounted()
        {
            // A fixed draw: the second customer's change is more than one cent.
            Level.random = Customer.random = new System.Random(1);
            StartLevel(0);
            Type("wait 20");
            // The patience bar's fill is compared only to three decimal places.
            Assert.Equal(1 - 25 / 66f, Find<Image>("Patience1").fillAmount, 3);
            Assert.Equal("face5", Find<Image>("Customer1").sprite.name);
            Assert.Equal("waitingOne", SoundManager.instance.voiceOver.clip.name);
            // After 41.5 more seconds the patience has run out, and the angry exit plays.
            Type("wait 41.5");
            Assert.Equal("angryExit", SoundManager.instance.voiceOver.clip.name);
            Type("wait 2");
            // A customer who leaves angry is not added to the served count.
            Assert.Equal("0/3", TextOf("ServedText"));
            Assert.Same(Find<Customer>("Customer2"), Customer.instance);

            // The change handed over so far goes when the customer walks out unpaid.
            Type("wait 8");
            PutOrderOnBelt();
            RingUp();
            // The note goes to the register and Coin1 comes back as part-change. Sixty seconds
            // then let this customer time out as well.
            Type("drag " + Wallet.instance.spawn.gameObject.name + " -1 26", "wait 1", "drag Coin1 5 26.5", "wait 60");
            Assert.Same(Find<Customer>("Customer3"), Customer.instance);
            Assert.DoesNotContain("Coin1(Clone)", Look());
        }

        [Fact]
        public void HelpersRefillPatienceServeAtOnceOrRefuseWhenSpent()
        {
            StartLevel(0);
            // Candy refills the patience bar to full and restores face1. The candy count drops to
            // 4 both on screen and in PlayerPrefs.
            Type("wait 20", "Level.FeedCandy", "wait 1.1");
            Assert.Equal(1f, Find<Image>("Patience1").fillAmount);
            Assert.Equal("face1", Find<Image>("Customer1").sprite.name);
            Assert.Equal(new[] { "4", "4" }, new[] { TextOf("CandyCount"), PlayerPrefs.GetInt("candy").ToString() });
            // After two more candies in a row, no candy clone is left a little over a second
            // later.
            Type("Level.FeedCandy", "Level.FeedCandy", "wait 1.1");
            Assert.DoesNotContain("Candy(Clone)", Look());

            // The robot serves the customer at once and its count drops to 2.
            Type("Level.Robot", "wait 2");
            Assert.Equal("2", TextOf("RobotCount"));
            Assert.Equal("1/3", TextOf("ServedText"));
            // With both stocks emptied, the robot is refused with the incorrect sound, and candy
            // leaves the count at zero.
            PlayerStats.robots = 0;
            PlayerStats.coolCandy = 0;
            Type("wait 8", "Level.Robot");
            Assert.Contains("SoundSource: incorrect playing", Look());
            Type("Level.FeedCandy");
            Assert.Equal("1/3", TextOf("ServedText"));
            Assert.Equal(0, PlayerStats.coolCandy);

            // The ad is not shown half a second after the click, but it is shown by 1.1 seconds.
            Type("Level.AdsButtonClick", "wait 0.5");
            Assert.DoesNotContain("[ads] ad 5", output.ToString());
            Type("wait 0.6");
            Assert.Contains("[ads] ad 5 shown", output.ToString());
        }
    }
}
