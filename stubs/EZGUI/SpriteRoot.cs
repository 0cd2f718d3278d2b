// Stand-in for EZ GUI's SpriteRoot (the UI plug-in is not available here): a sprite's colour, size and visibility; nothing is drawn.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class SpriteRoot : MonoBehaviour
{
	public Color color = Color.white;
	public float width;
	public float height;

	private bool hidden;

	public Color Color
	{
		get { return color; }
		set { SetColor(value); }
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	public void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}

	public void Hide(bool tf)
	{
		hidden = tf;
		if (renderer != null)
		{
			renderer.enabled = !tf;
		}
	}

	public bool IsHidden()
	{
		return hidden;
	}
}
