/*
 * An object that shows localised content and is registered with LanguageManager, which calls
 * Refresh when the language changes.
 */
public interface ILanguageRuntimeAsset
{
	void Refresh();
}
