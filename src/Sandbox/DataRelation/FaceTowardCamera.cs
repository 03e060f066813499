using Quantum.Core.Objects;
using UnityEngine;

namespace Sandbox.DataRelation
{
	public class FaceTowardCamera : MonoObject
	{
		private Transform cameraTransform;

		[SerializeField]
		private bool headLookup = false;

		protected override void Awake()
		{
			base.Awake();
			findCamera();
		}

		public void findCamera()
		{
			// Camera.main can be null in Awake; findCamera is public so it can be called again
			// once a camera exists.
			Camera cam = Camera.main;
			if (cam != null)
				cameraTransform = cam.transform;
		}

		private void Update()
		{
			rotateTowardCamera();
		}

		private void rotateTowardCamera()
		{
			try
			{
				// Without a camera this throws, and the empty catch swallows the error each frame.
				Vector3 direction = cameraTransform.position - transform.position;

				if (!headLookup)
				{
					// Zeroing the height keeps the label upright and turns it only around the
					// vertical axis.
					direction.y = 0;
				}

				// If the direction is not zero, rotate the object toward the camera
				if (direction != Vector3.zero)
				{
					transform.rotation = Quaternion.LookRotation(direction);

					// Add a 180-degree rotation around the Y-axis
					transform.Rotate(Vector3.up, 180f); // Rotates the object 180 degrees around the Y-axis
				}
			}
			catch
			{
			}
		}
	}
}
