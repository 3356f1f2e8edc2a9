/*
 * Each frame, places the object at a corner, an edge midpoint or the centre of a camera's view,
 * plus a world-space offset, so it follows the camera.
 */
using UnityEngine;

public class CornerAnchor : MonoBehaviour {
	public Camera theCamera;
	public enum HorizontalAnchor{Left, Center, Right};
	public enum VerticalAnchor{Top, Middle, Bottom};
	public HorizontalAnchor horizontalAnchor;
	public VerticalAnchor verticalAnchor;

	public Vector2 offset;

	void Update(){
		Vector3 anchorPoint = Vector3.zero;

		switch(horizontalAnchor){
		case HorizontalAnchor.Left:
			anchorPoint.x = 0;
			break;
		case HorizontalAnchor.Center:
			anchorPoint.x = 0.5f;
			break;
		case HorizontalAnchor.Right:
			anchorPoint.x = 1;
			break;
		}

		switch(verticalAnchor){
		case VerticalAnchor.Top:
			anchorPoint.y = 1;
			break;
		case VerticalAnchor.Middle:
			anchorPoint.y = 0.5f;
			break;
		case VerticalAnchor.Bottom:
			anchorPoint.y = 0;
			break;
		}

		// Viewport coordinates run from 0 to 1 starting at the bottom-left, so Right and Top give
		// (1, 1), the top-right corner.
		Vector3 transformPosition = theCamera.ViewportToWorldPoint(anchorPoint);
		transformPosition += (Vector3)offset;
		transform.position = transformPosition;
	}
}
