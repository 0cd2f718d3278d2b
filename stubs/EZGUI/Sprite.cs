// Stand-in for EZ GUI's Sprite (the UI plug-in is not available here): a plain sprite.
public class Sprite : SpriteBase
{
}
