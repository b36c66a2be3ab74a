/*
 * Makes a shop item draggable; a drag counts only when the item's itemNo matches the itemCheck
 * number set through setCustomer. OnBeginDrag records the original parent, and an accepted
 * OnEndDrag leaves a clone in the item's place under that parent. It then tweens the item onto the
 * next conveyor slot, registers its cost with POSMachine and shows a formatted price tag when the
 * tween finishes. The static slot and tag counters are shared by every item, so DisableTags resets
 * them for the next sequence.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace HighSchoolCashier
{
    public class Items : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Sent to the POS machine and formatted into the price tag text.
        /// </summary>
        public float cost = 0;

        public GameObject[] priceTag;
        public GameObject[] priceText;

        /// <summary>
        /// Index into conveyorBelt for the next accepted item; every item shares it.
        /// </summary>
        public static int positionCounter = 0;
        /// <summary>
        /// Index into priceTag and priceText for the next tag shown; every item shares it.
        /// </summary>
        public static int tagPositionCounter = 0;
        public int itemNo;
        public int itemCheck;

        /// <summary>
        /// Collects every clone left behind by an accepted drop, across all items.
        /// </summary>
        public static List<GameObject> clones = new List<GameObject>();
        public bool cloned = true;
        public Vector3 position;
        public bool dragable;
        public GameObject[] conveyorBelt;

        Transform tempParent;
        public GameObject counterItems;

        void Start()
        {
            dragable = true;
        }

        public void setCustomer(int itemCheckNo)
        {
            itemCheck = itemCheckNo;
        }

        public void ToggleAnimation(bool toggle)
        {
            gameObject.GetComponentInParent<Animator>().enabled = toggle;

            if (toggle)
            {
                gameObject.GetComponentInParent<ParticleSystem>().Play();
            }
            else
            {
                gameObject.GetComponentInParent<ParticleSystem>().Stop();
            }
        }

        public void DisplayPrice()
        {
            bool toggle = false;
            int count = 0;
            // InvariantCulture keeps '.' as the separator the loop looks for; the loop counts the
            // characters after it, e.g. 2.5 gives "2.5" and count 1.
            string price = System.Math.Round(cost, 2).ToString(System.Globalization.CultureInfo.InvariantCulture);
            char[] characters = price.ToCharArray();

            foreach (char value in characters)
            {
                if (toggle)
                {
                    count++;
                }

                if (value.Equals('.'))
                {
                    toggle = true;
                }
            }

            SoundManager.instance.PlayItemClickSound();
            priceTag[tagPositionCounter].SetActive(true);
            priceText[tagPositionCounter].SetActive(true);

            // Pads to two decimals: 3 becomes "$3.00", 2.5 becomes "$2.50" and 1.25 stays "$1.25".
            if (count == 0)
            {
                priceText[tagPositionCounter].GetComponentInParent<UnityEngine.UI.Text>().text = "$" + price + ".00";
            }
            else if (count == 1)
            {
                priceText[tagPositionCounter].GetComponentInParent<UnityEngine.UI.Text>().text = "$" + price + "0";
            }
            else if (count == 2)
            {
                priceText[tagPositionCounter].GetComponentInParent<UnityEngine.UI.Text>().text = "$" + price;
            }


            // Advanced only after the tween completes, so each placed item fills the next tag.
            tagPositionCounter++;
        }

        public void DisableTags()
        {
            for (int i = 0; i < priceTag.Length; i++)
            {
                priceTag[i].SetActive(false);
                priceText[i].SetActive(false);
            }

            // Zeroing both shared counters makes the next item use the first conveyor slot and the
            // first tag.
            positionCounter = 0;
            tagPositionCounter = 0;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (dragable)
            {
                // The Vector2 conversion sets z to 0.
                gameObject.transform.position = new Vector2(Camera.main.ScreenToWorldPoint(eventData.position).x, Camera.main.ScreenToWorldPoint(eventData.position).y);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            float backX = Camera.main.ScreenToWorldPoint(eventData.position).x;
            float backY = Camera.main.ScreenToWorldPoint(eventData.position).y;

            // A drop is accepted only for a draggable item released at world x of at least -1.5
            // and y of at most 26.5; anything else tweens back to position.
            if (dragable && backX >= -1.5f && backY <= 26.5)
            {
                // The clone uses tempParent from OnBeginDrag, so that method must run first.
                GameObject clone = Instantiate(gameObject, position, Quaternion.identity);
                clone.transform.SetParent(tempParent);
                clone.transform.localScale = gameObject.transform.localScale;
                clones.Add(clone);

                clone.gameObject.GetComponentInParent<UnityEngine.UI.Image>().raycastTarget = false;
                clone.gameObject.GetComponentInParent<Animator>().enabled = true;
                gameObject.GetComponentInParent<UnityEngine.UI.Image>().raycastTarget = false;
                // The moved item stops receiving raycasts, so it cannot be dragged again, and its
                // animation stops.
                gameObject.GetComponentInParent<Animator>().enabled = false;

                SoundManager.instance.PlayItemMoveSound();

                LeanTween.move(gameObject, conveyorBelt[positionCounter].transform.position, .15f).setOnComplete(DisplayPrice);
                // Incremented at once, so a second drop during the 0.15 second tween still gets
                // the next slot.
                positionCounter++;
                POSMachine.instance.SetItemInPOS(cost, this);

            }
            else
            {
                LeanTween.move(gameObject, position, .15f);
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {

            // Only the requested product is dragged and reparented; tempParent is set here and
            // used by the clone.
            if (itemCheck == itemNo)
            {
                dragable = true;
                tempParent = gameObject.transform.parent.transform;
                gameObject.transform.SetParent(counterItems.transform);
            }
            else
            {
                // OnDrag and OnEndDrag check this flag, so an item that doesn't match neither
                // moves nor is accepted.
                dragable = false;
            }

        }
    }
}
