/*
 * Runs the register for one customer at a time. Items arrive through SetItemInPOS; once the
 * customer's whole order is in, the panel opens and the player types each price, which AddCost
 * checks against the item costs and adds to a running total. When every item is matched,
 * coroutines move the items along the conveyor to tray slots and open the cash register and
 * wallet. SubtractChange counts the returned change down to zero before the receipt appears. The
 * static indexes and the lists are shared across these steps, and ResetMachine returns them to
 * zero for the next customer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace HighSchoolCashier
{
    public class POSMachine : MonoBehaviour
    {
        public static POSMachine instance = null; //stores reference to the script itself

        public GameObject background;
        public GameObject buttons;
        /// <summary>
        /// Next item to send to its tray slot in MoveToTray; static, so it is shared by every
        /// POSMachine.
        /// </summary>
        public static int index;
        /// <summary>
        /// Next item to reparent when its tray tween finishes; it trails index while tweens are
        /// running.
        /// </summary>
        public static int trayParentIndex;
        public GameObject conveyorBelt;
        /// <summary>
        /// Running total of matched prices for the current customer; cleared only by ResetMachine.
        /// </summary>
        public float cost;
        /// <summary>
        /// Change still to be returned, kept rounded to two decimals.
        /// </summary>
        public float change;
        /// <summary>
        /// Characters typed so far on the keypad; it is null after a sum or clear, and appending to
        /// null starts a fresh string.
        /// </summary>
        public string tempCost;
        public Text POSMachineText;
        public Text POSMachineText2;
        List<Items> currentItems; //items currently being scanned
        /// <summary>
        /// Item costs in arrival order, matched against typed prices in AddCost.
        /// </summary>
        public List<float> currentItemCost;

        public GameObject[] trayPosition; //position to move item to after currently being scanned
        public GameObject checkoutPosition; //POSMachine default position;
        public GameObject cashRegisterPosition;
        public GameObject drawerPosition; //holds all currency used in transactions
        public GameObject drawer;
        public GameObject exitPosition; //position where items are moved to after being scanned
        public GameObject cashRegister; // reference to cash register

        public GameObject[] priceText;
        public GameObject[] priceTag;

        public Currency[] currencyList;
        public Text historyText;

        public int itemCount;
        public string toShow;
        /// <summary>
        /// Number of decimal points that ParseText found in its last input; AddCost reads it right
        /// after parsing the typed text.
        /// </summary>
        int decimalCount;

        private void Awake()
        {
            // The first POSMachine becomes the shared instance; a different one destroys its own
            // GameObject.
            if (instance == null)
                instance = this;
            else if (instance != this)
                Destroy(gameObject);
            itemCount = 0;
            index = 0;
            trayParentIndex = 0;
            currentItems = new List<Items>();
            currentItemCost = new List<float>();
            historyText.text = string.Empty;
        }

        //receives item from item.cs . Called at checkout collider
        public void SetItemInPOS(float cost, Items item)
        {
            currentItemCost.Add(cost);
            currentItems.Add(item);

            // Opens only when the count equals the customer's orderCount, so later items don't
            // reopen it.
            if(currentItems.Count == Customer.instance.orderCount)
            {
                
                //OPEN POS MACHINE HERE
                gameObject.SetActive(true);
                StartCoroutine("WaitForItem");
            }
        }

        public void SetTrayPosition(GameObject[] positions)
        {
            // Copies the given slots in order; positions must not be longer than trayPosition.
            for(int i = 0; i < positions.Length; i++)
            {
                trayPosition[i] = positions[i];
            }
        }

        public void DisableLargePOS()
        {
            background.SetActive(false);
            // Only the tags for items currently held are hidden; ResetMachine hides all of them.
            for(int i = 0; i < currentItems.Count; i++)
            {
                priceTag[i].SetActive(false);
            }
            
        }

        IEnumerator WaitForItem()
        {
            yield return new WaitForSeconds(.5f);
            // Counter animations are paused while prices are typed and turned on again by
            // MoveToTray.
            Level.instance.ToggleAnimations(false);
            //wait for animation to finish
            background.SetActive(true);
            gameObject.GetComponentInParent<Image>().enabled = true;
            POSMachineText.text = "Enter Item Prices";
            buttons.SetActive(true);
            for(int i = 0; i < currentItems.Count; i++)
            {
                //set price tag active
                //set text
                priceTag[i].SetActive(true);
                // Tag i takes its text from item i's own priceText[i], so each item needs a
                // priceText entry at its arrival index.
                priceText[i].GetComponentInParent<Text>().text = currentItems[i].priceText[i].GetComponentInParent<Text>().text;
            }
            StopCoroutine("WaitForItem");
        }

        public void EnterCost(string number) //CASH TEXT
        {
            tempCost = tempCost + number;
            POSMachineText.text = tempCost;
            SoundManager.instance.PlayCalculatorSound();
        }

        /// <summary>
        /// Pads a price to two decimals from the number of digits after its point: 0 turns 3 into
        /// 3.00, 1 turns 2.5 into 2.50, 2 leaves it as is, and any other count returns null, which
        /// prints as nothing after the dollar sign.
        /// </summary>
        public string PrintCost(int count, string toPrint)
        {
            if(count == 0)
            {
                toPrint += ".00";
                
                return toPrint;
            }
            else if(count == 1)
            {
                toPrint += "0";
                return toPrint;
            }
            else if(count == 2)
            {
                return toPrint;
            }
            return null;
        }
        public void AddCost() //SUM BUTTON
        {
            SoundManager.instance.PlayCalculatorSound();
            POSMachineText.text = string.Empty;
            decimalCount = 0;
            // Counts the digits typed after the point and sets decimalCount as a side effect; e.g.
            // 12.5 gives 1 with decimalCount 1.
            int typedDecimals = ParseText(tempCost ?? string.Empty);
            
            // More than one decimal point, nothing typed or a lone point is rejected.
            float typedPrice; //totalCost from buttons = typedPrice
            if (decimalCount < 2 && float.TryParse(tempCost, out typedPrice))
            {
                bool correctAmt = false;
                for (int i = 0; i < currentItemCost.Count; i++) //check if typedPrice is 
                {
                    // Exact equality: typing 2.50 parses to the same float as a cost of 2.5 and
                    // matches, while 2.49 matches nothing.
                    if (typedPrice == currentItemCost[i]) //if it is the same as the one in the list
                    {
                        cost = cost + typedPrice; // POSMachine cash register total amt. = costTextvalue
                        
                        
                        // ParseText here reads the new total; e.g. a total of 4 gives 0 digits and
                        // shows Total Cost: $4.00.
                        int toDisplay = ParseText(cost.ToString());
                        POSMachineText.text = "Total Cost: $" + PrintCost(toDisplay, cost.ToString()); //update text
                        toShow = POSMachineText.text;
                        // A matched price is set to NaN, which equals nothing, so the same item
                        // can't be counted twice.
                        currentItemCost[i] = float.NaN;
                        itemCount++;
                        // The history line pads the typed text itself, so typing 2 adds + $2.00.
                        historyText.text = historyText.text + "+ $" + PrintCost(typedDecimals, tempCost) + "\n";

                        correctAmt = true;
                        break;
                    }
                }
                // A wrong price leaves the total and itemCount unchanged.
                if (!correctAmt)
                {
                    SoundManager.instance.PlayIncorrectSound();
                    POSMachineText.text = "Incorrect Price Entered";
                }
                // Runs after every accepted parse, matched or not; once every item is matched it
                // hides the keypad and starts the conveyor sequence.
                if (itemCount >= currentItems.Count)
                {
                    //POSMachine cash register total amt should == correctPrice
                    
                    //disable these comps
                    currentItems[0].DisableTags();
                    background.SetActive(false);
                    buttons.SetActive(false);
                    gameObject.GetComponentInParent<Image>().enabled = false;
                    StartCoroutine("TriggerAnimations"); //move to tray
                }

                else
                {
                }
            }
            else
            {
                SoundManager.instance.PlayIncorrectSound();
                POSMachineText.text = "Incorrect Price Entered";
            }
            // Typed input is dropped after every sum attempt, right or wrong.
            tempCost = null;

        }

        //call in conveyor belt
        void MoveToTray()
        {
            // Animations come back on here after WaitForItem paused them.
            Level.instance.ToggleAnimations(true);
            SoundManager.instance.PlayItemMoveSound();

            // Each call moves the next item to its tray slot; SetTrayParent runs on finish, so
            // tweens must finish in start order for trayParentIndex to match.
            LeanTween.move(currentItems[index].gameObject, trayPosition[index].transform.position, .6f).setOnComplete(SetTrayParent);
            //set item size and scale to tray's
            currentItems[index].gameObject.transform.localScale = trayPosition[index].transform.localScale;
            index++;
            // After the last item is sent, the conveyor stops and the cash transaction starts.
            if(index == currentItems.Count)
            {
                conveyorBelt.GetComponentInParent<Animator>().enabled = false;
                SoundManager.instance.SoundTwoToggle(false);
                StartCoroutine("TriggerTransaction"); //spawn currency and let POSMachine spawn it
            }
        }

        void SetTrayParent()
        {
            // Reparenting under the tray slot's parent keeps the item with the tray once it has
            // landed.
            currentItems[trayParentIndex].gameObject.transform.SetParent(trayPosition[trayParentIndex].transform.parent);
            trayParentIndex++;
        }

        /// <summary>
        /// One second after the last item is sent, shows the total on both displays, resets
        /// itemCount, loads the wallet with cost, makes the register's currency clickable and plays
        /// the register's animation; WaitForRegister brings the drawer back a second later.
        /// </summary>
        IEnumerator TriggerTransaction()
        {
            yield return new WaitForSeconds(1f);
            POSMachineText2.text = toShow;
            POSMachineText.text = cost.ToString();
            itemCount = 0;
            Wallet.instance.ResetWallet();
            Wallet.instance.SpawnWallet();
            Wallet.instance.setPrice(cost);
            
            drawer.SetActive(false);
            cashRegister.SetActive(true);
            for (int i = 0; i < currencyList.Length; i++)
            {
                currencyList[i].gameObject.GetComponentInParent<Image>().raycastTarget = true;
            }
            cashRegister.GetComponentInParent<Animator>().enabled = true;

            StartCoroutine("WaitForRegister"); //let cashRegister spawn coins

            SoundManager.instance.PlayCashRegisterSound();
            StopCoroutine("TriggerTransaction");
        }

        IEnumerator WaitForRegister()
        {
            yield return new WaitForSeconds(1f);
            drawer.SetActive(true);
            StopCoroutine("WaitForRegister");
        }

        /// <summary>
        /// Clears only the typed entry; the running total and history stay.
        /// </summary>
        public void Clear() //CLEAR BUTTON
        {
            SoundManager.instance.PlayCalculatorSound();
            POSMachineText.text = string.Empty;
            tempCost = null;
        }

        public void Total() //TOTAL BUTTON
        {
            if (itemCount > currentItems.Count)
            {

            }
        }        

        /// <summary>
        /// A quarter second after the last price, starts the conveyor animation and sound, then
        /// Delay.
        /// </summary>
        IEnumerator TriggerAnimations()
        {
                yield return new WaitForSeconds(.25f);
                conveyorBelt.GetComponentInParent<Animator>().enabled = true;
                SoundManager.instance.PlayConveyorBeltSound();
                StartCoroutine("Delay");
                StopCoroutine("TriggerAnimations");
        }

        /// <summary>
        /// After one second, sends every item to the checkout position over i + 0.2 seconds (0.2 s,
        /// 1.2 s, 2.2 s and so on), so they arrive in index order and each arrival calls
        /// MoveToTray.
        /// </summary>
        IEnumerator Delay()
        {
            yield return new WaitForSeconds(1f);
            for (int i = 0; i < currentItems.Count; i++)
            {
                LeanTween.move(currentItems[i].gameObject, checkoutPosition.transform.position, i+.2f).setOnComplete(MoveToTray);
            }
            StopCoroutine("Delay");
        }
        
        IEnumerator RegisterToCounter()
        {
            yield return null;
            while (true)
            {
            }
        }
        public void ReturnCashRegister()
        {

        }
        IEnumerator RegisterToDrawer()
        {
            yield return null;
            while (true)
            {
            }
        }

        /// <summary>
        /// Rounds to two decimals so later subtractions can land exactly on zero; e.g. 4.6999998
        /// becomes 4.7.
        /// </summary>
        public void SetChangeInPOS(float cash)
        {
            change = cash;
            change = (float)System.Math.Round(change, 2);
        }

        /// <summary>
        /// Shows the change owed padded to two decimals, e.g. 1.5 as Return: $1.50.
        /// </summary>
        public void AcceptChange()
        {
            Debug.Log(change);
            int toShow = ParseText(change.ToString());
            POSMachineText2.text = "Return: $" + PrintCost(toShow, change.ToString());
        }

        //Subtract amt from register
        public void SubtractChange(float cash)
        {
            // A payment larger than the change still owed is ignored and leaves the display as it
            // was.
            if(cash <= change)
            {
                change = change - cash;
                // Rounding after each step clears float drift: 0.3 less 0.1 gives 0.2, and 0.2
                // less 0.2 gives 0.
                change = (float)System.Math.Round(change, 2);
                int toShow = ParseText(change.ToString());
                POSMachineText2.text = "Return: $" + PrintCost(toShow, change.ToString());
            }
            // Reaching zero shows the thanks message and spawns the receipt 1.2 s later.
            if (change == 0)
            {
                POSMachineText2.text = "Thank you!";
                StartCoroutine("SpawnReceipt");
            }
        }

        IEnumerator SpawnReceipt()
        {
            yield return new WaitForSeconds(1.2f);
            Receipt.instance.SpawnReceipt();
            StopCoroutine("SpawnReceipt");
        }

        /// <summary>
        /// Returns the machine to its start for the next customer. It hides the panel if it was
        /// open and puts every currency piece back under the register at its spawn position. It
        /// also zeroes the totals, lists, counters and static indexes, so the next order fills tray
        /// slots from 0.
        /// </summary>
        public void ResetMachine()
        {
            if (background.activeSelf)
            {
                background.SetActive(false);
                instance.gameObject.SetActive(false);
            }
            //move currency back into position
            for (int i = 0; i < currencyList.Length; i++)
            {
                currencyList[i].gameObject.transform.SetParent(cashRegister.transform);
                
                currencyList[i].gameObject.transform.position = new Vector3(currencyList[i].spawnPosition.transform.position.x, currencyList[i].spawnPosition.transform.position.y, 0);
            }

            
            cost = 0;
            change = 0;
            historyText.text = string.Empty;
            POSMachineText.text = "Enter Item Prices";
            POSMachineText2.text = null;
            tempCost = null;
            currentItemCost.Clear();
            currentItems.Clear();
            itemCount = 0;
            index = 0;
            trayParentIndex = 0;
            for (int i = 0; i < priceTag.Length; i++)
            {
                priceTag[i].SetActive(false);
            }
        }

        /// <summary>
        /// Counts the characters after the first decimal point and records the number of points in
        /// decimalCount; counting stops at a second point, so 1.2.3 returns 2 with decimalCount 2,
        /// and 7 returns 0 with decimalCount 0.
        /// </summary>
        public int ParseText(string toParse)
        {
            char[] charParse;
            int digitCount = 0;
            charParse = toParse.ToCharArray();
            decimalCount = 0;
            for(int i = 0; i < charParse.Length; i++)
            {
                if(decimalCount == 1)
                {
                    Debug.Log("parse[" + i + "]: " + charParse[i]);
                    digitCount++;
                }
                if (charParse[i].Equals('.'))
                {
                    decimalCount++;
                }
                Debug.Log("DigitCount: " + digitCount);
            }
            
            return digitCount;
        }
    }

}
