/*
 * Moves a pickup toward the player along negative z, with gravity, while the level is in play. It
 * removes the pickup when it passes z = -13, when the level reaches game over, or when CallDestroy
 * is called on pickup.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour 
{
	public CharacterController controller;
    public float speedAcceleration;

	Vector3 linearVector;
	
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
			
			// Speed comes from the serialized field; LevelManager does not set it.
			linearVector.z -= speedAcceleration * Time.deltaTime;
			linearVector.y += Physics.gravity.y * Time.deltaTime;
			
			controller.Move(linearVector);
		}
		else if(LevelManager.Instance.levelstate == LevelManager.LevelStates.GAMEOVER)
		{
			Destroy(this.gameObject);
		}
	}

    public void CallDestroy()
    {
        Destroy(this.gameObject);
    }
}
