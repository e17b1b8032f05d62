/*
 * Moves a spawned obstacle toward negative z each frame while the level is in play, with gravity
 * applied through its CharacterController. It removes itself once past z = -13 or when the level
 * reaches game over. A hit from PlayerHitScanner swaps its visible mesh to the crashed one,
 * disables its collider and speeds it up.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
	
	public CharacterController controller;
	public MeshRenderer normal;
	public MeshRenderer crashed;
    public Collider collisor;
    public float speedAcceleration;
	
	Vector3 linearVector;
	
	void Start()
	{
		normal.enabled = true;
		crashed.enabled = false;
        collisor.enabled = true;
	}
	
	void Update()
	{
		if(LevelManager.Instance.levelstate == LevelManager.LevelStates.GAME)
		{
			if(transform.position.z < -13.0f)
			{
				Destroy(this.gameObject);
				return;
			}
			
			linearVector = Vector3.zero;
			
			linearVector.z -= speedAcceleration * Time.deltaTime;
			linearVector.y += Physics.gravity.y * Time.deltaTime;
			
			controller.Move(linearVector);
		}
		else if(LevelManager.Instance.levelstate == LevelManager.LevelStates.GAMEOVER)
		{
			Destroy(this.gameObject);
		}
	}

    public void SetSpeed(float speed)
    {
        speedAcceleration = speed;
    }
	
	public void CallDestroy()
	{
		normal.enabled = false;
		crashed.enabled = true;
        collisor.enabled = false;

        // Quadrupling the speed makes a crashed obstacle leave the lane quickly: a speed of 5
        // becomes 20 units per second.
        speedAcceleration *= 4.0f;
	}
}
