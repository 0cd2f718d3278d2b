/*
 * Turns a local center and size into a world axis-aligned box for an object that is turned about z
 * only in quarter turns. The z angle is rounded to whole degrees, and the center and size are
 * swapped or mirrored to match 0, 90, 180 or 270. They are then scaled by the lossy scale and
 * moved to the object's position. GetBounds recomputes before returning, so the result follows the
 * transform, and the gizmo draws the same box while the object is selected.
 */
using UnityEngine;

// This component keeps track of axis aligned bounds, adjusting them for rotations of
// 0, 90, 180 and 270 degrees around the z axis, as well as for the object's scale.
public class AABounds: MonoBehaviour
{
    public Vector3 center = Vector3.zero;
    public Vector3 size = Vector3.one;

    /// <summary>
    /// Overwritten by every UpdateBounds call; read it through GetBounds so it is current.
    /// </summary>
    private Bounds bounds;
    
    public Bounds GetBounds()
    {
        UpdateBounds();
        return bounds;
    }

    private void UpdateBounds()
    {
        Vector3 boundsCenter = center;
        Vector3 boundsSize = size;
        
        // eulerAngles.z lies between 0 and 360, so a -90 degree turn shows up as 270, and one just
        // under 360 rounds to 360, which is 0. Any angle other than the four handled ones matches
        // neither branch below and leaves the x and y size unscaled.
        int rotationInt = Mathf.RoundToInt(transform.rotation.eulerAngles.z) % 360;
        Vector3 lossyScale = transform.lossyScale;

        // Example at 90 degrees with unit scale: center (1, 2, 0) and size (4, 2, 1) become center
        // (-2, 1, 0) and size (2, 4, 1); at 270 degrees the center becomes (2, -1, 0).
        if (rotationInt == 90 || rotationInt == 270)
        {
            // Centers need to be swaped when rotated 90 degrees or 270 degrees.
            boundsCenter.x = center.y;
            boundsCenter.y = center.x;
            
            // Need to invert a circle quadrant if rotation is 90.
            // See https://en.wikipedia.org/wiki/Unit_circle
            // (If coordinate in 2D plane)
            // With the circle on https://en.wikipedia.org/wiki/Unit_circle,
            // we would get it to (y, x) when texture was rotated 90 degrees.
            // But the 90 degrees rotation increments in the opposite direction of the quadrant
            // increments, so we need to invert the x axis to get the correct quadrant.
            if (rotationInt == 90)
            {
                boundsCenter.x *= -1f;
            }
            else
            {
                // 270 degrees takes (x, y) to (y, -x).
                boundsCenter.y *= -1f;
            }

            // Get the rotated Sizes.
            // Sizes also need to be swapped.
            boundsSize.x = size.y;
            boundsSize.y = size.x;

            // Need to adjust for scale as well.
            boundsSize.x *= lossyScale.y;
            boundsSize.y *= lossyScale.x;

            // The center's axes are swapped too, so each is scaled below by the axis it came from.
            lossyScale = new Vector3(lossyScale.y, lossyScale.x, lossyScale.z);
        }

        if (rotationInt == 0 || rotationInt == 180)
        {
            if (rotationInt == 180)
            {
                // Inverted X and Y axes to counteract rotation of texture by 180 degrees.
                boundsCenter.x *= -1f;
                boundsCenter.y *= -1f;
            }

            // Need to adjust for scale as well.
            boundsSize.x *= lossyScale.x;
            boundsSize.y *= lossyScale.y;
        }


        // Need to adjust for scale as well.
        boundsCenter.x *= lossyScale.x;
        boundsCenter.y *= lossyScale.y;

        boundsCenter.z *= lossyScale.z;
        boundsSize.z *= lossyScale.z;

        // Only the position is added; rotation was already handled by the swaps above.
        bounds.center = transform.position + boundsCenter;
        bounds.size = boundsSize;
    }

    void OnDrawGizmosSelected()
    {
        // Draws the twelve edges of the box: four around the face at max z, four around the face
        // at min z, and four joining matching corners.
        UpdateBounds();

        Vector3 toFrontTopLeft = new Vector3(bounds.min.x, bounds.min.y, bounds.max.z); // Top left corner.
        Vector3 toFrontTopRight = new Vector3(bounds.max.x, bounds.min.y, bounds.max.z); // Top right corner.
        Vector3 toFrontBottomLeft = new Vector3(bounds.min.x, bounds.max.y, bounds.max.z); // Bottom left corner.
        Vector3 toFrontBottomRight = new Vector3(bounds.max.x, bounds.max.y, bounds.max.z); // Bottom right corner.
        Vector3 toBackTopLeft = new Vector3(bounds.min.x, bounds.min.y, bounds.min.z); // Top left corner.
        Vector3 toBackTopRight = new Vector3(bounds.max.x, bounds.min.y, bounds.min.z); // Top right corner.
        Vector3 toBackBottomLeft = new Vector3(bounds.min.x, bounds.max.y, bounds.min.z); // Bottom left corner.
        Vector3 toBackBottomRight = new Vector3(bounds.max.x, bounds.max.y, bounds.min.z); // Bottom right corner.

        Gizmos.DrawLine(toFrontTopLeft, toFrontTopRight);
        Gizmos.DrawLine(toFrontTopRight, toFrontBottomRight);
        Gizmos.DrawLine(toFrontBottomRight, toFrontBottomLeft);
        Gizmos.DrawLine(toFrontBottomLeft, toFrontTopLeft);

        Gizmos.DrawLine(toBackTopLeft, toBackTopRight);
        Gizmos.DrawLine(toBackTopRight, toBackBottomRight);
        Gizmos.DrawLine(toBackBottomRight, toBackBottomLeft);
        Gizmos.DrawLine(toBackBottomLeft, toBackTopLeft);

        Gizmos.DrawLine(toBackTopLeft, toFrontTopLeft);
        Gizmos.DrawLine(toBackTopRight, toFrontTopRight);
        Gizmos.DrawLine(toBackBottomRight, toFrontBottomRight);
        Gizmos.DrawLine(toBackBottomLeft, toFrontBottomLeft);
    }
}
