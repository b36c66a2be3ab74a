/*
 * Runs one customer's visit to the counter as a chain of coroutines started by name. MoveToCounter
 * walks the customer in, and WaitThenOrder then starts the patience countdown and the
 * speech-bubble fill. A full bubble starts OrderText, which types a greeting and then requests
 * PlaceOrder, which picks distinct items and fills their order images one by one. ExitCounter ends
 * the visit: it plays a happy or angry voice depending on served, resets POSMachine and the items,
 * walks the customer out and then tells Level. The static instance points to the customer most
 * recently sent to the counter.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace HighSchoolCashier
{
    public class Customer : MonoBehaviour
    {
        public static Customer instance;
        public static System.Random random = new System.Random();

        public float customerSpeed;
        public Items[] ActiveItems;
        public int activeItemsCount;
        public float customerTime;

        public GameObject speechDialogue;
        public GameObject customerPosition;
        public GameObject[] orderImage;
        public List<int> orders;
        public GameObject[] trayPositions;

        public int orderCount;

        public Text orderText;

        public Image[] expressions;
        public Image patience;
        public GameObject exitPosition;

        public bool served;
        public bool gender;

        public int cutoff;
        public int timePassed;
        public float tempTime;
        int expressionNo;

        void Start()
        {
            served = true;
            patience.fillAmount = 1;
            expressionNo = 0;
            timePassed = 0;
            tempTime = 0;
            // The cast applies before the division, so a customerTime of 44 gives a cutoff of 4
            // and 12.9 gives 12/11 = 1. Below 11 seconds the cutoff is 0, and the face changes
            // every second.
            cutoff = (int)customerTime / 11;
            for (int i = 0; i < orderImage.Length; i++)
            {
                orderImage[i].SetActive(false);
            }
        }

        public void MoveToCounter(GameObject position)
        {
            instance = this;
            speechDialogue.SetActive(true);
            orderText.enabled = false;
            POSMachine.instance.SetTrayPosition(trayPositions);
            speechDialogue.GetComponentInParent<Image>().fillAmount = 0f;
            LeanTween.move(gameObject, position.transform.position, 2.5f);
            SoundManager.instance.PlayFootStepSound();
            // The 2.5s walk ends just before WaitThenOrder's 2.6s delay, so ordering begins after
            // the customer arrives.
            StartCoroutine("WaitThenOrder");
        }


        IEnumerator DrainPatience()
        {
            yield return null;
            expressionNo = 0;
            // Counts down from customerTime once per second while the patience bar loses
            // 1/customerTime per tick, so the bar empties as the count reaches zero.
            tempTime = customerTime;
            while (true)
            {
                yield return new WaitForSeconds(1);
                tempTime--;
                timePassed++;
                patience.fillAmount -= (1 / customerTime);
                // Every cutoff seconds the face steps to the next expression; with a cutoff of 4
                // it changes at 4, 8 and 12 seconds. Voice lines play at steps 3, 5 and 8, and
                // steps past 10 keep the last face.
                if (timePassed >= cutoff)
                {
                    timePassed = 0;
                    expressionNo++;
                    if (expressionNo <= 10)
                    {
                        gameObject.GetComponentInParent<Image>().sprite = expressions[expressionNo].sprite;
                    }
                    if (expressionNo == 3)
                    {
                        SoundManager.instance.PlayWaitingVoice();
                    }
                    if (expressionNo == 5)
                    {
                        SoundManager.instance.PlayWaitingVoice2();
                    }
                    if (expressionNo == 8)
                    {
                        SoundManager.instance.PlayWaitingVoice3();
                    }
                    Debug.Log(expressionNo);
                }
                // The exact zero test expects customerTime to be a whole number. On timeout,
                // served is cleared before ExitCounter, so the angry voice plays and Level is told
                // the customer wasn't served.
                if (tempTime == 0)
                {
                    served = false;
                    Receipt.instance.ResetReceipt();
                    POSMachine.instance.cashRegister.SetActive(false);
                    Wallet.instance.DisableWallet();
                    Wallet.instance.ResetWallet();
                    ExitCounter();
                    Currency.clones.Clear();
                }
            }
        }


        IEnumerator WaitThenOrder()
        {
            yield return new WaitForSeconds(2.6f);
            StartCoroutine("DrainPatience");
            StartCoroutine("DialogueAnimation");
            SoundManager.instance.PlayOrderDialogueSound();
            // The Animator stays off while the customer waits at the counter; ExitCounter and
            // ResetCustomer switch it back on.
            gameObject.GetComponentInParent<Animator>().enabled = false;
            StopCoroutine("WaitThenOrder");
        }

        IEnumerator DialogueAnimation()
        {
            yield return null;
            while(true)
            {
                // A wait shorter than a frame makes this step run about once per frame, and at
                // 0.025 per step the bubble fills in about 40 steps.
                yield return new WaitForSeconds(0.0015625f);
                if (speechDialogue.GetComponentInParent<Image>().fillAmount < 1f)
                {
                    speechDialogue.GetComponentInParent<Image>().fillAmount += 0.025f;
                }
                else if (speechDialogue.GetComponentInParent<Image>().fillAmount == 1f)
                {
                    StartCoroutine("OrderText");
                    StopCoroutine("DialogueAnimation");
                }
            }
            
        }

        public void PlaceOrder()
        {
            // orders holds orderCount distinct indices into ActiveItems, so orderCount can't
            // exceed ActiveItems.Length, and orderImage needs at least orderCount entries.
            orders = GenerateRandom(orderCount, ActiveItems.Length);
            for (int i = 0; i < orders.Count; i++)
            {
                orderImage[i].SetActive(true);
                orderImage[i].GetComponentInParent<Image>().sprite = ActiveItems[orders[i]].gameObject.GetComponentInParent<Image>().sprite;
                orderImage[i].GetComponentInParent<Image>().type = Image.Type.Filled;
                orderImage[i].GetComponentInParent<Image>().fillMethod = Image.FillMethod.Vertical;
                orderImage[i].GetComponentInParent<Image>().fillOrigin = 0;
                orderImage[i].GetComponentInParent<Image>().fillAmount = 0;
                orderImage[i].GetComponentInParent<Image>().preserveAspect = true;
                // Each chosen item gets setCustomer with its own itemNo and accepts clicks;
                // ResetActiveItems turns clicks back off.
                ActiveItems[orders[i]].setCustomer(ActiveItems[orders[i]].itemNo);
                ActiveItems[orders[i]].GetComponentInParent<Image>().raycastTarget = true;
            }
            SoundManager.instance.PlayOrderVoice();
            StartCoroutine("AnimateOrders");
        }

        IEnumerator AnimateOrders()
        {
            yield return new WaitForSeconds(1);
            orderText.enabled = false;
            for (int i = 0; i < orders.Count; i++)
            {
                yield return new WaitForSeconds(0.0015625f);
                // Adds 0.05 per step until the image is full, and i-- repeats the same index until
                // then. The images therefore fill one after another, about 20 steps each, with a
                // pop sound as each completes.
                if (orderImage[i].GetComponentInParent<Image>().fillAmount != 1)
                {
                    orderImage[i].GetComponentInParent<Image>().fillAmount += 0.05f;
                }
                if (orderImage[i].GetComponentInParent<Image>().fillAmount == 1)
                {
                    SoundManager.instance.PlayOrderItemPopSound();
                    if (orderImage[orders.Count - 1].GetComponentInParent<Image>().fillAmount == 1)
                    {
                        StopCoroutine("AnimateOrders");
                    }
                }
                else
                {
                    i--;
                }
            }
        }

        /// <summary>
        /// Stops the ordering coroutines by name; DrainPatience and Wait are left running.
        /// </summary>
        public void StopCoroutines()
        {
            StopCoroutine("WaitThenOrder");
            StopCoroutine("DialogueAnimation");
            StopCoroutine("AnimateOrders");
            StopCoroutine("OrderText");

        }

        public void ExitCounter()
        {

            // Destroys every copy made by Currency.SpawnClone; the list itself is emptied in
            // DrainPatience on timeout.
            for (int i = 0; i < Currency.clones.Count; i++)
            {
                DestroyImmediate(Currency.clones[i]);
            }

            StopCoroutine("DrainPatience");

            for (int i = 0; i < orderImage.Length; i++)
            {
                orderImage[i].SetActive(false);
            }
            speechDialogue.SetActive(false);
            gameObject.GetComponentInParent<Animator>().enabled = true;
            ResetActiveItems();
            if (served)
            {
                SoundManager.instance.PlayHappyExitVoice();
            }
            else
            {
                SoundManager.instance.PlayAngryExitVoice();
            }
            POSMachine.instance.ResetMachine();
            SoundManager.instance.PlayFootStepSound();
            LeanTween.move(gameObject, exitPosition.transform.position, 1.6f);
            // Wait's 1.8s outlasts the 1.6s walk out, so Level moves to the next customer only
            // after this one has left.
            StartCoroutine("Wait");
        }
        IEnumerator Wait()
        {
            yield return new WaitForSeconds(1.8f);
            Level.instance.NextCustomer(served);
            StopCoroutine("Wait");
        }

        public void ResetActiveItems()
        {
            // DisableTags is called on the first item only, so ActiveItems must not be empty.
            ActiveItems[0].DisableTags();
            for (int i = 0; i < ActiveItems.Length; i++)
            {
                // Each item goes back under the parent of GameManager's reference object at its
                // stored position, with z 0, unit scale and clicks off.
                ActiveItems[i].gameObject.transform.SetParent(GameManager.instance.itemsReferenceObject.transform.parent);
                float posX = ActiveItems[i].position.x;
                float posY = ActiveItems[i].position.y;
                ActiveItems[i].gameObject.transform.position = new Vector3(posX, posY, 0);
                ActiveItems[i].gameObject.transform.localScale = new Vector3(1, 1, 1);
                ActiveItems[i].GetComponentInParent<Image>().raycastTarget = false;
            }
        }

        public void ResetCustomer()
        {
            // cancelAll stops every LeanTween tween, not only this customer's.
            LeanTween.cancelAll();
            timePassed = 0;
            expressionNo = 0;
            patience.fillAmount = 1;
            served = true;
            gameObject.GetComponentInParent<Image>().sprite = expressions[0].sprite;
            cutoff = (int)customerTime / 11;
            gameObject.transform.position = customerPosition.transform.position;
            gameObject.GetComponentInParent<Animator>().enabled = true;
            speechDialogue.GetComponentInParent<Image>().fillAmount = 0;
            speechDialogue.SetActive(false);
            for (int i = 0; i < orderImage.Length; i++)
            {
                orderImage[i].SetActive(false);
            }
        }

        public static List<int> GenerateRandomNumbers(int count, int min, int max)
        {
            // Picks count distinct numbers in [min, max) with one draw per slot. For each i from
            // max - count to max - 1, it draws from [min, i]; if that number is taken, it uses i,
            // which earlier draws could not reach. For count 2, min 0 and max 5, i = 3 draws 1,
            // then i = 4 draws 1 again, so 4 is added, giving {1, 4}. count above max - min makes
            // Random.Next throw.
            HashSet<int> hash_set = new HashSet<int>();

            for (int i = max - count; i < max; i++)
            {
                if (!hash_set.Add(random.Next(min, i + 1)))
                {
                    hash_set.Add(i);
                }
            }

            List<int> result = hash_set.ToList();

            // HashSet gives no useful order, so a Fisher–Yates shuffle randomizes the order of the
            // picks.
            for (int i = result.Count - 1; i > 0; i--)
            {
                int rnd = random.Next(i + 1);

                int value = result[rnd];
                result[rnd] = result[i];
                result[i] = value;
            }


            return result;
        }
        public List<int> GenerateRandom(int count, int limit)
        {
            return GenerateRandomNumbers(count, 0, limit);
        }
        IEnumerator OrderText()
        {
            orderText.enabled = true;
            string[] message = { "Hi, I'd like to order...", "Hello, could I get...", "Hey, I want..." };
            // UnityEngine.Random.Range with ints excludes the upper bound, so msgNo is 0, 1 or 2,
            // one per greeting.
            int msgNo = Random.Range(0, 3);
            char[] msgChar = message[msgNo].ToCharArray();
            string typed = string.Empty;
            // Types one character every 0.06s with a click sound, then requests PlaceOrder through
            // StartCoroutine by name.
            for (int i = 0; i < msgChar.Length; i++)
            {
                typed += msgChar[i];
                orderText.text = typed;
                SoundManager.instance.PlayCalculatorSound();
                yield return new WaitForSeconds(0.06f);
            }
            StartCoroutine("PlaceOrder");
        }
    }
}
