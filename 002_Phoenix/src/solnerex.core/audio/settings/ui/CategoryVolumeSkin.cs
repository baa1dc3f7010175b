/*
 * Binds a volume slider and an optional mute toggle to one audio category's volume preference.
 * Awake picks the preference from Prefs according to AudioType and pushes it into the controls.
 * dirtyUpdate pushes later model changes into the controls. Each frame, Update compares the
 * controls with the model and writes any difference back through SetWithoutSave, which leaves
 * saving to other code.
 */
using System;
using solnerex.core.settings.playerPrefs;
using phoenix.preferences;
using UnityEngine;
using UnityEngine.UI;

namespace solnerex.core.audio.settings.ui
{
    public class CategoryVolumeSkin : VersionedView<AudioCategoryVolumePrefDefinition>
    {
        public AudioTypes AudioType;
        [SerializeField] private Toggle muteToggle;
        [SerializeField] private Slider volumeSlider;

        public enum AudioTypes
        {
            Music,
            SFX,
            Ambience,
            Card
        }

        public override AudioCategoryVolumePrefDefinition Model
        {
            get { return base.Model; }
            set {
                // modelChanged runs only when a different, non-null model is assigned. Assigning
                // null clears the model without calling it.
                if(base.Model != value)
                {
                    base.Model = value;
                    if(value != null) modelChanged();
                }
            }
        }

        private void Awake()
        {
            setModelFromPrefs();
            // With a null volume the slider is set to 0, while the toggle reads Muted from the
            // model.
            update(null, null);
        }

        private void setModelFromPrefs()
        {
            switch(AudioType)
            {
                case AudioTypes.Music:
                    Model = Prefs.Instance.MusicVolume;
                    break;
                case AudioTypes.SFX:
                    Model = Prefs.Instance.SFXVolume;
                    break;
                case AudioTypes.Ambience:
                    Model = Prefs.Instance.AmbienceVolume;
                    break;
                case AudioTypes.Card:
                    Model = Prefs.Instance.CardVolume;
                    break;
                default:
                    // Any AudioType outside the four listed cases throws here, for example a value
                    // cast from an unlisted int.
                    throw new ArgumentOutOfRangeException("Unsupported Audio Type: " + AudioType);
            }
        }
        
        protected override void Update()
        {
            base.Update();
            if(Model != null)
            {
                AudioVolume audioVolume = Model.Get().Get();
                // The slider and the toggle are compared separately. Each difference writes the
                // whole AudioVolume back, so both changes can be written in the same frame.
                if(volumeSlider.value != audioVolume.StoredVolume)
                {
                    audioVolume.StoredVolume = volumeSlider.value;
                    Model.SetWithoutSave(audioVolume);
                }
                if(muteToggle != null && muteToggle.isOn != audioVolume.Muted)
                {
                    audioVolume.Muted = muteToggle.isOn;
                    Model.SetWithoutSave(audioVolume);
                }
            }
        }

        protected override void dirtyUpdate()
        {
            // Model must be non-null here, because the value is read without a check.
            var model = Model.Get().Get();
            update(false, model.StoredVolume);
        }
        
        private void update(bool? muted, float? volume)
        {
            // A null volume sets the slider to 0.
            volumeSlider.value = volume.HasValue ? volume.Value : 0;
            // The muted argument is never read. The toggle always takes Muted from the model, so
            // passing false from dirtyUpdate does not unmute it.
            if(muteToggle != null)
            {
                AudioVolume model = Model.Get().Get();
                muteToggle.isOn = model.Muted;
            }
        }
    }
}
