/*
 * Binds the music and effects sliders to exposed parameters of an audio mixer, and saves each
 * change under the same key as its parameter.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class OptionsManager : MonoBehaviour {

    public AudioMixer masterMixer;

    public Slider musicSlider;
    public Slider fxSlider;


    void OnEnable() {
        // Saved levels are applied before the listeners are added, so setting the slider values
        // does not call the handlers; GetMusicVolume applies each level itself.
        GetMusicVolume();
        musicSlider.onValueChanged.AddListener(SetMusicVolume);
        fxSlider.onValueChanged.AddListener(SetFxVolume);
    }

    void OnDisable() {
        musicSlider.onValueChanged.RemoveListener(SetMusicVolume);
        fxSlider.onValueChanged.RemoveListener(SetFxVolume);
    }

    public void GetMusicVolume() {
        float musicLvl = 0;
        // 0 is passed as the default for both levels.
        musicLvl = (float)SerializationManager.ReadFileObject("musicVolume", 0.0f);
        musicSlider.value = musicLvl;
        SetMusicVolume(musicLvl);


        musicLvl = (float)SerializationManager.ReadFileObject("fxVolume", 0.0f);
        fxSlider.value = musicLvl;
        SetFxVolume(musicLvl);
    }

    public void SetMusicVolume(float lvl) {
        masterMixer.SetFloat("musicVolume", lvl);
        SerializationManager.SaveFile("musicVolume", lvl);
    }

    public void SetFxVolume(float lvl) {
        masterMixer.SetFloat("fxVolume", lvl);
        SerializationManager.SaveFile("fxVolume", lvl);
    }

    public void SetMasterVolume() {

    }
}
