/*
 * Holds the screen-space rectangles and GUI elements for the menus, settings, tutorial, in-game
 * HUD, game over and score screens, and chooses which are shown from Main's current state. Awake
 * publishes the static instance and computes every rectangle once from the current screen size.
 * Main and LevelManager hit-test touches against these rectangles through InputManager.GetTouchOn.
 * Each Update first hides all elements with Reset, then enables only the set for the current
 * state, so nothing stays visible from an earlier state.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour 
{
	private static GUIManager instance;
	
	[HideInInspector]
	public Rect GUI_MainMenu_Start;
	[HideInInspector]
	public Rect GUI_MainMenu_Settings;
	[HideInInspector]
	public Rect GUI_MainMenu_More;

	[HideInInspector]
	public Rect GUI_Settings_Rate;
	[HideInInspector]
	public Rect GUI_Settings_Instruc;
	[HideInInspector]
	public Rect GUI_Settings_Back;
	[HideInInspector]
    public Rect GUI_GameOver_Back;

	public Rect GUI_TutorialButton;

	public GUITexture GUI_MainMenu;
	public GUITexture GUI_Settings;
	public GUITexture GUI_Settings_FXON;
	public GUITexture GUI_Settings_FXOFF;
	public GUITexture GUI_Settings_MUSICON;
	public GUITexture GUI_Settings_MUSICOFF;
	public GUITexture GUI_Settings_Tutorial;

    public GUITexture GUI_GameOver;

    public GUITexture GUI_Score;

    public GUITexture GUI_Tutorial;

	public GUITexture GUI_Coin;
	public GUITexture GUI_Clock;
	public GUITexture GUI_MenuReturn;

	public GUIText GUI_GXClock;
	public GUIText GUI_GXCoin;

	public GUIText GUI_Score1;
	public GUIText GUI_Score2;
	public GUIText GUI_Score3;
	
	public static GUIManager Instance
	{
		get {return instance;}
	}

	void Awake()
	{
		instance = this;

        CalculeRects();
	}

    /// <summary>
    /// Layout is given in pixels of a 640 by 960 reference screen and scaled to the real screen by
    /// value/640 for x and width and value/960 for y and height. Touch and mouse positions are
    /// measured from the bottom left, so larger y values here sit higher on screen.
    /// </summary>
    void CalculeRects()
    {
        GUI_MainMenu.pixelInset = new Rect(0, 0, Screen.width, Screen.height);

        float phone_actual_width = 640;
        float phone_actual_height = 960;

        float gui_request_px_start = 390;
        float gui_request_py_start = 510;

        float gui_request_py_s = 330;

        float gui_request_py_m = 95;

        float gui_request_width = 200;
        float gui_request_height = 150;

        // Example: on a 1280 by 1920 screen the start button lands at x = 1280 * 390/640 = 780 and
        // y = 1920 * 510/960 = 1020, with a size of 400 by 300.
        GUI_MainMenu_Start = new Rect(
            Screen.width * (gui_request_px_start / phone_actual_width), 
            Screen.height * (gui_request_py_start / phone_actual_height), 
            Screen.width * (gui_request_width / phone_actual_width), 
            Screen.height * (gui_request_height / phone_actual_height));

        // Settings and More reuse the start button's x and size and differ only in height, stacked
        // below it at 330 and 95 reference pixels.
        GUI_MainMenu_Settings = new Rect(
            GUI_MainMenu_Start.x, 
            Screen.height * (gui_request_py_s / phone_actual_height), 
            GUI_MainMenu_Start.width, 
            GUI_MainMenu_Start.height);

        GUI_MainMenu_More = new Rect(
            GUI_MainMenu_Start.x, 
            Screen.height * (gui_request_py_m / phone_actual_height), 
            GUI_MainMenu_Start.width, 
            GUI_MainMenu_Start.height);


        // Full-screen backgrounds copy the main menu's inset, so GUI_MainMenu must be sized before
        // these lines.
        GUI_Settings.pixelInset = new Rect(GUI_MainMenu.pixelInset);
        GUI_GameOver.pixelInset = new Rect(GUI_MainMenu.pixelInset);
        GUI_Tutorial.pixelInset = new Rect(GUI_MainMenu.pixelInset);

        // The tutorial touch area is the full screen minus its bottom fifth: it starts 20% up and
        // covers the remaining 80% of the height.
        GUI_TutorialButton = new Rect(
            GUI_MainMenu.pixelInset.x,
            GUI_MainMenu.pixelInset.y + GUI_MainMenu.pixelInset.height * 0.2f,
            GUI_MainMenu.pixelInset.width,
            GUI_MainMenu.pixelInset.height * 0.8f);

        float gui_request_py_back_go = 155;

        GUI_GameOver_Back = new Rect(
            GUI_MainMenu_Start.x,
            Screen.height * (gui_request_py_back_go / phone_actual_height),
            GUI_MainMenu_Start.width,
            GUI_MainMenu_Start.height);

        GUI_Score.pixelInset = new Rect(GUI_MainMenu.pixelInset);

        float gui_request_X_settings = 356;
        float gui_request_Y_settings_music = 605;
        float gui_request_Y_settings_fx = 500;

        float gui_request_width_settings = 128;
        float gui_request_height_settings = 100;

        // The on and off textures of each toggle share one rectangle, because Main hit-tests the
        // ON texture's inset whichever of the two is visible.
        GUI_Settings_MUSICON.pixelInset = new Rect(
            Screen.width * (gui_request_X_settings / phone_actual_width),
            Screen.height * (gui_request_Y_settings_music / phone_actual_height),
            Screen.width * (gui_request_width_settings / phone_actual_width),
            Screen.height * (gui_request_height_settings / phone_actual_height));

        GUI_Settings_MUSICOFF.pixelInset = new Rect(GUI_Settings_MUSICON.pixelInset);

        GUI_Settings_FXON.pixelInset = new Rect(
            GUI_Settings_MUSICON.pixelInset.x,
            Screen.height * (gui_request_Y_settings_fx / phone_actual_height),
            GUI_Settings_MUSICON.pixelInset.width,
            GUI_Settings_MUSICON.pixelInset.height);

        GUI_Settings_FXOFF.pixelInset = new Rect(GUI_Settings_FXON.pixelInset);

        

        float gui_request_px_settings = 150;
        float gui_request_py_settings_rate = 430;

        float gui_request_width_rate = 340;
        float gui_request_height_rate = 70;

        GUI_Settings_Rate = new Rect(
            Screen.width * (gui_request_px_settings / phone_actual_width), 
            Screen.height * (gui_request_py_settings_rate / phone_actual_height), 
            Screen.width * (gui_request_width_rate / phone_actual_width), 
            Screen.height * (gui_request_height_rate / phone_actual_height));

        float gui_request_py_settings_instruc = 325;

        GUI_Settings_Instruc = new Rect(
            GUI_Settings_Rate.x,
            Screen.height * (gui_request_py_settings_instruc / phone_actual_height), 
            GUI_Settings_Rate.width, 
            GUI_Settings_Rate.height);

        float gui_request_py_back = 220;

        GUI_Settings_Back = new Rect(
            GUI_Settings_Rate.x,
            Screen.height * (gui_request_py_back / phone_actual_height), 
            GUI_Settings_Rate.width, 
            GUI_Settings_Rate.height);

        float gui_icon_size = 0.125f;

        // Coin and clock icons are square, with sides a fraction of the screen height (12.5% and
        // 20%), so they keep their shape on any aspect ratio. The coin icon sits 1% in from the
        // left and its bottom 20% below the top.
        GUI_Coin.pixelInset = new Rect(
            Screen.width * 0.01f,
            Screen.height - Screen.height * 0.2f,
            Screen.height * gui_icon_size,
            Screen.height * gui_icon_size);

        // The coin count text starts just right of the icon, at its xMax plus 0.25% of the width,
        // and at the icon's vertical middle.
        GUI_GXCoin.pixelOffset = new Vector2(
            GUI_Coin.pixelInset.xMax + Screen.width * 0.0025f,
            GUI_Coin.pixelInset.y + GUI_Coin.pixelInset.height * 0.5f);

        gui_icon_size = 0.2f;

        // Example for a 640 by 960 screen: the side is 192, x = 640 + 38.4 - 192 = 486.4 and y =
        // 960 - 240 + 9.6 = 729.6.
        GUI_Clock.pixelInset = new Rect(
            Screen.width + Screen.width * 0.06f - Screen.height * gui_icon_size,
            Screen.height - Screen.height * 0.25f + Screen.height * 0.01f,
            Screen.height * gui_icon_size,
            Screen.height * gui_icon_size);

        // The clock text is placed 37.6% across the icon and at its vertical middle.
        GUI_GXClock.pixelOffset = new Vector2(
            GUI_Clock.pixelInset.x + GUI_Clock.pixelInset.width * 0.376f,
            GUI_Clock.pixelInset.y + GUI_Clock.pixelInset.height * 0.5f);

        // The return-to-menu button is half the More button's width and height, at the bottom
        // right with a 0.5% margin. LevelManager hit-tests this inset during play.
        GUI_MenuReturn.pixelInset = new Rect(
            Screen.width - Screen.width * 0.005f - GUI_MainMenu_More.width / 2.0f,
            0,
            GUI_MainMenu_More.width / 2.0f,
            GUI_MainMenu_More.height / 2.0f);

        float gui_request_score_x = 300;

        float gui_request_score1_y = 580;
        float gui_request_score2_y = 500;
        float gui_request_score3_y = 420;

        // The three score lines share one x and step down by 80 reference pixels from 580.
        GUI_Score1.pixelOffset = new Vector2(
            Screen.width * (gui_request_score_x / phone_actual_width),
            Screen.height * (gui_request_score1_y / phone_actual_height));

        GUI_Score2.pixelOffset = new Vector2(
            Screen.width * (gui_request_score_x / phone_actual_width),
            Screen.height * (gui_request_score2_y / phone_actual_height));

        GUI_Score3.pixelOffset = new Vector2(
            Screen.width * (gui_request_score_x / phone_actual_width),
            Screen.height * (gui_request_score3_y / phone_actual_height));
    }

    /// <summary>
    /// Hides every texture and text, so that Update can switch on just the current state's elements
    /// afterwards.
    /// </summary>
    void Reset()
    {
        GUI_MainMenu.enabled = false;
        GUI_Tutorial.enabled = false;
        GUI_Settings.enabled = false;
        GUI_Settings_FXON.enabled = false;
        GUI_Settings_FXOFF.enabled = false;
        GUI_Settings_MUSICON.enabled = false;
        GUI_Settings_MUSICOFF.enabled = false;
        GUI_Settings_Tutorial.enabled = false;
        GUI_Coin.enabled = false;
        GUI_Clock.enabled = false;
        GUI_GXCoin.enabled = false;
        GUI_GXClock.enabled = false;
        GUI_MenuReturn.enabled = false;
        GUI_GameOver.enabled = false;
        GUI_Score.enabled = false;
        GUI_Score1.enabled = false;
        GUI_Score2.enabled = false;
        GUI_Score3.enabled = false;
    }

	void Update() 
	{
		Reset();

		if(Main.Instance.mainstate == Main.MainStates.MENU)
		{
			GUI_MainMenu.enabled = true;
		}
		else if(Main.Instance.mainstate == Main.MainStates.SETTINGS)
		{
			GUI_Settings.enabled = true;

			// Only the music toggle's on or off texture is chosen here, from the saved preference.
			if(Preferences.Instance.musicEnabled)
			{
				GUI_Settings_MUSICON.enabled = true;
			}
			else
			{
				GUI_Settings_MUSICOFF.enabled = true;
			}
		}
        else if (Main.Instance.mainstate == Main.MainStates.TUTORIAL)
        {
            GUI_Tutorial.enabled = true;
        }
		else if(Main.Instance.mainstate == Main.MainStates.GAME)
		{
			GUI_Coin.enabled = true;
			GUI_Clock.enabled = true;
			
			GUI_GXCoin.enabled = true;
			GUI_GXClock.enabled = true;
			
			// Counters are refreshed only while the level is in play, so at load or at level game
			// over they keep the last values shown.
			if(LevelManager.Instance.levelstate == LevelManager.LevelStates.GAME)
			{
				GUI_GXCoin.text = Player.Instance.Coins.ToString();
				// The remaining time is cast to int, which truncates toward zero: 4.9 seconds
				// shows as 4.
				GUI_GXClock.text = ((int)Player.Instance.CheckTime).ToString();
			}
			
			GUI_MenuReturn.enabled = true;
		}
        else if (Main.Instance.mainstate == Main.MainStates.GAMEOVER)
        {
            GUI_GameOver.enabled = true;
        }
        else if (Main.Instance.mainstate == Main.MainStates.SCORE)
        {
            GUI_Score.enabled = true;
            GUI_Score1.enabled = true;
            GUI_Score2.enabled = true;
            GUI_Score3.enabled = true;

            // Preferences.score must hold at least three entries; indices 0 to 2 are shown as
            // ranks 1 to 3.
            GUI_Score1.text = ("1 ... " + Preferences.Instance.score[0].ToString());
            GUI_Score2.text = ("2 ... " + Preferences.Instance.score[1].ToString());
            GUI_Score3.text = ("3 ... " + Preferences.Instance.score[2].ToString());
        }
	}
}
