/*
 * Checks that the world box AABounds gives follows its object's position, scale and turn about z,
 * recomputed on each GetBounds call; every case starts from an object at (10, 20, 0) with a local
 * center of (1, 2, 0) and a size of (4, 2, 1).
 */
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
		// With no turn, the scale stretches the center offset, so the center is (10 + 1 * 2, 20 +
		// 2 * 3) = (12, 26), and the size is (4 * 2, 2 * 3) = (8, 6).
		Bounds b = Make(0, new Vector3(2, 3, 1)).GetBounds();

		Assert.Equal(new Vector3(12, 26, 0), b.center);
		Assert.Equal(new Vector3(8, 6, 1), b.size);
	}

	[Fact]
	public void AQuarterTurnSwapsTheSizeAndTurnsTheCenter()
	{
		AABounds aab = Make(90, Vector3.one);
		Bounds b = aab.GetBounds();

		// A quarter turn maps the offset (1, 2) to (-2, 1), so the center is (10 - 2, 20 + 1) =
		// (8, 21).
		Assert.Equal(new Vector3(8, 21, 0), b.center);
		Assert.Equal(new Vector3(2, 4, 1), b.size);

		// GetBounds recomputes, so the box follows the transform.
		aab.transform.position = Vector3.zero;
		Assert.Equal(new Vector3(-2, 1, 0), aab.GetBounds().center);
	}

	// A half turn, a three-quarter turn, a quarter turn with uneven scale, and no turn that reads back as just under 360.
	[Theory]
	[InlineData(180f, 1f, 1f, 9f, 18f, 4f, 2f)]
	[InlineData(270f, 1f, 1f, 12f, 19f, 2f, 4f)]
	[InlineData(90f, 2f, 3f, 4f, 22f, 6f, 8f)]
	[InlineData(-0.001f, 2f, 3f, 12f, 26f, 8f, 6f)]
	public void TurnsMoveTheCenterScaledAlongTheObjectsOwnAxes(float z, float sx, float sy, float cx, float cy, float w, float h)
	{
		// For 90 degrees at scale (2, 3), the offset scales to (2, 6) and turns to (-6, 2), giving
		// a center of (4, 22), and the size (8, 6) turns to (6, 8).
		Bounds b = Make(z, new Vector3(sx, sy, 1)).GetBounds();

		Assert.Equal(new Vector3(cx, cy, 0), b.center);
		Assert.Equal(new Vector3(w, h, 1), b.size);
	}
}
