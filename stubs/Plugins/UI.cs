// Stand-in for the engine's UI namespace, which three scripts import and use nothing from.
namespace UnityEngine.UI
{
	class Marker { }
}
