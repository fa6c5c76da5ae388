/*
 * Drives the main game camera. Each frame it eases the camera's height toward a resting position
 * taken from the player start point, and raises it while the player is above a jump threshold. It
 * also owns several shake components that are created on demand. Shakes go through GETCameraShake,
 * which drives one of the rolling, vertical or horizontal components, while the separate
 * _CameraShake component pauses the height easing for as long as it reports shaking. Attach and
 * Detach enable or disable the shake set, and Detach also snaps the camera back to the resting
 * position.
 */
using UnityEngine;

using LANVAREX;

public class CameraController : UnitySingleton<CameraController>
{
	enum CameraZoom { ZOOM_UP, ZOOM_DOWN };

	private ObjectShakeBase mCameraShake;
	private ObjectShakeBase GETCameraShake
	{
		get
		{
			// On first use this adds a new component without looking for an existing one, unlike
			// the getters below.
			if (mCameraShake == null)
			{
				mCameraShake = gameObject.AddComponent<ObjectShakeBase>();
			}

			return mCameraShake;
		}
	}

	private RollingShake mRollingShake;
	private RollingShake GETRollingCameraShake
	{
		get
		{
			// An existing component is reused when present and one is added otherwise, so repeated
			// access does not stack duplicates.
			if (mRollingShake == null)
			{
				if (GetComponent<RollingShake>())
				{
					mRollingShake = GetComponent<RollingShake>();
				}
				else
				{
					mRollingShake = gameObject.AddComponent<RollingShake>();
				}
			}
			return mRollingShake;
		}
	}
	
	private VerticalShake mVerticalShake;
	private VerticalShake GETVerticalCameraShake
	{
		get
		{
			if (mVerticalShake == null)
			{
				if (GetComponent<VerticalShake>())
				{
					mVerticalShake = GetComponent<VerticalShake>();
				}
				else
				{
					mVerticalShake = gameObject.AddComponent<VerticalShake>();
				}
			}
			return mVerticalShake;
		}
	}

	private HorizontalShake mHorizontalShake;
	private HorizontalShake GETHorizontalCameraShake
	{
		get
		{
			if (mHorizontalShake == null)
			{
				if (GetComponent<HorizontalShake>())
				{
					mHorizontalShake = GetComponent<HorizontalShake>();
				}
				else
				{
					mHorizontalShake = gameObject.AddComponent<HorizontalShake>();
				}
			}
			return mHorizontalShake;
		}
	}

	private tk2dCamera mCamera;
	public tk2dCamera TK2DCamera
	{
		get
		{
			if (mCamera == null)
			{
				mCamera = GetComponent<tk2dCamera>();
			}

			return mCamera;
		}
	}

	public float targetFromRightPos = 4.35f;
	public float targetFromUpPos = 3.75f;
	public float pcJumpMaxHeight = 2.8f;
	public float cameraJumpHeight = 0.35f;
	private float cameraMoveSpeed = 2.5f;
	private float cameraTransValue;

	private Transform mTarget;
	public Transform GETTarget
	{
		get
		{
			// The player is resolved lazily, and this stays null until InGamePlayManager has a
			// player, so callers must handle a missing target.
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
				// Recomputed on every read: x is start x plus targetFromRightPos, y is start y
				// plus targetFromUpPos, and z keeps the camera's current depth. With a start of
				// (0, 0) this gives (4.35, 3.75, z).
				mFinalCalcPos = Vector3.right * (UnitySingleton<InGamePlayManager>.instance.GETPlayerStartPos.x + targetFromRightPos) +
					Vector3.up * (UnitySingleton<InGamePlayManager>.instance.GETPlayerStartPos.y + targetFromUpPos) +
					Vector3.forward * transform.position.z;
			}

			return mFinalCalcPos;
		}
	}

	private _CameraShake mCameraCustomShake;
	public _CameraShake GETCameraCustomShake
	{
		get
		{
			if (mCameraCustomShake == null)
			{
				if (GetComponent<_CameraShake>())
				{
					mCameraCustomShake = GetComponent<_CameraShake>();
				}
				else
				{
					mCameraCustomShake = gameObject.AddComponent<_CameraShake>();
				}
			}
			// The component is re-enabled on every read, and Update reads this each frame, so
			// disabling it elsewhere lasts only until the next Update.
			if (!mCameraCustomShake.enabled)
			{
				mCameraCustomShake.enabled = true;
			}
			return mCameraCustomShake;
		}
	}
	
	protected override void Init()
	{
		base.Init();
		// Registers with InGamePlayManager before enabling the shake components.
		UnitySingleton<InGamePlayManager>.instance.SetCamara = this;
		AttachCamera();
	}

	public void CustomCameraBegin()
	{
		// Running coroutines are stopped along with the four shake components; CustomCameraEnd
		// re-enables the components but does not restart coroutines.
		StopAllCoroutines();
		// 카메라 쉐이크 시작 전 현재 적용되어 있는 카메라 쉐이크 코드 정지
		GETCameraShake.enabled = false;
		GETVerticalCameraShake.enabled = false;
		GETRollingCameraShake.enabled = false;
		GETHorizontalCameraShake.enabled = false;
	}

	public void CustomCameraEnd()
	{
		GETCameraShake.enabled = true;
		GETVerticalCameraShake.enabled = true;
		GETRollingCameraShake.enabled = true;
		GETHorizontalCameraShake.enabled = true;
	}

	void DoCancelShake()
	{
		GETCameraShake.StopShake(0.0f);
		GETCameraCustomShake.DoCancelShake();
	}

	public void SetStartCameraShakeDelats(float[] deltaX, float[] deltaY)
	{
		if (GETCameraShake)
		{
			GETCameraShake.SetStartShakeDelta(deltaX, deltaY);
		}
	}

	public void SetRevertCameraShakeDeltas()
	{
		if (GETCameraShake)
		{
			GETCameraShake.SetEndShakeDelta();
		}
	}

	/// <summary>
	/// 카메라 쉐이크 적용하기.
	/// </summary>
	/// <param name="shakeType">타입 : Roll, Vertical, Horizontal</param>
	/// <param name="isLoop">루프 : true</param>
	public void CameraShakeStart(CameraShakeType shakeType, bool isLoop = false)
	{
		// The generic shake and the custom shake are both cancelled, so only the newly chosen
		// motion runs.
		DoCancelShake();
		switch (shakeType)
		{
			case CameraShakeType.Roll :
				GETCameraShake.StartShake(GETRollingCameraShake, isLoop);
				break;
			case CameraShakeType.Vertical :
				GETCameraShake.StartShake(GETVerticalCameraShake, isLoop);
				break;
			case CameraShakeType.Horizontal :
				GETCameraShake.StartShake(GETHorizontalCameraShake, isLoop);
				break;
			// Any unlisted type falls back to the rolling shake.
			default :
				GETCameraShake.StartShake(GETRollingCameraShake, isLoop);
				break;
		}
	}

	/// <summary>
	/// 카메라 쉐이크 중지
	/// </summary>
	public void CameraShakeStop(float StopTime = 0.01f)
	{
		GETCameraShake.StopShake(StopTime);
	}

	/// <summary>
	/// 카메라 상세 컴포넌트 부착.
	/// </summary>
	public void AttachCamera()
	{
		CameraComponentManaged(true);
	}

	/// <summary>
	/// 카메라 상세 컴포넌트 제거.
	/// </summary>
	public void DetachCamera()
	{
		CameraShakeStop();
		// The shake is stopped before its components are disabled, and the target is cleared so
		// GETTarget resolves the player again on its next use.
		StopAllCoroutines();
		CameraComponentManaged(false);
		mTarget = null;
		// Snaps straight to the resting position instead of easing there.
		transform.position = GETFinalCalcPos;
	}

	/// <summary>
	/// 카메라 관련 컴포넌트 상태 관리
	/// </summary>
	private void CameraComponentManaged(bool isActive)
	{
		CameraShakeComponentManaged(isActive);
	}

	private void CameraShakeComponentManaged(bool isActive)
	{
		// The getters add any missing component, so this check normally passes, and the chained
		// assignment then gives all four the same enabled state.
		if (GETCameraShake != null && 
			GETRollingCameraShake != null &&
			GETVerticalCameraShake != null &&
			GETHorizontalCameraShake != null)
		{
			GETHorizontalCameraShake.enabled = GETVerticalCameraShake.enabled = GETRollingCameraShake.enabled = GETCameraShake.enabled = isActive;
		}
	}

	void Update()
	{
		// Height easing is skipped entirely while the custom shake runs, so that shake owns the
		// camera position during that time.
		if (!GETCameraCustomShake.IsShaking())
		{
			if (GETTarget)
			{
				// The player's world y is compared with pcJumpMaxHeight directly; with the default
				// of 2.8, a player at y 3.0 raises the camera and a player at 2.5 lowers it.
				if (GETTarget.transform.position.y >= pcJumpMaxHeight)
				{
					CameraZoomControl(CameraZoom.ZOOM_UP);
				}
				else
				{
					CameraZoomControl(CameraZoom.ZOOM_DOWN);
				}
			}
			else
			{
				CameraZoomControl(CameraZoom.ZOOM_DOWN);
			}
		}
	}

	void CameraZoomControl(CameraZoom cameraZoom)
	{
		Vector3 tempStoreCameraPos = transform.position;
		// cameraTransValue moves toward the resting y, plus cameraJumpHeight when zooming up, by
		// at most cameraMoveSpeed * deltaTime per frame. At 2.5 and a 0.02 second frame that is
		// 0.05 units, so a 0.35 rise takes 7 frames.
		cameraTransValue = Mathf.MoveTowards(cameraTransValue, GETFinalCalcPos.y + (cameraZoom == CameraZoom.ZOOM_UP ? cameraJumpHeight : 0.0f), cameraMoveSpeed * Time.deltaTime);
		// x is set to targetFromRightPos alone, without the start x that GETFinalCalcPos adds, and
		// z keeps the current depth.
		Vector3 tempStoreVec3 = ((Vector3.right * targetFromRightPos) + (Vector3.up * cameraTransValue));
		tempStoreVec3.z = tempStoreCameraPos.z;
		transform.position = tempStoreVec3;
	}

	
	/// <summary>
	/// 카메라 쉐이크 on /off 및 후속작업(옵션) 필요시 콜백 함수 적용.
	/// </summary>
	/// <param name="isOnOff">온/오프 체크</param>
	/// <param name="callBack">콜백 함수</param>
	public void CameraShakeOnOff(bool isOnOff, System.Action callBack = null)
	{
		// The component is looked up directly rather than through GETCameraCustomShake, so nothing
		// is added here and a missing component only logs an error.
		_CameraShake cameraShake = GetComponent<_CameraShake>();
		if (cameraShake)
		{
			DoCancelShake();
			if (isOnOff)
			{
				// The regular shake components are disabled while the custom shake plays and are
				// re-enabled when it is switched off.
				CameraShakeComponentManaged(false);
				cameraShake.enabled = true;
				if (callBack != null)
				{
					cameraShake.DoShake(callBack);
				}
				else
				{
					cameraShake.DoShake();
				}
			}
			else
			{
				if (callBack != null)
				{
					callBack = null;
				}

				CameraShakeComponentManaged(true);
				cameraShake.DoCancelShake();
				cameraShake.enabled = false;
			}
		}
		else
		{
			Debug.LogError("No Search CameraShake");
		}
	}

	/// <summary>
	/// 카메라 기본 설정 해상도 기준.
	/// </summary>
	/// <param name="resolutionDir">방향.</param>
	public float GETLineLengthForResolution(CameraResolutionDir resolutionDir)
	{
		float result = 0f;

		switch (resolutionDir)
		{
			// Native resolution is scaled by ObjectConsts.Num_0_01f; any other direction returns
			// 0.
			case CameraResolutionDir.Dir_X : result = TK2DCamera.NativeResolution.x * ObjectConsts.Num_0_01f; break;
			case CameraResolutionDir.Dir_Y : result = TK2DCamera.NativeResolution.y * ObjectConsts.Num_0_01f; break;
		}

		return result;
	}

	/// <summary>
	/// 카메라 기본 설정에서 중점({0~(size*0.5) / 0~(size*0.5)})을 기준하여 방향별 총 선분 길이를 구한다.
	/// </summary>
	/// <param name="resolutionDir">해상도 방향 (가로 / 세로 방향)</param>
	public float GETHalfLineLengthForResolution(CameraResolutionDir resolutionDir)
	{
		float result = 0f;
		switch (resolutionDir)
		{
			case CameraResolutionDir.Dir_X:
				float xSize = TK2DCamera.NativeResolution.x * ObjectConsts.Num_0_01f;
				float xHalfSize = xSize * ObjectConsts.Num_0_5f;
				// Gives the far edge coordinate: resting-position x plus half the scaled width, or
				// for Dir_Y, resting y plus half the scaled height.
				result = GETFinalCalcPos.x + xHalfSize;
				break;
			case CameraResolutionDir.Dir_Y :
				float ySize = TK2DCamera.NativeResolution.y * ObjectConsts.Num_0_01f;
				float yHalfSize = ySize * ObjectConsts.Num_0_5f;
				result = GETFinalCalcPos.y + yHalfSize;
				break;
		}

		return result;
	}
}
