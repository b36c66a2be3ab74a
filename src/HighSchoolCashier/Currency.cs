/*
 * Lets the player pay out change by dragging money pieces from a register tray into a wallet,
 * checked against POSMachine. A register piece can be dragged only if its value is no more than
 * the change POSMachine reports. When it is dropped inside the wallet's world-space box, it leaves
 * a fresh copy in its place, subtracts its value and tweens into the wallet; anywhere else, it
 * slides back. Pieces flagged fromWallet can instead be dropped on the register's box, which
 * updates POSMachine and resets the Wallet after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace HighSchoolCashier
{
    public class Currency : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public float value;
        public GameObject registerPosition;
        public GameObject walletPosition;
        public GameObject clone;
        public GameObject wrongClickParticle;

        public bool fromWallet = false;
        public bool dragable = false;

        public Vector3 tempPosition;

        public GameObject spawnPosition;

        public GameObject parentReference;
        public GameObject walletParentReference;
        /// <summary>
        /// Shared by all instances: each copy made by SpawnClone is kept here so Customer can
        /// destroy them all when a visit ends.
        /// </summary>
        public static List<GameObject> clones = new List<GameObject>();

        void Start()
        {

        }

        public void SpawnClone()
        {
            Debug.Log("cloning");
            // The copy is taken after OnBeginDrag has reparented this piece. It is then placed
            // under that same parent at unit scale, with this piece's size and value, and marked
            // as a register piece.
            clone = Instantiate(gameObject, spawnPosition.transform.position, Quaternion.identity);
            gameObject.GetComponentInParent<Image>().raycastTarget = true;
            clones.Add(clone);
            clone.transform.SetParent(gameObject.transform.parent);
            clone.transform.localScale = new Vector3(1, 1, 1);
            clone.GetComponentInParent<Currency>().fromWallet = false;
            clone.GetComponentInParent<RectTransform>().sizeDelta = gameObject.GetComponentInParent<RectTransform>().sizeDelta;
            clone.GetComponentInParent<Currency>().value = value;
        }

        public void MoveToRegister()
        {
        }

        /// <summary>
        /// Waits 0.2s so the 0.1s move onto the register finishes before POSMachine and the Wallet
        /// are updated.
        /// </summary>
        IEnumerator Wait()
        {
            yield return new WaitForSeconds(0.2f);

            POSMachine.instance.SubtractChange(value);
            POSMachine.instance.AcceptChange();
            Wallet.instance.ResetWallet();
            StopCoroutine("Wait");
        }

        public void MoveToWallet()
        {
        }

        public void OnDrag(PointerEventData eventData)
        {

            if (dragable)
            {
                // Assigning a Vector2 sets z to 0, so the piece follows the pointer at world depth
                // zero.
                gameObject.transform.position = new Vector2(Camera.main.ScreenToWorldPoint(eventData.position).x, Camera.main.ScreenToWorldPoint(eventData.position).y);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {

            float posX = Camera.main.ScreenToWorldPoint(eventData.position).x;
            float posY = Camera.main.ScreenToWorldPoint(eventData.position).y;

            if (dragable)
            {
                if (!gameObject.GetComponentInParent<Currency>().fromWallet)
                {
                    // Wallet drop box in world units is x 3.3 to 6.5 and y 25.5 to 27.5. A release
                    // at (4, 26) is accepted; one at (7, 26) misses, and the piece slides back to
                    // the spawn point.
                    if (posX >= 3.3f && posX <= 6.5f && posY >= 25.5 && posY <= 27.5)
                    {
                        SpawnClone();
                        POSMachine.instance.SubtractChange(value);
                        gameObject.transform.localScale = walletPosition.transform.localScale;
                        LeanTween.move(gameObject, walletPosition.transform.position, 0.3f);
                        StartCoroutine("AnimationDelay");
                        // With raycasts off, the piece can't be picked up again once it is in the
                        // wallet.
                        gameObject.GetComponentInParent<Image>().raycastTarget = false;
                    }
                    else
                    {
                        LeanTween.move(gameObject, spawnPosition.transform.position, 0.1f);
                        
                    }
                }
                else
                {
                    if (posX >= -3.8f && posX <= 2.5f && posY >= 24f && posY <= 28f)
                    {
                        LeanTween.move(gameObject, registerPosition.transform.position, 0.1f);
                        StartCoroutine("Wait");
                    }
                    else
                    {
                        LeanTween.move(gameObject, spawnPosition.transform.position, 0.1f);
                    }
                }
            }
        }

        IEnumerator AnimationDelay()
        {
            yield return new WaitForSeconds(0.3f);
            // Reparents only after the 0.3s move into the wallet has had time to finish.
            gameObject.transform.SetParent(walletParentReference.gameObject.transform);
            StopCoroutine("AnimationDelay");
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!gameObject.GetComponentInParent<Currency>().fromWallet)
            {
                // AcceptChange runs before change is read, so the comparison uses whatever state
                // that call leaves.
                POSMachine.instance.AcceptChange();
                if (value <= POSMachine.instance.change)
                {
                    dragable = true;
                    // A value of 0.50 or less counts as a coin: 0.25 plays the coin sound, and 1
                    // plays the currency sound.
                    if (value <= 0.50f)
                    {
                        SoundManager.instance.PlayCoinSound();
                    }
                    else
                    {
                        SoundManager.instance.PlayCurrencySound();
                    }
                    gameObject.transform.SetParent(parentReference.transform);
                }
                else
                {
                    dragable = false;
                    // A piece worth more than the change is refused: a particle appears 5 units
                    // nearer on z, flipped about x, and is destroyed after 1.3s.
                    Vector3 spawnLocation = new Vector3(transform.position.x,transform.position.y,transform.position.z-5);
                    SoundManager.instance.PlayIncorrectSound();
                    var particle = Instantiate(wrongClickParticle, spawnLocation, Quaternion.Euler(180, 0, 0));
                    particle.transform.SetParent(gameObject.transform.parent);
                    Destroy(particle, 1.3f);
                }
            }
            else
            {
                dragable = true;
                SoundManager.instance.PlayCurrencySound();
                gameObject.transform.SetParent(registerPosition.gameObject.transform);
            }

        }
    }
}
