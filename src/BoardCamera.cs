using System;
using UnityEngine;
using Random = UnityEngine.Random;
using Holoville.HOTween;

/// <summary>
/// Pans opposite to finger drags and keeps the view between the LeftBound and RightBound objects.
/// </summary>
public class BoardCamera : MonoBehaviour
{

	public float speed;				//moving camera speed

	public float sensitivity;			//moving camera sensitivity

	private Transform cachedTransform;
	private Transform initialPosition;

	private Camera myCamera;

	private float currentSpeed;				//my current camera speed

	private Vector3 leftBound;				//moveArea Limits
	private Vector3 rightBound;

	private Vector3 idealPos;				//Ideal destination to move to

	private DragGesture dragGesture;

	void Awake() {
		cachedTransform = transform;
		initialPosition = cachedTransform;

		myCamera = camera;
		leftBound = GameObject.Find("LeftBound").transform.position;
		rightBound = GameObject.Find("RightBound").transform.position;

	}

	// Use this for initialization
	void Start () {
		idealPos = cachedTransform.position;

		InputManager.Instance.Drag += HandleDrag;
	}

	void OnDestroy()
	{
		if (InputManager.Instance != null)
		{
			InputManager.Instance.Drag -= HandleDrag;
		}
	}

	void HandleDrag (InputEventArgs args)
	{
		DragGesture dragGesture = args.gesture as DragGesture;
		// Holds the live drag until it ends, and Update reads its per-frame DeltaMove.
		this.dragGesture = dragGesture.State == GestureRecognitionState.Ended ? null : dragGesture;
	}

	// Update is called once per frame
	void Update ()
	{
		// Panning applies only while zoomed in below orthographic size 7.6.
		if (dragGesture != null && myCamera.orthographicSize < 7.6f)
		{
			if (dragGesture.DeltaMove.SqrMagnitude() > 0)
			{
				Vector2 deltaMove = sensitivity * dragGesture.DeltaMove;

				// Camera moves in the opposite direction as finger
				Vector3 cameraOffsetVectorInWorld = 
					deltaMove.x * cachedTransform.right 
						+ deltaMove.y * cachedTransform.up;

				idealPos -= cameraOffsetVectorInWorld;
				currentSpeed = speed;
			}
		}
		
		// Clamped every frame, even without a drag, so the camera is always pulled back inside the
		// bounds.
		idealPos = ConstrainToMoveArea(idealPos);

		cachedTransform.position = idealPos;
	}
	
	//check if destination pos is inside moveArea
	public Vector3 ConstrainToMoveArea(Vector3 p)
	{
		Vector3[] sides = NGUITools.GetSides(camera);
		Vector3 rightPoint = sides[2];
		Vector3 topPoint = sides[1];

		// Distance from the camera centre to the view's right and top edges. It insets the bounds
		// so the view's edges, not its centre, stop at them. For example, bounds at x -10 and 10
		// with dif 4 keep the centre within -6 to 6.
		float dif = rightPoint.x - p.x;
		float dif2 = topPoint.y - p.y;

		p.x = Mathf.Clamp(p.x, leftBound.x + dif, rightBound.x - dif);
		// Vertically, rightBound sets the lower limit and leftBound the upper limit.
		p.y = Mathf.Clamp(p.y, rightBound.y + dif2, leftBound.y - dif2);

		p.z = initialPosition.position.z;

		return p;
	}
}
