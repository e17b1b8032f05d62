/*
 * Steers the player's vehicle sideways by tilt or keys while the level is in play, counts down the
 * remaining time and keeps the coin score. PlayerHitScanner changes the time and coins on
 * collisions. LevelManager ends the run when CheckTime reaches 0 and uses Coins for difficulty and
 * scoring. On level game over the motor sound stops and the object destroys itself.
 */
using UnityEngine;

public class Player : MonoBehaviour 
{
	private static Player instance;
	
	public CharacterController controller;

	public AudioSource motor_sound;
	
	/// <summary>
	/// Remaining seconds. Its starting value comes from the serialized field, since Start resets
	/// only Coins.
	/// </summary>
	public float CheckTime;
	public int Coins;
	
	public float torqueAcceleration;
	
	Vector3 linearVector;
	 
	public static Player Instance
	{
		get {return instance;}
	}
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		Coins = 0;
	}
	
	void Update() 
	{
		if(LevelManager.Instance.levelstate == LevelManager.LevelStates.GAME)
		{
			PlayCarSound();
		
			CheckTime -= Time.deltaTime;

			linearVector = Vector3.zero;

            // Tilt replaces the keys whenever it is nonzero. With no tilt, only one key direction
            // applies per frame.
            if (InputManager.Instance.GetAccelerometer() != 0)
            {
                linearVector.x = torqueAcceleration * InputManager.Instance.GetAccelerometer() * Time.deltaTime;
            }
            else
            {
                if (InputManager.Instance.GetLeftPressed())
                {
                    linearVector.x += torqueAcceleration * Time.deltaTime;
                }
                else if (InputManager.Instance.GetRightPressed())
                {
                    linearVector.x -= torqueAcceleration * Time.deltaTime;
                }
            }

			linearVector.y += Physics.gravity.y * Time.deltaTime;

			controller.Move(linearVector);
		}
		else if(LevelManager.Instance.levelstate == LevelManager.LevelStates.GAMEOVER)
		{
			StopCarSound();
			Destroy(this.gameObject);
		}
	}
	
	public void ApplyDamage()
	{
		// This can take the time below zero, which LevelManager treats as the end of the run.
		CheckTime -= 5.0f;
	}
	
	public void AddClock()
	{
		// Capped at 30 s: at 25 s a clock gives 30, not 35.
		CheckTime += 10.0f;
		
		if(CheckTime > 30.0f)
			CheckTime = 30.0f;
	}
	
	public void AddCoin()
	{
		Coins += 25;
	}
	
	public void AddSack()
	{
		Coins += 100;
	}
	
	/// <summary>
	/// Called every frame in play; starts the clip only when it is not already playing.
	/// </summary>
	public void PlayCarSound()
	{
		if(Preferences.Instance.fxEnabled == true && !motor_sound.isPlaying)
		{
			motor_sound.Play();
		}
	}
	
	public void StopCarSound()
	{
		motor_sound.Stop();
	}
}
