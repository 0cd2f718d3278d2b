/*
 * Fills a tutorial popup: Reset destroys the previous graphic, and Show writes the title to both
 * labels and attaches an optional graphic.
 */
using UnityEngine;

public class TutorialPopup : Popup
{
	public SpriteText titleLabel;
	public SpriteText titleLabelShadow;
	public Transform iconTransform;

	private void Reset ()
	{
		if(icon != null)
			Destroy(icon);



		this.gameObject.SetActive(true);
	}

	public override void Show()
	{
		Reset();

		titleLabel.Text = popupData.title;
		titleLabelShadow.Text = popupData.title;

		// Check if we have a valid graphic and add it to menu
		if (popupData.graphic != null)
		{
			icon = Instantiate(popupData.graphic) as GameObject;
			Util.SetLayerRecursively(icon, "Overlay");
			icon.transform.parent = this.transform;

			// Placed at iconTransform's local position plus graphicOffset inside this popup, so
			// iconTransform serves only as a position.
			icon.transform.localPosition = iconTransform.localPosition + popupData.graphicOffset;
			icon.transform.localScale = popupData.graphicScale;
		}

		Managers.Audio.PlaySound((AudioClip)ResourceManager.commonBundle.RetrieveAsset(DEFAULT_AUDIO));

		base.Show();
	}
}
