// Stand-in for EZ GUI's SpriteFont (the UI plug-in is not available here): a font built from its definition text; nothing is drawn.
using UnityEngine;

public class SpriteFont
{
	private TextAsset fontDef;

	public SpriteFont(TextAsset fontDef)
	{
		this.fontDef = fontDef;
	}
}
