/*
 * Runs one level of the cashier game: it lays out a random set of food items on the counter, walks
 * customers to the counter one at a time, and offers candy and robot supplies that act on the
 * current customer. Load must run first. It resets the counters, reads the level's item counts
 * from PlayerStats, shows placeholders in every counter slot and then replaces the first slots
 * with shuffled real items. NextCustomer advances the shared count and ends the level through
 * GameManager after the last customer. ToggleAnimations is also driven from the POS machine, which
 * pauses the counter while prices are typed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using ConsoliGSS;

namespace HighSchoolCashier
{
    public class Level : MonoBehaviour
    {
        /// <summary>
        /// Set by Load rather than Awake, so it stays null until a Level has been loaded.
        /// </summary>
        public static Level instance;

        /// <summary>
        /// Index into customers of the customer now at, or heading to, the counter; NextCustomer
        /// advances it.
        /// </summary>
        public int count;
        public GameObject level;
        public int levelNo;

        public Items[] food; //array of all possible items on the counter
        /// <summary>
        /// Placeholders, one per counter slot; index i sits on positions[i], so positions needs at
        /// least as many entries.
        /// </summary>
        public GameObject[] inactiveItems;
        public List<Customer> customers;
        /// <summary>
        /// Current customer that FeedCandy, AnimateCandy and Robot act on; set by SpawnCustomer and
        /// NextCustomer.
        /// </summary>
        Customer customer;
        public CashRegister cashRegister; //reference to cash register in the posMachine;

        public int trayCount;

        public GameObject[] positions; //food positions in counter
        public GameObject counterPosition; //position where customers need to stand
        public int customerServedCount; //count of how many times a customer has been served with the correct change
        /// <summary>
        /// One generator shared by every Level and by the static GenerateRandomNumbers.
        /// </summary>
        public static System.Random random = new System.Random();
        /// <summary>
        /// Shuffled indices into food; the item at list position i is placed on counter slot i.
        /// </summary>
        public List<int> foodIndex;
        private float x, y;
        public List<Items> activeItems;
        public int itemCount; //items spawned in the counter | defines difficulty
        /// <summary>
        /// Size of the pool in food that items are drawn from, read per level; it must not exceed
        /// food.Length and must be at least itemCount.
        /// </summary>
        public int foodCount;
        public GameObject uiTargetText;
        public GameObject candy;
        public GameObject candyPos1, candyPos2;
        public GameObject flyingCandy;
        //supply ui Text References
        public Text coolCandyText;
        public Text traysText;
        public Text coinsText;
        public Text robotsText;
        public void Load()
        {
            gameObject.SetActive(true);
            // The first Level loaded becomes the shared instance; a different Level destroys its
            // own GameObject.
            if (instance == null)
                instance = this;
            else if (instance != this)
                Destroy(gameObject);

            count = 0;
            customerServedCount = 0;
            // Both counts are indexed by levelNo, so levelNo must lie within the PlayerStats
            // arrays.
            itemCount = PlayerStats.activeItems[levelNo];
            foodCount = PlayerStats.totalItems[levelNo];
            coinsText.text = PlayerStats.coins.ToString();
            coolCandyText.text = PlayerStats.coolCandy.ToString();
            robotsText.text = PlayerStats.robots.ToString();
            traysText.text = PlayerStats.trays.ToString();

            // Order matters: SpawnInactive shows a placeholder in every slot and SpawnItems then
            // hides the placeholder under each slot it fills, so swapping them would leave
            // placeholders showing over items.
            SpawnInactive();
            SpawnItems();
        }

        /// <summary>
        /// Places each placeholder on its slot and copies the slot's scale and size; its image
        /// keeps its aspect and ignores raycasts so it can't be clicked.
        /// </summary>
        public void SpawnInactive()
        {
            for(int i = 0; i < inactiveItems.Length; i++)
            {
                inactiveItems[i].SetActive(true);
                x = positions[i].transform.position.x;
                y = positions[i].transform.position.y;

                inactiveItems[i].transform.position = new Vector3(x, y, 0);
                inactiveItems[i].transform.localScale = positions[i].gameObject.transform.localScale;
                inactiveItems[i].GetComponentInParent<RectTransform>().sizeDelta = positions[i].gameObject.GetComponentInParent<RectTransform>().sizeDelta;

                inactiveItems[i].GetComponentInParent<Image>().preserveAspect = true;
                inactiveItems[i].GetComponentInParent<Image>().raycastTarget = false;
            }
        }
        /// <summary>
        /// Logs the tap and makes the ad call one second later through showButtonAd.
        /// </summary>
        public void AdsButtonClick()
        {

            ConsoliGSSUtills.logScreen("Add button Clicked");
            StartCoroutine(showButtonAd());
        }
        IEnumerator showButtonAd()
        {
            yield return new WaitForSeconds(1f);
            ConsoliGSSUtills.showAd(5);
        }
        public void SpawnItems()
        {
            //set items active
            //set item position
            //set item scale and size
            //disable raycast target
            activeItems = new List<Items>();
            // Picks itemCount distinct indices from 0 to foodCount - 1 in random order; e.g.
            // itemCount 3 and foodCount 6 could give [4, 0, 5].
            foodIndex = GenerateRandom(itemCount, foodCount);

            for (int i = 0; i < foodIndex.Count; i++)
            {
                food[foodIndex[i]].gameObject.SetActive(true);
                activeItems.Add(food[foodIndex[i]]);
                // The price comes from PlayerStats by the item's own itemNo, not by its index in
                // food.
                food[foodIndex[i]].cost = PlayerStats.prices[food[foodIndex[i]].itemNo];
                x = positions[i].transform.position.x;
                y = positions[i].transform.position.y;

                food[foodIndex[i]].gameObject.transform.position = new Vector3(x, y, 0);
                food[foodIndex[i]].position = new Vector3(x, y, 0);
                food[foodIndex[i]].gameObject.transform.localScale = positions[i].gameObject.transform.localScale;
                food[foodIndex[i]].gameObject.GetComponentInParent<RectTransform>().sizeDelta = positions[i].gameObject.GetComponentInParent<RectTransform>().sizeDelta;
                
                food[foodIndex[i]].gameObject.GetComponentInParent<Image>().preserveAspect = true;
                food[foodIndex[i]].gameObject.GetComponentInParent<Image>().raycastTarget = false;
                
                food[foodIndex[i]].gameObject.GetComponentInParent<Animator>().enabled = true;
                // Slot i now holds a real item, so its placeholder is hidden; itemCount must not
                // exceed inactiveItems.Length or positions.Length.
                inactiveItems[i].SetActive(false);
            }
        }
        /// <summary>
        /// Finishes a candy feed one second after FeedCandy, once the 0.9 s flight has ended. It
        /// reads customer at that moment, refills that customer's timer and patience bar, restores
        /// the first expression, spends one candy, saves, and updates the gameplay counter.
        /// </summary>
        IEnumerator AnimateCandy()
        {
            // A second feed within a second sets flyingCandy anew, so each feed keeps its own copy.
            GameObject copy = flyingCandy;
            yield return new WaitForSeconds(1f);
            SoundManager.instance.PlayOrderItemPopSound();
            customer.tempTime = customer.customerTime;
            customer.timePassed = 0;
            customer.gameObject.GetComponentInParent<Image>().sprite = customer.expressions[0].sprite;
            customer.patience.fillAmount = 1;
            PlayerStats.coolCandy--;
            PlayerStats.SaveShopOptions();
            GameManager.instance.levelInstructions.candyGamePlay.text = PlayerStats.coolCandy.ToString(); //update UI text - gameplay
            Destroy(copy);
        }
        public void FeedCandy()
        {
            if (PlayerStats.coolCandy >= 1)
            {
                
                // The candy is parented to candyPos1's parent so it is drawn in the same UI space,
                // then tweened to candyPos2 over 0.9 s.
                flyingCandy =Instantiate(candy, new Vector3(candyPos1.transform.position.x, candyPos1.transform.position.y, 0), Quaternion.identity);
                flyingCandy.transform.SetParent(candyPos1.transform.parent);
                flyingCandy.GetComponentInParent<RectTransform>().sizeDelta = new Vector2(30, 30);
               
                flyingCandy.transform.localScale = candyPos1.transform.localScale;
                LeanTween.move(flyingCandy, new Vector3(candyPos2.transform.position.x, candyPos2.transform.position.y, 0), .9f);
                
                // StartCoroutine can't run on an inactive GameObject, so the candy supply and the
                // customer's timer change only while this Level is active.
                if (transform.gameObject.activeSelf)
                {
                    StartCoroutine("AnimateCandy");
                }
            }
            else
            {
                SoundManager.instance.PlayIncorrectSound();
            }
        }
        /// <summary>
        /// Spends one robot to finish the current customer at once: it marks them served, clears
        /// the receipt, register, wallet and currency clones, and sends the customer away from the
        /// counter.
        /// </summary>
        public void Robot()
        {
            if (PlayerStats.robots >= 1)
            {
                customer.served = true;
                PlayerStats.robots--;
                PlayerStats.SaveShopOptions();
                GameManager.instance.levelInstructions.robotsGamePlay.text = PlayerStats.robots.ToString(); //update UI text - gameplay
                Receipt.instance.ResetReceipt();
               
                POSMachine.instance.cashRegister.SetActive(false);
                Wallet.instance.DisableWallet();
                Wallet.instance.ResetWallet();
                customer.StopCoroutines();
                customer.ExitCounter();
                Currency.clones.Clear();

            }
            else
            {
                SoundManager.instance.PlayIncorrectSound();
            }
        }
        /// <summary>
        /// Shows the first customerNo customers with their speech hidden and sends customers[0] to
        /// the counter; customerNo must be at least 1 and no more than customers.Count.
        /// </summary>
        public void SpawnCustomer(int customerNo)
        {
            for (int i = 0; i < customerNo; i++)
            {
                customers[i].gameObject.SetActive(true);
                customers[i].speechDialogue.SetActive(false);
            }
            customer = customers[0];
            customers[0].MoveToCounter(counterPosition);
        }

        //prevent crash
        public void NextCustomer(bool served)
        {
            // count now points at the next customer; when it reaches customers.Count every
            // customer has been handled and the level ends.
            count++;
            if(count < customers.Count)
            {
                // Waiting customers start from one of four spots taken by count % 4; e.g. count 5
                // uses customers[1].customerPosition, while counts 1 to 3 use the customer's own
                // spot.
                customers[count].gameObject.transform.position = new Vector3(customers[count % 4].customerPosition.transform.position.x, customers[count % 4].customerPosition.transform.position.y);
                customers[count].MoveToCounter(counterPosition);
                customer = customers[count];
                if (served)
                {
                    customerServedCount++;
                    // Shows served over total, e.g. 3/8 with eight customers.
                    uiTargetText.GetComponentInParent<Text>().text = customerServedCount.ToString() + "/" + customers.Count.ToString(); //update ui
                }
            }
            else
            {
                SoundManager.instance.StopFootStepSound();
                // The last customer's serve still counts towards customerServedCount before
                // GameManager ends the level.
                if (served)
                {
                    customerServedCount++;
                }
                
                // Counter items are paused before the end-of-level flow starts.
                ToggleAnimations(false);
                ConsoliGSSUtills.logScreen("Level Completed");
                GameManager.instance.EndLevel();
            }
        }

        /// <summary>
        /// Turns the counter items' animations on or off, and for every entry in Items.clones its
        /// Animator and ParticleSystem (Play on true, Stop on false); each clone needs both
        /// components on itself or a parent.
        /// </summary>
        public void ToggleAnimations(bool toggle)
        {
            for(int i = 0; i < activeItems.Count; i++)
            {
                activeItems[i].ToggleAnimation(toggle);
            }
            Debug.Log("clones count: " + Items.clones.Count);
            for(int i = 0; i < Items.clones.Count; i++)
            {
                Debug.Log("clones no: " + i);
                Items.clones[i].gameObject.GetComponentInParent<Animator>().enabled = toggle;
                if (toggle)
                {
                    Items.clones[i].gameObject.GetComponentInParent<ParticleSystem>().Play();
                }
                else
                {
                    Items.clones[i].gameObject.GetComponentInParent<ParticleSystem>().Stop();
                }
            }
        }
        public void Unload()
        {
            // Both lists are emptied, so customers has to be filled again before SpawnCustomer or
            // NextCustomer runs on this Level.
            activeItems.Clear();
            customers.Clear();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Draws count distinct values from min to max - 1. Each step i, from max - count up to max
        /// - 1, draws from min..i, and when that value is taken it adds i instead, which can't be
        /// taken yet because earlier values never exceed i - 1. count must not exceed max - min.
        /// </summary>
        public static List<int> GenerateRandomNumbers(int count, int min, int max)
        {
            HashSet<int> hashset = new HashSet<int>();
            // E.g. count 2, min 0, max 5: i is 3 then 4; drawing 1 and then 1 again adds 1 and
            // then 4.
            for (int i = max - count; i < max; i++)
            {
                //if already present, swap it
                if (!hashset.Add(random.Next(min, i + 1)))
                {
                    hashset.Add(i);
                }
            }

            // HashSet order isn't random, so the list is shuffled by swapping each position, from
            // the end, with a random position at or before it.
            List<int> result = hashset.ToList();
            // suffle them for true randomization
            for (int i = result.Count - 1; i > 0; i--)
            {
                int k = random.Next(i + 1);
                var value = result[k];
                result[k] = result[i];
                result[i] = value;
            }

            return result;
        }
        /// <summary>
        /// Returns count distinct indices in 0..limit - 1 in random order.
        /// </summary>
        public List<int> GenerateRandom(int count, int limit)
        {
            return GenerateRandomNumbers(count, 0, limit);
        }
    }
}
