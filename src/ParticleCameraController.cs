/*
 * Keeps a particle camera aligned with the main camera: each frame it copies the main camera's x
 * and y from InGamePlayManager and keeps its own depth. It also registers itself with
 * InGamePlayManager and exposes the same player target and resting-position calculation as the
 * main camera.
 */
using UnityEngine;

public class ParticleCameraController : UnitySingleton<ParticleCameraController>
{
	enum CameraZoom { ZOOM_UP, ZOOM_DOWN };
	
	private Transform cameraTransform;
	public Transform GETCameraTransform
	{
		get
		{
			if (cameraTransform == null)
			{
				cameraTransform = transform;
			}
			
			return cameraTransform;
		}
	}
	
	public float targetFromRightPos = 4.35f;
	public float targetFromUpPos = 3.75f;
	public float pcJumpMaxHeight = 2.8f;
	public float cameraJumpHeight = 0.35f;
	
	private Transform mTarget;
	public Transform GETTarget
	{
		get
		{
			if ((mTarget == null) && (UnitySingleton<InGamePlayManager>.instance.GetPlayer))
			{
				mTarget = UnitySingleton<InGamePlayManager>.instance.GetPlayer.transform;
			}
			return mTarget;
		}
	}
	
	private Vector3 mFinalCalcPos;
	public Vector3 GETFinalCalcPos
	{
		get
		{
			if (this != null)
			{
				// Same formula as the main camera: start x plus targetFromRightPos, start y plus
				// targetFromUpPos, and this camera's own z.
				mFinalCalcPos = Vector3.right * (UnitySingleton<InGamePlayManager>.instance.GETPlayerStartPos.x + targetFromRightPos) +
					Vector3.up * (UnitySingleton<InGamePlayManager>.instance.GETPlayerStartPos.y + targetFromUpPos) +
					Vector3.forward * transform.position.z;
			}
			
			return mFinalCalcPos;
		}
	}
	
	protected override void Init()
	{
		base.Init();
		UnitySingleton<InGamePlayManager>.instance.SetParticleCamara = this;
	}
	
	void Update()
	{
		if (GETCameraTransform != null)
		{
			// The position is copied without easing or offset.
			GETCameraTransform.position = Vector3.right * UnitySingleton<InGamePlayManager>.instance.GETCamera.transform.position.x + 
				Vector3.up * UnitySingleton<InGamePlayManager>.instance.GETCamera.transform.position.y + 
				Vector3.forward * GETCameraTransform.position.z;
		}
	}
}
