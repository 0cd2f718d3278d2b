using UnityEngine;

public class GenericPopup : Popup
{
	public SpriteText headerLabel;
	public SpriteText messageLabel;
	public Transform iconTransform;
	
	void Reset()
	{
		if (icon != null)
		{		
			Destroy(icon);
		}
		
		gameObject.SetActive(true);	
	}
	
	public override void Show()
	{
		Reset();
		
		headerLabel.Text = popupData.title;
		messageLabel.Text = popupData.message;

		// push the text down to be centered between the midpoint of the two buttons and the bottom of the title
		// (this assumes both buttons are wider than 1/2 the popup, otherwise this will break)
		float topY = leftButton.renderer.bounds.max.y;
		float bottomY = headerLabel.renderer.bounds.min.y;
		
		if (popupData.graphic != null)
		{
			// instantiate the graphic in the popup to find out where to put the middle of the text
			icon = Instantiate(popupData.graphic) as GameObject;
			Util.SetLayerRecursively(icon, "Overlay");
			icon.transform.parent = transform;
			icon.transform.localPosition = iconTransform.localPosition + popupData.graphicOffset;
			icon.transform.localScale = popupData.graphicScale;
			
			Renderer[] renderers = icon.GetComponentsInChildren<Renderer>(true);
			if (renderers.Length > 0)
			{
				Bounds iconBounds = renderers[0].bounds;
				for (int i = 1; i < renderers.Length; i ++)
				{
					iconBounds.Encapsulate(renderers[i].bounds);
				}
				bottomY = iconBounds.min.y;
			}
		}
		
		float middleY = topY + (bottomY - topY)*0.5f;
		Vector3 middle = messageLabel.transform.parent.InverseTransformPoint(new Vector3(messageLabel.transform.position.x, middleY, messageLabel.transform.position.z));
		messageLabel.transform.localPosition = new Vector3(middle.x, middle.y, -1.0f);
		
		if (popupData.audioClip != null)
		{
			Managers.Audio.PlaySound( popupData.audioClip );
		}
		else
		{
			Managers.Audio.PlaySound(   (AudioClip) ResourceManager.commonBundle.RetrieveAsset(DEFAULT_AUDIO)  );
		}
		
		base.Show();
	}	
}
