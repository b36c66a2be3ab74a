/*
 * Shows the level-complete panel. Summary reveals up to the given number of gold stars over their
 * gray ones, writes the score and adds a coin reward to PlayerStats; AnimateStars then grows the
 * stars one after another. The x, y and z fields carry the growing scale between coroutine steps
 * and are reset by TogglePanel and after each star. Unload puts the stars back for the next time
 * the panel opens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace HighSchoolCashier
{
    public class LevelComplete : MonoBehaviour
    {
        public Text scoreText;
        public GameObject[] stars;
        public GameObject[] grayStars;
        public Text coins;
        public GameObject[] particles;
        int starCount;
        float x, y, z;
        
        public void TogglePanel(bool toggle)
        {

            x = 0;
            y = 0;
            z = 0;
            gameObject.SetActive(toggle);

        }
        /// <summary>
        /// Opens the panel with no stars and a score of 0, so no coins are added and AnimateStars
        /// exits at once.
        /// </summary>
        public void Load(GameplayManager gameplayManager)
        {
            Debug.Log("loaded complete");
            gameObject.SetActive(true);
            Summary(0, 0);
        }
        public void WatchVideosForCoins()
        {
        }

        public void Summary(int starsCount, int score)
        {
            starCount = starsCount;
            // Shown stars start at scale zero for AnimateStars to grow; starsCount must not exceed
            // the length of either star array.
            for (int i = 0; i < starsCount; i++)
            {
                stars[i].gameObject.SetActive(true);
                stars[i].gameObject.transform.localScale = new Vector3(0, 0, 0);
                grayStars[i].SetActive(false);
            }
            scoreText.text = "Score: " + score.ToString();
            
            // Ten coins per star for one to three stars; any other count adds nothing and leaves
            // the coins text as it was.
            if(starsCount == 1)
            {
                coins.text = "+10";
                PlayerStats.coins += 10;
            }
            else if(starsCount == 2)
            {
                coins.text = "+20";
                PlayerStats.coins += 20;
            }
            else if(starsCount == 3)
            {
                coins.text = "+30";
                PlayerStats.coins += 30;
            }
            else
            {
                
            }
            StartCoroutine("AnimateStars");
        }

        /// <summary>
        /// After 0.3 s, grows each shown star by 0.1 on every axis every 0.025 s, about ten steps
        /// per star, and plays a sound as it reaches full size; after the last star it enables
        /// every shown star's Animator.
        /// </summary>
        IEnumerator AnimateStars()
        {
            yield return new WaitForSeconds(.3f);
            if (starCount <= 0)
            {
                yield break;
            }
            while (true)
            {
                
                for (int i = 0; i < starCount; i++)
                {
                    while (x < 1)
                    {
                        yield return new WaitForSeconds(.025f);
                        if(i == 3)
                        {
                            break;
                        }
                        x += .1f;
                        y += .1f;
                        z += .1f;
                        if (x >= 1)
                        {
                            SoundManager.instance.PlayButtonSound(); //star reward sound
                        }
                        stars[i].gameObject.transform.localScale = new Vector3(x, y, z);
                        
                        
                    }
                    x = 0;
                    y = 0;
                    z = 0;
                    if (i == starCount - 1)
                    {
                        for (int j = 0; j < starCount; j++)
                        {
                            stars[j].GetComponentInParent<Animator>().enabled = true;
                        }
                        // Stopping itself by name keeps the while (true) loop from growing the
                        // stars again: the loop reaches its next yield and isn't resumed.
                        StopCoroutine("AnimateStars");
                    }
                }
            }
        }

        public void Unload()
        {
            Debug.Log("unloaded complete");
            // Hides all three stars and restores the gray stars for the next time the panel opens,
            // so both arrays need at least three entries.
            for (int i = 0; i < 3; i++)
            {
                stars[i].SetActive(false);
                grayStars[i].SetActive(true);
                stars[i].gameObject.GetComponentInParent<Animator>().enabled = false;
            }
            gameObject.SetActive(false);
        }
    }
}
