// Stand-in for EZ GUI's SpriteBase (the UI plug-in is not available here): the base of the sprite kinds.
public class SpriteBase : SpriteRoot
{
}
