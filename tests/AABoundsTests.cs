using UnityEngine;
using Xunit;

public class AABoundsTests : World
{
	private static AABounds Make(float zAngle, Vector3 scale)
	{
		GameObject go = new GameObject("grocery");
		go.transform.position = new Vector3(10, 20, 0);
		go.transform.localScale = scale;
		go.transform.Rotate(0, 0, zAngle);
		AABounds b = go.AddComponent<AABounds>();
		b.center = new Vector3(1, 2, 0);
		b.size = new Vector3(4, 2, 1);
		return b;
	}

	[Fact]
	public void BoundsFollowScaleAndPosition()
	{
		Bounds b = Make(0, new Vector3(2, 3, 1)).GetBounds();

		Assert.Equal(new Vector3(12, 26, 0), b.center);
		Assert.Equal(new Vector3(8, 6, 1), b.size);
	}

	[Fact]
	public void AQuarterTurnSwapsTheSizeAndTurnsTheCenter()
	{
		AABounds aab = Make(90, Vector3.one);
		Bounds b = aab.GetBounds();

		Assert.Equal(new Vector3(8, 21, 0), b.center);
		Assert.Equal(new Vector3(2, 4, 1), b.size);

		// GetBounds recomputes, so the box follows the transform.
		aab.transform.position = Vector3.zero;
		Assert.Equal(new Vector3(-2, 1, 0), aab.GetBounds().center);
	}
}
