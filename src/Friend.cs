using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;

/// <summary>
/// Describes a person in a given context.
/// </summary>
[Serializable]
public class Friend
{
	/// <summary>
	/// Defines what context to use the data for.
	/// </summary>
	public ScoreDataSource dataSource;

	/// <summary>
	/// The name of this person.
	/// </summary>
	public string name;

	/// <summary>
	/// Determines whether this person plays this game, or if this is an invite-friend.
	/// </summary>
	public bool plays;
    
    public bool isPlayer;
    
    public bool isFake;
	
	/// <summary>
	/// The picture of this person.
	/// </summary>
    [SerializeField]
    private Texture2D picture ;

	/// <summary>
    /// This person's score.
	/// </summary>
	public int score = -1;

	/// <summary>
	/// This person's picture's URL, where to get the picture from.
	/// </summary>
	public string imagePath = string.Empty;

	/// <summary>
	/// This person's unique identifier within a given data set.
	/// </summary>
	public string userId = string.Empty;

	/// <summary>
	/// Occurs when the picture has been updated.
	/// </summary>
	public event Action<Texture2D> PictureUpdated;

	/// <summary>
	/// Requests the picture, based on the picture's URL.
	/// </summary>
	/// <returns>The picture.</returns>
	public IEnumerator RequestPicture()
	{
        if (picture == null && imagePath != string.Empty)
        {
		    WWW imageRequest = new WWW(this.imagePath) ;
    		yield return imageRequest;

            Texture2D texture = imageRequest.texture;
            if (texture != null)
            {
                ClearPicture();
                this.picture = texture;
            }
        }

        if (PictureUpdated != null)
        {
            PictureUpdated(this.picture);
        }
	}
	
	/// <summary>
	/// Gets the picture, if it hasn't already been rquested, otherwise, invokes the PictureUpdated action.
	/// </summary>
	public void GetPicture()
	{
        Managers.Game.StartCoroutine(RequestPicture());
	}

	/// <summary>
	/// Clears the current picture.
	/// </summary>
	public void ClearPicture()
	{
		if (picture != null)
		{
			UnityEngine.Object.Destroy(picture) ;
			picture = null ;
		}
	}
}
