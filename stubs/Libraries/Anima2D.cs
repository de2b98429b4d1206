// Small working replacement for the Anima2D library: a SpriteMesh is an asset known by its name, and a
// SpriteMeshInstance is the component that shows one with a tint. Nothing is drawn.
using UnityEngine;

namespace Anima2D
{
    public class SpriteMesh : ScriptableObject { }

    public class SpriteMeshInstance : MonoBehaviour
    {
        public SpriteMesh spriteMesh;
        public Color color = Color.white;
    }
}
