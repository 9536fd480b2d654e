/*
 * Four toolbar states with fixed values 0 through 3.
 */
namespace Telbevex.SpriteDeformerTools
{
	public enum MainToolBarInspector
	{
		STANDART = 0, EDIT_VERTICS = 1, EDIT_BOUNDS = 2, EDIT_COLOR =3
	}
}
