// Stand-in for Unity's UI components (UnityEngine.UI, UnityEngine.EventSystems): they hold what the
// scripts write into them; nothing is drawn.
namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	public class Graphic : EventSystems.UIBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Button : EventSystems.UIBehaviour { }
}
