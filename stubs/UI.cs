// Stand-in for Unity's UI components (UnityEngine.UI: Graphic, Text, Image, Button): they keep their values and draw nothing.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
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

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}
