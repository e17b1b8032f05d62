/*
 * Plays either the menu or the level music source, stopping both first so they never overlap. Each
 * play call checks the music toggle in Preferences and silences everything when music is off.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static SoundManager instance;

    public AudioSource Menu;
    public AudioSource Level;

    // Sound Manager instance
    public static SoundManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if(!Menu) { Debug.LogError("Menu_Source not setted!"); }
        if(!Level) { Debug.LogError("Level_Source not setted!"); }

        // Both sources start silent until PlayMenu or PlayLevel is called.
        AllStop();
    }

    // Play the menu sound
    public void PlayMenu()
    {
        if (Preferences.Instance.musicEnabled)
        {
            // Skips a track that is already playing, so repeated calls don't restart it.
            if (!Menu.isPlaying)
            {
                AllStop();
                Menu.Play();
            }
        }
        else { AllStop(); }
    }

    // Play the background music
    public void PlayLevel()
    {
        if (Preferences.Instance.musicEnabled)
        {
            if (!Level.isPlaying)
            {
                AllStop();
                Level.Play();
            }
        }
        else { AllStop(); }
    }

    // Stop all the sounds
    public void AllStop()
    {
        Menu.Stop();
        Level.Stop();
    }
}
