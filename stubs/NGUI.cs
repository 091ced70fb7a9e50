// Stand-in for the NGUI widgets: plain components holding the values that the game sets and reads.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	public Color color = new Color(1, 1, 1, 1);

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UIWidget : UIRect
{
}

public class UILabel : UIWidget
{
	public string text;
}

public class UI2DSprite : UIWidget
{
}

public class UITexture : UIWidget
{
}

public class UIPanel : UIRect
{
}

public class UISlider : MonoBehaviour
{
	public float value;
}
