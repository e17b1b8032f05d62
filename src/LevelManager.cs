/*
 * Runs one play session as a LOAD, GAME, GAMEOVER cycle, but only while Main is in its GAME state.
 * It spawns the player, then on a timer spawns patterns of obstacles and pickups drawn from
 * callArray. When the player's time runs out it ends the run and records the score. Enemy, PowerUp
 * and Player read levelstate and destroy themselves on GAMEOVER, which clears the run. The state
 * returns to LOAD once Main is back in GAME, so a new run can start. Difficulty rises with the
 * coin count through the logarithms in the speed and spawn interval formulas.
 */
using UnityEngine;

[System.Serializable]
public class CallArray
{
    public float[] enemy_position;
    public float[] addcall_position;
}

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Passed as the log base, so each Mathf.Log here is a natural logarithm.
    /// </summary>
    public const float EulerNumber = 2.71828175f;

	private static LevelManager instance;

    #region ENUMS

    public enum LevelStates
	{	
		LOAD,
		GAME,
		GAMEOVER,
	}

	public LevelStates levelstate;

    #endregion

    #region OBJECTS

	public GameObject player;
	public GameObject[] enemys;
	
	public GameObject add_clock;
	public GameObject add_coin;
	public GameObject add_sack;

    public CallArray[] callArray;

	public float spawntimed;
	public float spawntimer;

	int randomarray;
	int randomenemy;
	/// <summary>
	/// Index of the previous pattern, used to avoid drawing it twice in a row; it starts at 0.
	/// </summary>
	int lastcall;
	/// <summary>
	/// Counts pickup lanes offered to CallAddOn; only every third one spawns anything.
	/// </summary>
	int addcall;
    /// <summary>
    /// Position in CallAddOn's 13-step pickup cycle.
    /// </summary>
    int addon;

    int i;

    GameObject lastenemy;

	/// <summary>
	/// Set once an emergency clock has been spawned during a low-time spell, so no further one
	/// appears until time rises above 3 seconds again.
	/// </summary>
	bool overClock;

	#endregion

	public static LevelManager Instance
	{
		get {return instance;}
	}

	void Awake()
	{
		addon = 0;
		addcall = 0;
		overClock = false;
		instance = this;
	}

    void Start()
    {
        levelstate = LevelStates.LOAD;
    }

    void Update()
    {
        #region STATES

        if (Main.Instance.mainstate == Main.MainStates.GAME)
        {
            // First GAME frame of a run: the spawn timing is reset with a 2-second first wait, and
            // the player is created at z = -6.
            if (levelstate == LevelStates.LOAD)
            {
                spawntimed = 0.0f;
                spawntimer = 2.0f;

                Instantiate(player, new Vector3(0, 0, -6), Quaternion.identity);

                levelstate = LevelStates.GAME;
            }
            else if (levelstate == LevelStates.GAME)
            {
                spawntimed += Time.deltaTime;

                if (spawntimed >= spawntimer)
                {
                    randomarray = Random.Range(0, callArray.Length);

                    // Avoids repeating the previous pattern by moving to the next index and
                    // wrapping to 0. With a single pattern the same one is still used.
                    if (randomarray == lastcall)
                    {
                        randomarray++;

                        if (randomarray == callArray.Length)
                            randomarray = 0;
                    }

                    #region CALL NEW ENEMY

                    if (callArray[randomarray].enemy_position.Length > 0)
                    {
                        for (i = 0; i < callArray[randomarray].enemy_position.Length; ++i)
                        {
                            randomenemy = Random.Range(0, enemys.Length);
                            lastenemy = (Instantiate(enemys[randomenemy], new Vector3(callArray[randomarray].enemy_position[i], 0, 13), Quaternion.identity) as GameObject);

                            // Speed is 4 + 3 ln(1 + coins/50), scaled by a random factor from 1 to
                            // 1.25. With 0 coins it is 4 to 5; with 100 coins it is 4 + 3 ln 3 ≈
                            // 7.3, giving about 7.3 to 9.1.
                            float speed = (4.0f + 3.0f * Mathf.Log((1.0f + (Player.Instance.Coins / 50.0f)), EulerNumber)) * (Random.Range(1.0f, 1.25f));

                            lastenemy.GetComponent<Enemy>().SetSpeed(speed);

                            // The spawn interval shrinks as 2 - 0.425 ln(1 + coins/50): 0 coins
                            // gives 2 s and 100 coins about 1.53 s. A pattern with no obstacles
                            // leaves the previous interval unchanged.
                            spawntimer = 2.0f - 0.425f * Mathf.Log((1.0f + (Player.Instance.Coins / 50.0f)), EulerNumber);
                        }
                    }

                    #endregion
                    #region CALL NEW ADDON CAR

                    if (callArray[randomarray].addcall_position.Length > 0)
                    {
                        for (i = 0; i < callArray[randomarray].addcall_position.Length; ++i)
                        {
                            CallAddOn(new Vector3(callArray[randomarray].addcall_position[i], 0, 13));
                        }
                    }

                    #endregion

                    lastcall = randomarray;
                    spawntimed = 0;
                }

                // Running out of time ends the run: Main switches to GAMEOVER and shows a
                // full-screen ad, and the coin total is inserted into the high scores and saved.
                if (Player.Instance.CheckTime <= 0.0f)
                {
                    Main.Instance.mainstate = Main.MainStates.GAMEOVER;
                    Main.Instance.CallAdFullScreen();

                    levelstate = LevelStates.GAMEOVER;

                    Preferences.Instance.InsertScore(Player.Instance.Coins);
                    Preferences.Instance.SaveConfigs();
                }
                else if(overClock == false && Player.Instance.CheckTime <= 3.0f)
                {
					randomarray = Random.Range(0, callArray.Length);
					// A pattern with no pickup lanes spawns no clock; another is drawn on the next frame.
					if (callArray[randomarray].addcall_position.Length > 0)
					{
						overClock = true;
						i = Random.Range(0, callArray[randomarray].addcall_position.Length);
						
						CallClockOn(new Vector3(callArray[randomarray].addcall_position[i], 0, 13));
					}
                }
                else if (Player.Instance.CheckTime > 3.0f)
                {
                    overClock = false;
                }

                // The on-screen return button abandons the run without recording a score; the
                // spawned objects clear themselves on GAMEOVER.
                if (InputManager.Instance.GetTouchOn(GUIManager.Instance.GUI_MenuReturn.pixelInset))
                {
                    Main.Instance.mainstate = Main.MainStates.MENU;
                    levelstate = LevelStates.GAMEOVER;
                }
            }
            else if (levelstate == LevelStates.GAMEOVER)
            {
                // Reached once Main is back in GAME after a run ended, so the following frame
                // spawns a fresh player.
                levelstate = LevelStates.LOAD;
            }
        }

        #endregion
    }
	
	/// <summary>
	/// Only every third call spawns something. Spawns follow a 13-step cycle: clock, three coins,
	/// clock, three coins, clock, three coins, then a sack. So 39 calls yield 3 clocks, 9 coins and
	/// 1 sack.
	/// </summary>
	public void CallAddOn(Vector3 position)
	{
		addcall++;
		
		if(addcall >= 3)
		{	
			if(addon >= 12)
			{
				Instantiate(add_sack, position, Quaternion.identity);
				addon = 0;
			}
			else if (addon == 0 || addon == 4 || addon == 8)
			{
				Instantiate(add_clock, position, Quaternion.identity);
				addon++;
			}
			else
			{
				Instantiate(add_coin, position, Quaternion.identity);
				addon++;
			}
			
			addcall = 0;
		}
	}
	
	public void CallClockOn(Vector3 position)
	{
		Instantiate(add_clock, position, Quaternion.identity);
	}	
}
