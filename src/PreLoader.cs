/*
 * Shows a full-screen banner and loads scene index 1 once bannerTime seconds have passed.
 */
using UnityEngine;

public class PreLoader : MonoBehaviour 
{
	public float bannerTime = 2.0f;
	public GUITexture banner;

    float timer;
	
    void Awake()
    {
        // The one-pixel overhang on each side keeps the screen edges covered.
        banner.pixelInset = new Rect(-1, -1, Screen.width + 2, Screen.height + 2);
        timer = 0.0f;
    }

	void Update () 
	{
		timer += Time.deltaTime;

        if (timer > bannerTime)
        {
            Application.LoadLevel(1);
        }
	}
}
