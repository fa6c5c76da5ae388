/*
 * Throws an object from above and left of the camera with a right-down knockback. On the first
 * grounded frame it swaps in custom shake deltas, starts a roll shake, makes the rigidbody dynamic
 * and launches it diagonally. From then on it spins faster each frame. When x reaches 12, it
 * restores the shake deltas, stops the shake and hides, and isActionImpossible keeps this from
 * repeating.
 */
using UnityEngine;

public class Skill_Mandoo : Skill_StopSceneSkill
{
    private bool isFireForce;
    private bool isActionImpossible;
    private float rollingAngleSpeed;
    
    private GroundChecker groundChecker;
    
    private void OnEnable()
    {
    }

    public override void ShowEffect()
    {
        base.ShowEffect();
        isFireForce = false;
        isActionImpossible = false;
        if (groundChecker == null)
        {
            groundChecker = gameObject.AddComponent<GroundChecker>();
        }
        Vector3 camerPos = UnitySingleton<InGamePlayManager>.instance.GETCamera.transform.position;
        // A camera at (10, 0) gives a start of (8, 5).
        Position = Vector3.right * (camerPos.x - 2f) + Vector3.up * (camerPos.y + 5f);
        rollingAngleSpeed = 0f;
        transform.rotation = Quaternion.identity;
        UtilManager.TakeKnockBack(gameObject, LANVAREX.KnockBackDir.KnockBack_RightDown, 5f, 10f);
    }
    
    protected override void Update()
    {
        // isFireForce is reset in ShowEffect, so the launch happens once per showing.
        if (groundChecker != null && groundChecker.isGrounded && !isFireForce)
        {
            float[] cameraShakeDeltasX = { 0.0f, -0.016f, 0.016f, 0, -0.016f, 0.016f, 0f, -0.016f, 0.016f };
            float[] cameraShakeDeltasY = { -0.012f, 0.012f, 0f, -0.012f, 0.012f, 0f, -0.012f, 0.012f, 0f };
            UnitySingleton<CameraController>.instance.SetStartCameraShakeDelats(cameraShakeDeltasX, cameraShakeDeltasY);
            UnitySingleton<CameraController>.instance.CameraShakeStart(LANVAREX.CameraShakeType.Roll);
            rigidbody2D.isKinematic = false;
            UtilManager.TakeKnockBack(gameObject, LANVAREX.KnockBackDir.KnockBack_RightDiagonal, 20f, 15f);
            isFireForce = true;            
        }
        if (isFireForce)
        {
            // The spin speed falls by 15 per second and is applied as degrees per frame, so the
            // object turns ever faster in the negative z direction.
            rollingAngleSpeed -= 15f * Time.deltaTime;
            transform.Rotate(Vector3.forward * rollingAngleSpeed);
        }
		if (!isActionImpossible) {
			if (Position.x >= 12f) {
				UnitySingleton<CameraController>.instance.SetRevertCameraShakeDeltas ();
				UnitySingleton<CameraController>.instance.CameraShakeStop ();
				HideEffect ();
				isActionImpossible = true;
			}
		}
    }

    public override void HideEffect()
    {
        base.HideEffect();
    }
}
