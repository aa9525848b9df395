// Stand-in for NGUI's UIWidget: keeps its color, alpha and material; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public Material material;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	/// <summary>Sizes the widget to its art in NGUI; with blank art there is nothing to size.</summary>
	public void MakePixelPerfect()
	{
	}
}
