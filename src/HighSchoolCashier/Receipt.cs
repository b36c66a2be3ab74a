/*
 * Runs the receipt handoff at checkout. Spawning the receipt clears leftover currency clones and
 * grows the receipt's fill in steps. Dragging it off tweens it to the wallet, and a timed sequence
 * then resets the receipt, closes and resets the wallet, and sends the customer away.
 * Receipt.instance is a scene singleton that other classes use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;

namespace HighSchoolCashier
{
    public class Receipt : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {

        /// <summary>
        /// Set by the first Awake; a later duplicate destroys its own GameObject.
        /// </summary>
        public static Receipt instance;

        public GameObject receiptPosition;
        public GameObject walletPosition;
        public GameObject walletParentReference;

        void Awake()
        {
            if (instance == null)
                instance = this;
            else if (instance != this)
                Destroy(gameObject);
        }
      
        public void SpawnReceipt()
        {
            SoundManager.instance.PlayReceiptSound();
            POSMachine.instance.cashRegister.SetActive(false);
            // Each object in Currency.clones is destroyed at once, before the fill coroutine
            // starts.
            for (int i = 0; i < Currency.clones.Count; i++)
            {
                DestroyImmediate(Currency.clones[i]);
            }
            StartCoroutine("FillReceipt");
        }

        public void ResetReceipt()
        {
            // The Image searched is the one on this object or on its nearest ancestor that has
            // one.
            gameObject.GetComponentInParent<Image>().fillAmount = 0;
            gameObject.transform.SetParent(receiptPosition.transform.parent);
            Debug.Log("resetting receipt");
            gameObject.transform.position = new Vector3(receiptPosition.transform.position.x, receiptPosition.transform.position.y,0);
        }

       
        public void MoveToWallet()
        {
        }

        IEnumerator CloseWalletAndExit()
        {

            SoundManager.instance.PlayWalletSound();
            // The two 0.3 s waits let the 0.2 s tween reach the wallet before the receipt is
            // reparented and then reset.
            yield return new WaitForSeconds(0.3f);
            gameObject.transform.SetParent(walletParentReference.gameObject.transform);
            yield return new WaitForSeconds(0.3f);
            ResetReceipt();
            POSMachine.instance.cashRegister.SetActive(false);
            Wallet.instance.DisableWallet();
            Wallet.instance.ResetWallet();
            Customer.instance.ExitCounter();
            StopCoroutine("CloseWalletAndExit");
        }

        IEnumerator FillReceipt()
        {
            while(true)
            {
                 yield return new WaitForSeconds(0.05f);
                gameObject.GetComponentInParent<Image>().fillAmount += 0.05f;

                // Unity clamps fillAmount to 0..1, so after about 20 steps, roughly one second,
                // the sum reaches 1 and the loop ends.
                if(gameObject.GetComponentInParent<Image>().fillAmount == 1)
                {
                    break;
                }

            }
            Debug.Log("stop");
            StopCoroutine("FillReceipt");


        }

       

        public void OnDrag(PointerEventData eventData)
        {
            // Assigning a Vector2 sets z to 0, which matches the z that ResetReceipt uses.
            gameObject.transform.position = new Vector2(Camera.main.ScreenToWorldPoint(eventData.position).x, Camera.main.ScreenToWorldPoint(eventData.position).y);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            LeanTween.move(gameObject, walletPosition.transform.position, 0.2f);
            StartCoroutine("CloseWalletAndExit");
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
        }
    }
}
