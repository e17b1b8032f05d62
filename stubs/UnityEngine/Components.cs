// A plain stand-in for the Unity engine: the built-in components the game's scripts use. Nothing is
// drawn or heard; their state is what the host prints.
namespace UnityEngine
{
    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class Material
    {
        public Vector2 mainTextureOffset;

        public Material(Material source = null)
        {
            if (source != null) mainTextureOffset = source.mainTextureOffset;
        }
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    /// <summary>A box of this size around the object's position; overlaps call OnTriggerEnter.</summary>
    public class Collider : Component
    {
        public Vector3 size;
    }

    public class CharacterController : Component
    {
        /// <summary>Moves by the motion and keeps the object on the road at y 0.</summary>
        public void Move(Vector3 motion)
        {
            Vector3 position = transform.position + motion;
            if (position.y < 0) position.y = 0;
            transform.position = position;
        }
    }

    public class GUITexture : Component
    {
        public Rect pixelInset;
    }

    public class GUIText : Component
    {
        public Vector2 pixelOffset;
        public string text = "";
    }
}
