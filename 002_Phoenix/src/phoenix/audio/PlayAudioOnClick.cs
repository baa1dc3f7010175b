/*
 * Plays configured sounds for hover, press and release. Hover is tracked by two coroutines that
 * hand over to each other, polling each frame for either the InputManager's mouse-over test or the
 * flag set by pointer enter and exit. Objects without a Selectable also listen for DownEvent and
 * UpEvent on their transform. Objects with a Selectable play only while it is interactable.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using solnerex.core.events;
using solnerex.core.input;
using solnerex.core.input.click;

namespace phoenix.audio
{
    public class PlayAudioOnClick : AudioBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, ISubmitHandler
    {
        private InputManager input;
        private bool mouseOver = false;
        private Selectable  selectable;
        public string       MouseUpSoundName = string.Empty;
        public string       MouseDownSoundName = string.Empty;
        public string       MouseOverSoundName = string.Empty;
        public string       MouseOffSoundName = string.Empty;

        void Awake()
        {
            this.input = InputManager.Find();
            selectable = GetComponent<Selectable>();
            if(selectable == null) 
            {
                transform.AddListener<DownEvent>(downHandler);
                transform.AddListener<UpEvent>(upHandler);
            }
        }

        void OnDestroy()
        {
            transform.RemoveListener<DownEvent>(downHandler);
            transform.RemoveListener<UpEvent>(upHandler);
        }

        void Start()
        {
            // Starts the hover cycle once; waitForMouseOver and waitForMouseOff then restart each
            // other, so one of them runs at a time.
            StartCoroutine(waitForMouseOver());
        }

        private IEnumerator waitForMouseOver()
        {
            while (!this.input.IsMouseOver(this.transform) && !mouseOver)
            {
                yield return null;
            }
            playSound(MouseOverSoundName);
            StartCoroutine(waitForMouseOff());
        }
        
        private IEnumerator waitForMouseOff()
        {
            // Both the InputManager test and the pointer flag must report no hover before the off
            // sound plays.
            while (this.input.IsMouseOver(this.transform) || mouseOver)
            {
                yield return null;
            }
            playSound(MouseOffSoundName);
            StartCoroutine(waitForMouseOver());
        }

        private void playSound(string sound)
        {
            // Without a Selectable every event plays; with one, a non-interactable object stays
            // silent.
            bool shouldPlay = (selectable == null) ? true : selectable.interactable;
            if (shouldPlay)
            {
                playOrStop(sound, true);
            }
        }

        private void downHandler(DownEvent evt)
        {
            if (evt.IsPrimaryPress())
            {
                playSound(MouseDownSoundName);
            }
        }

        private void upHandler(UpEvent evt)
        {
            if (evt.IsPrimaryPress())
            {
                playSound(MouseUpSoundName);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Only a left-button click plays the up sound.
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                playSound(MouseUpSoundName);
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            mouseOver = false;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            mouseOver = true;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            try
            {
                if (eventData.button == PointerEventData.InputButton.Left)
                {
                    playSound(MouseDownSoundName);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from playing the down sound are logged rather than passed back to the
                // event system.
                Debug.LogErrorFormat(ex.ToString());
            }
        }

        public void OnSubmit(BaseEventData eventData)
        {
            // Keyboard or gamepad submit plays the down sound, not the up sound.
            playSound(MouseDownSoundName);
        }
    }
}
