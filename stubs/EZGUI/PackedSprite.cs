// Stand-in for EZ GUI's PackedSprite (the UI plug-in is not available here): a sprite with states (animations) picked by index.
public class PackedSprite : SpriteBase
{
	private int state;

	public void SetState(int index)
	{
		state = index;
	}
}
