/*
 * The animations a BAG_TextEffect can play on its text.
 */
public enum TextEffect
{
	PopInTranslate,
	RotateScaleIn
}
