/*
 * Holds the top-level screen state and, each frame, plays the matching music. It moves between the
 * menu, settings, tutorial, game, game over and score screens when GUIManager's rectangles are
 * touched. GUIManager reads mainstate to pick what to show, and LevelManager runs play only in
 * GAME. LevelManager also sets mainstate to GAMEOVER or MENU when a run ends. Only one button is
 * acted on per frame, because the checks are chained with else.
 */
using UnityEngine;

public class Main : MonoBehaviour 
{
	private static Main instance;

    #region ENUMS

    public enum MainStates
	{
        MENU,
		GAME,
		SETTINGS,
        TUTORIAL,
        GAMEOVER,
        SCORE
	}
	
	public MainStates mainstate;

    #endregion

	public static Main Instance
	{
		get {return instance;}
	}
	
	void Awake()
	{
		instance = this;

		// Keeps the device screen from sleeping while the app runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
        CallAdFullScreen();

		// Android gets a larger orthographic size, so the camera shows more of the scene there
		// than on iOS or other platforms.
		if(Application.platform == RuntimePlatform.Android)
		{
			Camera.mainCamera.orthographicSize = 12.0f;
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Camera.mainCamera.orthographicSize = 10.0f;
		}
		else 
		{
			Camera.mainCamera.orthographicSize = 10.0f;
		}
	}
	
	void Start()
	{
		mainstate = MainStates.MENU;
	}
	
	void Update()
	{
		#region STATES
	
		if(mainstate == MainStates.MENU)
		{
			SoundManager.Instance.PlayMenu();
			
			if(InputManager.Instance.GetTouchOn(GUIManager.Instance.GUI_MainMenu_Start))
			{			
				mainstate = MainStates.GAME;
			}
			else if(InputManager.Instance.GetTouchOn(GUIManager.Instance.GUI_MainMenu_Settings))
			{			
				mainstate = MainStates.SETTINGS;
			}
			else if(InputManager.Instance.GetTouchOn(GUIManager.Instance.GUI_MainMenu_More))
			{
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.test.com&hl=sr");
			}
		}
		else if(mainstate == MainStates.SETTINGS)
		{	
			SoundManager.Instance.PlayMenu();
			
			// Each tap flips the setting and saves it at once. The ON texture's rectangle is
			// hit-tested in both states.
			if(InputManager.Instance.GetTouchOn(GUIManager.Instance.GUI_Settings_FXON.pixelInset))
			{
				Preferences.Instance.fxEnabled = !Preferences.Instance.fxEnabled;
				Preferences.Instance.SaveConfigs();
			}
			else if(InputManager.Instance.GetTouchOn(GUIManager.Instance.GUI_Settings_MUSICON.pixelInset))
			{
				Preferences.Instance.musicEnabled = !Preferences.Instance.musicEnabled;
				Preferences.Instance.SaveConfigs();
			}
			else if(InputManager.Instance.GetTouchOn(GUIManager.Instance.GUI_Settings_Rate))
			{
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.test.billiard&hl=sr");
			}
			else if(InputManager.Instance.GetTouchOn(GUIManager.Instance.GUI_Settings_Instruc))
			{
                mainstate = MainStates.TUTORIAL;
			}
			else if(InputManager.Instance.GetTouchOn(GUIManager.Instance.GUI_Settings_Back))
			{
                mainstate = MainStates.MENU;
			}
		}
        else if (mainstate == MainStates.TUTORIAL)
        {
            // A touch on the tutorial area returns to settings, not to the main menu.
            if (InputManager.Instance.GetTouchOn(GUIManager.Instance.GUI_TutorialButton))
            {
                mainstate = MainStates.SETTINGS;
            }
        }
        else if (mainstate == MainStates.GAME)
        {
            SoundManager.Instance.PlayLevel();
        }
        else if (mainstate == MainStates.GAMEOVER)
        {
            SoundManager.Instance.PlayMenu();

            // The game over and score screens hit-test the same rectangle: the first tap goes to
            // the scores, the next to the menu. A touch begins in only one frame, so a single tap
            // cannot pass through both screens.
            if (InputManager.Instance.GetTouchOn(GUIManager.Instance.GUI_GameOver_Back))
            {
                mainstate = MainStates.SCORE;
            }
        }
        else if (mainstate == MainStates.SCORE)
        {
            SoundManager.Instance.PlayMenu();

            if (InputManager.Instance.GetTouchOn(GUIManager.Instance.GUI_GameOver_Back))
            {
                mainstate = MainStates.MENU;
            }
        }

		#endregion
	}

    /// <summary>
    /// Shows a full-screen ad through Unity Ads; called at startup and when a run times out.
    /// </summary>
    public void CallAdFullScreen()
    {
        UnityEngine.Advertisements.Advertisement.Show();
    }
}
