/*
 * Drives a settings menu whose buttons fan out from one shared spot and fold back, using LeanTween
 * moves with staggered durations. settingStatus and aboutStatus record whether each menu is open,
 * so Setting and About act as toggles: the first call tweens out and the next one reverses it. The
 * privacy-policy button travels with the About button and is shown and slid further out only when
 * About is opened. Every public handler plays the click sound through SoundManager first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HighSchoolCashier
{
    public class ButtonMovement : MonoBehaviour
    {
        public GameObject sound;
        public GameObject music;
        public GameObject shop;
        public GameObject about;
        public GameObject privacyPolicy;

        public Transform soundPosition;
        public Transform musicPosition;
        public Transform settingPosition;
        public Transform shopPosition;
        public Transform aboutPosition; 
        public Transform privacyPolicyPosition;

        /// <summary>
        /// True while the settings buttons are fanned out; Setting sets it and ButtonBounceBack
        /// clears it.
        /// </summary>
        private bool settingStatus = false;
        private bool aboutStatus = false;


        private void PlaySound()
        {
            SoundManager.instance.PlayButtonSound();
        }

        //open setting buttons
        public void Setting()
        {
            PlaySound();

            if (!settingStatus)
            {
                // Durations grow from 0.2s to 0.5s, so the buttons arrive one after another;
                // privacyPolicy is sent to aboutPosition, which stacks it under About until About
                // slides it out.
                LeanTween.move(shop, shopPosition.position, 0.2f);
                LeanTween.move(about, aboutPosition.position, 0.3f);
                LeanTween.move(privacyPolicy, aboutPosition.position, 0.3f);
                LeanTween.move(music, musicPosition.position, 0.4f);
                LeanTween.move(sound, soundPosition.position, 0.5f);

                settingStatus = true;
            }
            else
            {
                ButtonBounceBack();
            }
        }

        
        public void Music()
        {
            PlaySound();
            SoundManager.instance.MusicToggle(false);
        }
        public void Sound()
        {
            PlaySound();
            SoundManager.instance.SoundToggle();
        }

        public void About()
        {
            PlaySound();
            Debug.Log("about clicked");

            if (!aboutStatus)
            {
                // Activated before the tween so it is visible while it slides out from behind
                // About.
                privacyPolicy.SetActive(true);

                LeanTween.move(privacyPolicy, privacyPolicyPosition.position, 0.1f);
                Debug.Log("moving");
                aboutStatus = true;
            }
            else
            {
                CloseAbout();
            }
        }

        void CloseAbout()
        {
            // Deactivation waits for the tween's completion callback so the panel stays visible
            // while it slides back. aboutStatus is reset at once, so the next About click reopens
            // the panel.
            LeanTween.move(privacyPolicy, aboutPosition.position, 0.1f).setOnComplete(()=> { privacyPolicy.SetActive(false); });
            aboutStatus = false;
        }

        IEnumerator Wait()
        {
            yield return new WaitForSeconds(0.2f);
            privacyPolicy.GetComponentInParent<RectTransform>().sizeDelta = new Vector2(50f, 50f);
            StopCoroutine("Wait");
        }

        void ButtonBounceBack()
        {
            LeanTween.move(shop, settingPosition.position, 0.2f);
            LeanTween.move(about, settingPosition.position, 0.3f);
            LeanTween.move(privacyPolicy, settingPosition.position, 0.3f);
            LeanTween.move(music, settingPosition.position, 0.4f);
            LeanTween.move(sound, settingPosition.position, 0.5f);
            settingStatus = false;
        }

        public void clickOnPrivacyButton()
        {
            PlaySound();
            CloseAbout();
            Application.OpenURL("http://melrovik.com/privacy/");
          
        }
      
    }
}
