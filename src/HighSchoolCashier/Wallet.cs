/*
 * Hands the customer one payment note. setPrice picks the first currency in the array whose value
 * covers the price, makes it draggable, tweens it to currencyPosition, works out the change and
 * passes that change to the POS machine. ResetWallet returns every note, hidden, to the wallet
 * parent, and the fill methods show or hide the wallet image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HighSchoolCashier
{
    public class Wallet : MonoBehaviour
    {
        public static Wallet instance = null;
        public Currency[] currency;
        public GameObject currencyPosition;
        public float price;
        public float change;
        public Currency spawn;
        public GameObject walletParentReference;

        void Awake()
        {
            if (instance == null)
            {
                //if not, set instance to this
                instance = this;
            }

            //If instance already exists and it's not this:
            else if (instance != this)
            {
                //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a Wallet.
                Destroy(gameObject);
            }
            // All notes start hidden; only the one chosen by CalculateCurrency is shown.
            for (int i = 0; i < currency.Length; i++)
            {
                currency[i].gameObject.SetActive(false);
            }

        }
        public void setPrice(float cost)
        {
            price = cost;
            // Must run before SetChangeInPOS, since it computes change.
            SpawnCurrencyNotes();
            POSMachine.instance.SetChangeInPOS(change); 
        }

        public void SpawnWallet()
        {
            gameObject.GetComponentInParent<Image>().fillAmount = 1;
        }

        public void ResetWallet()
        {
            for(int i=0;i < currency.Length; i++)
            {
                currency[i].gameObject.transform.SetParent(walletParentReference.gameObject.transform);
                currency[i].gameObject.SetActive(false);
                currency[i].gameObject.transform.position = gameObject.transform.position;
            } 
        }

        public void DisableWallet()
        {
            gameObject.GetComponentInParent<Image>().fillAmount = 0;
        }

        void SpawnCurrencyNotes()
        {
            spawn = CalculateCurrency(price);
            spawn.gameObject.SetActive(true);
            spawn.gameObject.GetComponentInParent<Image>().raycastTarget = true;
            LeanTween.move(spawn.gameObject, currencyPosition.transform.position, 1);
            // Example: with values 1, 5 and 10 in that order and a price of 7.5, the 10 note is
            // chosen and change is 2.5.
            change = spawn.value - price;
        }

        Currency CalculateCurrency(float cost)
        {
            for (int i = 0; i < currency.Length; i++)
            {
                // The first match wins, so the array order decides which note pays; if no value
                // covers the cost, null is returned.
                if (currency[i].value >= cost)
                {
                    currency[i].dragable = true;
                    currency[i].fromWallet = true;
                    return currency[i];
                }
            }
            return null;
        }

        int RoundUp(int toRound)
        {
            // Adds a full 10 even on multiples: 23 gives 30, and 30 gives 40.
            return (10 - (toRound % 10)) + toRound;
        }

        int RoundDown(int toRound)
        {
            // 23 gives 20; 30 stays 30.
            return toRound - (toRound % 10);
        }



    }
}
