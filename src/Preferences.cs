/*
 * Keeps the sound-effect and music toggles and a three-entry high-score table in memory, mirrored
 * to PlayerPrefs. On Awake the component becomes the static instance and loads its values. If any
 * key is missing, the toggles are reset to on and the current values are written out. SaveConfigs
 * writes memory back to PlayerPrefs, while InsertScore changes only the array, so a save must
 * follow to persist a new score.
 */
using UnityEngine;

public class Preferences : MonoBehaviour
{
    // Preferences keys
    private const string fxkey = "fxenabled";
    private const string musickey = "musicenabled";
    private const string scorekey = "score_";

    private static Preferences instance;

    public bool musicEnabled;
    public bool fxEnabled;

    /// <summary>
    /// Held in descending order by InsertScore; the length sets how many numbered score keys are
    /// read, written and checked.
    /// </summary>
    public int[] score = new int[3];

    public static Preferences Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        // Instance stays null until an Awake has run.
        instance = this;
        LoadConfigs();
    }

    public void LoadConfigs()
    {
        if (CheckConfigs())
        {
            if (PlayerPrefs.GetInt(Preferences.fxkey) == 1) { fxEnabled = true; }
            else { fxEnabled = false; }

            if (PlayerPrefs.GetInt(Preferences.musickey) == 1) { musicEnabled = true; }
            else { musicEnabled = false; }

            // With three slots this reads the keys suffixed 0, 1 and 2.
            for (int i = 0; i < score.Length; i++)
            {
                score[i] = PlayerPrefs.GetInt(scorekey + i.ToString());
            }
        }
        else
        {
            fxEnabled = true;
            PlayerPrefs.SetInt(fxkey, 1);

            musicEnabled = true;
            PlayerPrefs.SetInt(musickey, 1);

            // Writes the array's current values, zeros on first run, so every score key exists
            // afterwards.
            for (int i = 0; i < score.Length; i++)
            {
                PlayerPrefs.SetInt(scorekey + i.ToString(), score[i]);
            }
        }
    }

    // Return true if exist all preferences in the system
    public bool CheckConfigs()
    {
        bool sfx = PlayerPrefs.HasKey(fxkey);
        bool music = PlayerPrefs.HasKey(musickey);

        int i = 0;
        bool existsScores = true;

        // Stops at the first missing key, since one gap already makes the result false.
        while (i < score.Length && existsScores != false)
        {
            if (!(PlayerPrefs.HasKey(scorekey + i.ToString())))
            {
                existsScores = false;
            }

            i++;
        }

        return sfx && music && existsScores;
    }

    // Save all the preferencies
    public void SaveConfigs()
    {
        if(fxEnabled)
        {
            PlayerPrefs.SetInt(fxkey, 1);
        }
        else
        {
            PlayerPrefs.SetInt(fxkey, 0);
        }

        if (musicEnabled)
        {
            PlayerPrefs.SetInt(musickey, 1);
        }
        else
        {
            PlayerPrefs.SetInt(musickey, 0);
        }

        for (int i = 0; i < score.Length; i++)
        {
            PlayerPrefs.SetInt(scorekey + i.ToString(), score[i]);
        }
    }

    public void InsertScore(int insertion)
    {
        int j = 0;
        bool isInserted = false;

        // Example: scores {50,30,10}, insert 40. At j=1, 30<40, so 30 shifts to slot 2, 10 drops
        // off, and the result is {50,40,30}. An equal score does not displace, and a score beaten
        // by every entry is discarded.
        while (!isInserted && j < score.Length)
        {
            if (score[j] < insertion)
            {
                for (int i = score.Length - 1; i > j; i--)
                {
                    score[i] = score[i - 1];
                }

                score[j] = insertion;
                isInserted = true;
            }

            j++;
        }
    }
}
