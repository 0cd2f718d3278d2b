// Stand-in for EZ GUI's AutoSprite (the UI plug-in is not available here): an animated sprite.
public class AutoSprite : SpriteBase
{
}
