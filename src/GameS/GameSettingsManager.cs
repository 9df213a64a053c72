/*
 * Backs the settings menu. Each UI handler applies its control's value to the engine or to a
 * static field, then writes a snapshot of every control to the settings file. Start first fills
 * the resolution dropdown from Screen.resolutions, then loads that file or, when it is absent,
 * applies and saves defaults. The static isLoaded, isMotionBlur and mouseSensitivity fields are
 * public for other code to read; PostProcessingSettingsManager reads isMotionBlur in its Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace GameS
{
    public class GameSettingsManager : MonoBehaviour
    {
        /// <summary>
        /// Set when LoadSettings finishes, on either branch.
        /// </summary>
        public static bool isLoaded;

        public Dropdown resolutionDropdown;
        /// <summary>
        /// Index into Screen.resolutions of the current display mode, found by GetResolutionList;
        /// it stays 0 if no entry matches.
        /// </summary>
        private int currentResolution;

        public Toggle fullscreenToogle;

        public Dropdown qualityDropdown;
        public Toggle motionBlurToogle;
        public static bool isMotionBlur;

        public AudioMixer mixer;
        public Slider masterSlider;
        public Slider musicSlider;
        public Slider effectsSlider;

        public Slider mouseSensSlider;

        public static GameLanguage currentGameLanguage = GameLanguage.Ru;
        public static float mouseSensitivity = 50;


        private void Start()
        {
            // Order matters: the dropdown must have its options, and currentResolution must be
            // found, before loading sets the dropdown value.
            InitUI();
            LoadSettings();

        }

        private void InitUI()
        {
            resolutionDropdown.AddOptions(GetResolutionList());
        }

        private void FirstStart()
        {
            // Defaults for a first run, saved at once so the next start takes the file branch.
            resolutionDropdown.value = currentResolution;
            masterSlider.value = 1;
            musicSlider.value = 0.5f;
            effectsSlider.value = 0.5f;

            isMotionBlur = motionBlurToogle.isOn = true;

            mouseSensSlider.value = 50;

            SaveSettings();
        }

        public void SetResolution()
        {
            // The dropdown index doubles as an index into Screen.resolutions. This works because
            // GetResolutionList adds the options in that array's order.
            Screen.SetResolution(Screen.resolutions[resolutionDropdown.value].width,
               Screen.resolutions[resolutionDropdown.value].height, GetFullScreenMode());

            SaveSettings();
        }

        private FullScreenMode GetFullScreenMode()
        {
            if (fullscreenToogle.isOn)
            {
                return FullScreenMode.FullScreenWindow;
            }
            else
            {
                return FullScreenMode.Windowed;
            }
        }

        public void SetQuality()
        {
            QualitySettings.SetQualityLevel(qualityDropdown.value);
            SaveSettings();
        }

        public void SetMotionBlur()
        {
            isMotionBlur = motionBlurToogle.isOn;
            SaveSettings();
        }

        private List<string> GetResolutionList()
        {
            List<string> result = new List<string>();

            for (int i = 0; i < Screen.resolutions.Length; i++)
            {
                // Builds a label such as 1920x1080 60Hz. The entry matching the current mode's
                // width, height and refresh rate becomes currentResolution.
                result.Add(Screen.resolutions[i].width + "x" + Screen.resolutions[i].height + " " + Screen.resolutions[i].refreshRate + "Hz");

                if (Screen.resolutions[i].width == Screen.currentResolution.width)
                {
                    if (Screen.resolutions[i].height == Screen.currentResolution.height)
                    {
                        if (Screen.resolutions[i].refreshRate == Screen.currentResolution.refreshRate)
                        {
                            currentResolution = i;
                        }
                    }
                }
            }

            return result;
        }

        public void SetMasterVolume()
        {
            // Lerp clamps the slider value to 0..1 and maps it linearly onto -80..0; for example,
            // 0.5 gives -40.
            mixer.SetFloat("Master", Mathf.Lerp(-80, 0, masterSlider.value));
            SaveSettings();
        }

        public void SetMusicVolume()
        {
            mixer.SetFloat("Music", Mathf.Lerp(-80, 0, musicSlider.value));
            SaveSettings();
        }

        public void SetEffectsVolume()
        {
            mixer.SetFloat("Effects", Mathf.Lerp(-80, 0, effectsSlider.value));
            SaveSettings();
        }

        public void SetMouseSensitivity()
        {
            mouseSensitivity = mouseSensSlider.value;
            SaveSettings();
        }


        public void SaveSettings()
        {
            // Captures every control, not just the one that changed, so each save writes the whole
            // menu state.
            Settings settings = new Settings();

            settings.resolution = resolutionDropdown.value;
            settings.fullscreen = fullscreenToogle.isOn;
            settings.quality = qualityDropdown.value;

            settings.master = masterSlider.value;
            settings.music = musicSlider.value;
            settings.effects = effectsSlider.value;

            settings.mouseSensitivity = mouseSensSlider.value;

            

            settings.motionBlur = motionBlurToogle.isOn;

            FileLoader.SaveFile("settings", settings);
        }

        public void LoadSettings()
        {
            // With no file yet, applies the defaults and saves them instead of reading.
            if (FileLoader.IsFileExits("settings") != true)
            {
                FirstStart();
                isLoaded = true;
                return;
            }

            // The loaded object is cast straight to Settings.
            Settings settings = (Settings)FileLoader.LoadFile("settings");

            currentResolution = settings.resolution;

            resolutionDropdown.value = currentResolution;

            fullscreenToogle.isOn = settings.fullscreen;

            qualityDropdown.value = settings.quality;

            // Setting values here can fire the controls' change callbacks, which apply and save
            // again; a control that already shows the saved value fires nothing, so motion blur,
            // mouse sensitivity and the volumes are applied here too.
            isMotionBlur = motionBlurToogle.isOn = settings.motionBlur;

            masterSlider.value = settings.master;
            musicSlider.value = settings.music;
            effectsSlider.value = settings.effects;
            mouseSensitivity = mouseSensSlider.value = settings.mouseSensitivity;
            SetMasterVolume();
            SetMusicVolume();
            SetEffectsVolume();

            isLoaded = true;
        }
    }
}
