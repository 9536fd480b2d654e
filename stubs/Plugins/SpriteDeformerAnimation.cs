// Stand-in for the sprite-deformer plug-in's animated sprite, a renderer that the scripts only
// re-sort; its renderer comes from Component.
using UnityEngine;

namespace Telbevex.SpriteDeformerTools
{
	public class SpriteDeformerAnimation : MonoBehaviour { }
}
