/*
 * Plays all game audio through five AudioSources. music and ambience carry the background tracks,
 * sound carries one-shot effects and the footstep loop, soundTwo carries the button, conveyor belt
 * and wallet sounds, and voiceOver carries customer lines. Music and sound settings are stored in
 * PlayerPrefs as MusicStatus and soundStatus, both defaulting to 1 (on). Awake applies them, the
 * toggle methods flip and save them, and most Play methods read the saved value again rather than
 * the toggle fields. The instance is a singleton kept across scene loads, so other classes reach
 * it through SoundManager.instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace HighSchoolCashier
{
	public class SoundManager : MonoBehaviour
    {

        /// <summary>
        /// These are runtime copies of the settings; musicToggle and ambientToggle gate music and
        /// ambience, while the effect methods mostly check soundStatus in PlayerPrefs instead.
        /// </summary>
        public bool musicToggle;
        public bool ambientToggle;
        public bool soundToggle;
        public AudioSource music;
        public AudioSource sound;
        public AudioSource soundTwo;
        public AudioSource voiceOver;
        public AudioSource ambience;

        public static SoundManager instance;
        /// <summary>
        /// Index 0 is the on image and index 1 the off image; Awake needs both entries.
        /// </summary>
        public Image[] soundImage;
        public Image[] musicImage;

        public AudioClip levelCompleteSound;
        public AudioClip levelFailedSound;
        public AudioClip selectionScreenMusic;
        public AudioClip levelMusic;
        public AudioClip menuMusic;
        public AudioClip incorrect;
        public AudioClip buttonSound;
        public AudioClip currencySound;
        public AudioClip receiptSound;
        public AudioClip itemClickSound;
        public AudioClip itemMoveSound;
        public AudioClip footstepSound;
        public AudioClip cashRegisterSound;
        public AudioClip walletSound;
        public AudioClip calculatorSound;
        public AudioClip clockTickingSound;
        public AudioClip itemScanningSound;
        public AudioClip itemPurchaseSound;
        public AudioClip orderDialogueSound;
        public AudioClip coinSound;
        public AudioClip orderItemPopSound;
        public AudioClip conveyorBeltSound;
        public AudioClip fountainSound;

        public AudioClip orderVoice;
        public AudioClip waitingOne;
        public AudioClip waitingTwo;
        public AudioClip waitingThree;
        public AudioClip happyExit;
        public AudioClip angryExit;

        /// <summary>
        /// Separate on/off image objects swapped by SoundToggle and MusicToggle, distinct from the
        /// arrays that Awake sets.
        /// </summary>
        public GameObject soundOnImage;
        public GameObject soundOffImage;
        public GameObject musicOnImage;
        public GameObject musicOffImage;

        void Awake()
        {


            // A second SoundManager destroys its own GameObject; the first one stays as instance.
            if (instance == null)
            {
                //if not, set instance to this
                instance = this;
            }
            //If instance already exists and it's not this:
            else if (instance != this)
            {
                //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a SoundManager.
                Destroy(gameObject);
            }

            //Sets this to not be destroyed when reloading scene
            DontDestroyOnLoad(gameObject);
            // One setting drives both music and ambience: MusicStatus 0 disables both sources.
            if (PlayerPrefs.GetInt("MusicStatus", 1) == 1)
            {
                musicToggle = true;
                music.enabled = true;
                ambientToggle = true;
                ambience.enabled = true;
                musicImage[0].gameObject.SetActive(true);
                musicImage[1].gameObject.SetActive(false);

            }
            else
            {
                musicToggle = false;
                music.enabled = false;
                ambientToggle = false;
                ambience.enabled = false;
                musicImage[0].gameObject.SetActive(false);
                musicImage[1].gameObject.SetActive(true);
            }
            //checks sound Pref key. If value is 1 then turns sound on and shows the sound-on image. If value is 0 turns off sound and shows the sound-off image
            if (PlayerPrefs.GetInt("soundStatus", 1) == 1)
            {
                // Only the sound source is set here; voiceOver and soundTwo keep their current
                // enabled state until SoundToggle runs.
                soundToggle = true;
                sound.enabled = true;
                soundImage[0].gameObject.SetActive(true);
                soundImage[1].gameObject.SetActive(false);


            }
            else
            {
                soundToggle = false;
                sound.enabled = false;
                soundImage[0].gameObject.SetActive(false);
                soundImage[1].gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Flips soundToggle, enables or disables sound, voiceOver and soundTwo together, swaps the
        /// on/off images and saves soundStatus.
        /// </summary>
        public void SoundToggle()
        {

            if (soundToggle)
            {              

                soundOffImage.SetActive(true);
                soundOnImage.SetActive(false);
                // soundToggle is cleared before the sources read it, so all three are disabled
                // together.
                soundToggle = false;
                sound.enabled = soundToggle;
                voiceOver.enabled = soundToggle;
                soundTwo.enabled = soundToggle;
                // The click plays after the sources are disabled and before the choice is saved;
                // it turns soundTwo back on, so it is still heard when muting.
                instance.PlayButtonSound();
                PlayerPrefs.SetInt("soundStatus", 0);
            }
            else
            {
                soundToggle = true;
                sound.enabled = soundToggle;
                voiceOver.enabled = soundToggle;
                soundTwo.enabled = soundToggle;
                // soundStatus is written as 1 before the click below, because PlayButtonSound
                // reads this value and would stay silent otherwise.
                PlayerPrefs.SetInt("soundStatus", 1);
                soundOnImage.SetActive(true);
                soundOffImage.SetActive(false);
                instance.PlayButtonSound();
            }
        }

        /// <summary>
        /// Directly enables or disables soundTwo without touching soundToggle or any saved setting.
        /// </summary>
        public void SoundTwoToggle(bool toggle)
        {
            soundTwo.enabled = toggle;
        }

        public void MusicToggle(bool level)
        {
            // The click plays before the music state changes, since it depends only on
            // soundStatus.
            instance.PlayButtonSound();
            if (musicToggle)
            {
                // Turning music off only saves the flag and swaps the images here; the sources are
                // disabled just below.
                musicToggle = false;
                PlayerPrefs.SetInt("MusicStatus", 0);
                musicOffImage.SetActive(true);
                musicOnImage.SetActive(false);
            }
            else
            {
                musicToggle = true;
                PlayerPrefs.SetInt("MusicStatus", 1);
                musicOnImage.SetActive(true);
                musicOffImage.SetActive(false);
                // Turning music on always switches to the level music clip, whatever was playing
                // before.
                music.clip = levelMusic;
                instance.music.Play();
            }
            music.enabled = musicToggle;
            // The music setting also governs ambience.
            ambience.enabled = musicToggle;
           
            if (musicToggle)
            {
                // Playback starts here, after the sources are enabled; Unity will not play a
                // disabled AudioSource. Ambience replays whatever clip it already holds.
                music.Play();
                ambience.Play();
                
            }
        }

        /// <summary>
        /// Level, selection and menu music check the saved MusicStatus, not musicToggle, before
        /// replacing the clip.
        /// </summary>
        public void PlayLevelMusic()
        {
            if (PlayerPrefs.GetInt("MusicStatus", 1) == 1)
            {
                music.clip = levelMusic;
                music.Play();
            }
        }


        /// <summary>
        /// Selection screen music; with MusicStatus 0 nothing changes and the current clip stays.
        /// </summary>
        public void PlaySelectionMusic()
        {
            if (PlayerPrefs.GetInt("MusicStatus", 1) == 1)
            {
                music.clip = selectionScreenMusic;
                music.Play();
            }
        }
        /// <summary>
        /// Flips ambientToggle; this setting is not saved to PlayerPrefs, so Awake resets it from
        /// MusicStatus.
        /// </summary>
        public void AmbientToggle()
        {
            if (!ambientToggle)
            {
                ambientToggle = true;
            }
            else
            {
                ambientToggle = false;
            }
            // The clip is cleared first, so turning ambience off, or leaving music off, leaves no
            // fountain clip loaded.
            ambience.clip = null;
            ambience.enabled = ambientToggle;
            // The fountain plays only when both the ambient and music toggles are on.
            if(ambientToggle && musicToggle)
            {
                ambience.clip = fountainSound;
                ambience.Play();
            }
        }

        /// <summary>
        /// Menu music, gated the same way.
        /// </summary>
        public void PlayMusic()
        {
            if (PlayerPrefs.GetInt("MusicStatus", 1) == 1)
            {
                music.clip = menuMusic;
                music.Play();
            }
        }

        /// <summary>
        /// Re-enables soundTwo before playing, so the click is heard even after SoundToggle or
        /// SoundTwoToggle disabled it.
        /// </summary>
        public void PlayButtonSound()
        {
            if(PlayerPrefs.GetInt("soundStatus", 1) == 1)
            {
                soundTwo.clip = buttonSound;
                soundTwo.loop = false;
                soundTwo.enabled = true;
                soundTwo.Play();
            }
        }

        /// <summary>
        /// Not gated by MusicStatus; with music off the music source is disabled, so nothing plays.
        /// </summary>
        public void PlayLevelCompleteMusic()
        {
            music.clip = levelCompleteSound;
            music.Play();

        }
        /// <summary>
        /// Effects on the sound source share one clip slot: each call replaces the current clip,
        /// including a looping footstep, and sets loop to false.
        /// </summary>
        public void PlayLevelFailedSound()
        {
            if (PlayerPrefs.GetInt("soundStatus", 1) == 1)
            {
                sound.clip = levelFailedSound;
                sound.loop = false;
                sound.Play();
            }
        }
        /// <summary>
        /// Example: with soundStatus 0, PlayIncorrectSound returns without touching the sound
        /// source.
        /// </summary>
        public void PlayIncorrectSound()
        {
            if (PlayerPrefs.GetInt("soundStatus", 1) == 1)
            {
                sound.clip = incorrect;
                sound.loop = false;
                sound.Play();
            }
        }

        public void PlayItemPurchaseSound()
        {
            if (PlayerPrefs.GetInt("soundStatus", 1) == 1)
            {
                sound.clip = itemPurchaseSound;
                sound.loop = false;
                sound.Play();
            }
        }

        public void PlayItemScanningSound()
        {
            if (PlayerPrefs.GetInt("soundStatus", 1) == 1)
            {
                sound.clip = itemScanningSound;
                sound.loop = false;
                sound.Play();
            }
        }

        public void PlayItemClickSound()
        {
            if (PlayerPrefs.GetInt("soundStatus", 1) == 1)
            {
                sound.clip = itemClickSound;
                sound.loop = false;
                sound.Play();
            }
        }

        public void PlayItemMoveSound()
        {
            if (PlayerPrefs.GetInt("soundStatus", 1) == 1)
            {
                sound.clip = itemMoveSound;
                sound.loop = false;
                sound.Play();
            }
        }

        public void PlayReceiptSound()
        {
            if (PlayerPrefs.GetInt("soundStatus", 1) == 1)
            {
                sound.clip = receiptSound;
                sound.loop = false;
                sound.Play();
            }
        }

        public void PlayCurrencySound()
        {
            if (PlayerPrefs.GetInt("soundStatus", 1) == 1)
            {
                sound.clip = currencySound;
                sound.loop = false;
                sound.Play();
            }
        }

        /// <summary>
        /// The only looping effect; it keeps playing until StopFootStepSound runs or another effect
        /// replaces the clip.
        /// </summary>
        public void PlayFootStepSound()
        {
            if(PlayerPrefs.GetInt("soundStatus", 1) == 1)
            {
                sound.clip = footstepSound;
                sound.loop = true;
                sound.Play();
            }
        }

        public void StopFootStepSound()
        {
            // Stops the sound source whatever it is playing, not only footsteps.
            sound.Stop();
        }

        public void PlayCalculatorSound()
        {
            if (PlayerPrefs.GetInt("soundStatus", 1) == 1)
            {
                sound.clip = calculatorSound;
                sound.loop = false;
                // Halved volume, restored by WaitThenIncrease 1.5 s later.
                sound.volume = 0.5f;
                sound.Play();
                // A running wait is restarted, so the later sound keeps its lowered volume.
                StopCoroutine("WaitThenIncrease");
                StartCoroutine("WaitThenIncrease");
            }
        }

        /// <summary>
        /// After 1.5 s both sound and soundTwo return to full volume, whichever one was lowered.
        /// Example: the calculator sound at 0 s and the conveyor at 1 s restart the wait, so both
        /// are back at 1.0 at 2.5 s.
        /// </summary>
        IEnumerator WaitThenIncrease()
        {
            yield return new WaitForSeconds(1.5f);
            sound.volume = 1f;
            soundTwo.volume = 1f;
            StopCoroutine("WaitThenIncrease");
        }

        public void PlayConveyorBeltSound()
        {
            // Checks both the saved soundStatus and soundToggle, then forces soundTwo on and
            // lowers it to 0.6 until the wait restores it.
            if (PlayerPrefs.GetInt("soundStatus", 1) == 1 && soundToggle)
            {
                soundTwo.enabled = true;
                soundTwo.clip = conveyorBeltSound;
                soundTwo.volume = 0.6f;
                soundTwo.loop = false;
                soundTwo.Play();
                StopCoroutine("WaitThenIncrease");
                StartCoroutine("WaitThenIncrease");
            }
        }

        public void PlayCashRegisterSound()
        {
            if (PlayerPrefs.GetInt("soundStatus", 1) == 1)
            {
                sound.clip = cashRegisterSound;
                sound.loop = false;
                sound.Play();
            }
        }

        public void PlayWalletSound()
        {
            if (PlayerPrefs.GetInt("soundStatus", 1) == 1)
            {
                // Forces soundTwo on, as PlayButtonSound does, so the wallet sound plays even if
                // the source was disabled.
                soundTwo.enabled = true;
                soundTwo.clip = walletSound;
                soundTwo.loop = false;
                soundTwo.Play();
            }
        }


        public void PlayOrderDialogueSound()
        {
            if (PlayerPrefs.GetInt("soundStatus", 1) == 1)
            {
                sound.clip = orderDialogueSound;
                sound.loop = false;
                sound.Play();
            }
        }

        public void PlayCoinSound()
        {
            if (PlayerPrefs.GetInt("soundStatus", 1) == 1)
            {
                sound.clip = coinSound;
                sound.loop = false;
                sound.Play();
            }
        }

        public void PlayOrderItemPopSound()
        {
            if (PlayerPrefs.GetInt("soundStatus", 1) == 1)
            {
                sound.clip = orderItemPopSound;
                sound.loop = false;
                sound.Play();
            }
        }

        /// <summary>
        /// Voice lines share voiceOver, so a new line cuts off the one playing.
        /// </summary>
        public void PlayOrderVoice()
        {
            if (PlayerPrefs.GetInt("soundStatus", 1) == 1)
            {
                voiceOver.clip = orderVoice;
                voiceOver.loop = false;
                voiceOver.Play();
            }
        }

        /// <summary>
        /// Waiting lines one to three differ only in the clip.
        /// </summary>
        public void PlayWaitingVoice()
        {
            if (PlayerPrefs.GetInt("soundStatus", 1) == 1)
            {
                voiceOver.clip = waitingOne;
                voiceOver.loop = false;
                voiceOver.Play();
            }
        }

        public void PlayWaitingVoice2()
        {
            if (PlayerPrefs.GetInt("soundStatus", 1) == 1)
            {
                voiceOver.clip = waitingTwo;
                voiceOver.loop = false;
                voiceOver.Play();
            }
        }

        public void PlayWaitingVoice3()
        {
            if (PlayerPrefs.GetInt("soundStatus", 1) == 1)
            {
                voiceOver.clip = waitingThree;
                voiceOver.loop = false;
                voiceOver.Play();
            }
        }

        /// <summary>
        /// Exit lines replace any waiting line still playing on voiceOver.
        /// </summary>
        public void PlayAngryExitVoice()
        {
            if (PlayerPrefs.GetInt("soundStatus", 1) == 1)
            {
                voiceOver.clip = angryExit;
                voiceOver.loop = false;
                voiceOver.Play();
            }
        }

        public void PlayHappyExitVoice()
        {
            if (PlayerPrefs.GetInt("soundStatus", 1) == 1)
            {
                voiceOver.clip = happyExit;
                voiceOver.loop = false;
                voiceOver.Play();
            }
        }


    }
}
