/*
 * Scrolls the road texture while the level is in the GAME state, so the road appears to move.
 */
using UnityEngine;

public class Road : MonoBehaviour
{
    public MeshRenderer mesh;
    public float speedRoll;

    void Start()
    {
        // Gives this renderer its own material copy, so offset changes leave the shared material
        // alone.
        mesh.material = new Material(mesh.material);
    }

    // Update is called once per frame
    void Update()
    {
        if(LevelManager.Instance.levelstate == LevelManager.LevelStates.GAME)
        mesh.material.mainTextureOffset -= new Vector2(0, speedRoll * Time.deltaTime);
    }
}
