/*
 * Spawns particle effects at a target with a random offset and attaches them to one of two
 * cameras. Each of the three Show methods uses the same steps: pick a random x and y offset, load
 * the prefab at the target's position shifted by that offset with z at -1005, parent it to the
 * main camera or the particle camera, and then pass the target to the prefab's own controller
 * component. ParticleDamageEvent chooses a particle, a sound and a sprite colour flash from the
 * current weapon attribute.
 */
using UnityEngine;

public class ParticleManager : UnitySingleton<ParticleManager> {
    
    /// <summary>
    /// Particle system of the last hit effect shown; it is played right after it is found.
    /// </summary>
    ParticleSystem particles;
    /// <summary>
    /// Overwritten by every ParticleHitShow call, and becomes null if that prefab has no such
    /// component.
    /// </summary>
    CFX_AutoDestructShuriken particle01;
    /// <summary>
    /// Bounds for the random x and y offset. Init resets them to these same values.
    /// </summary>
    float minValue = -0.5f;
    float maxValue = 0.5f;
    
	/// <summary>
	/// Cached axis vectors used to build spawn positions.
	/// </summary>
	Vector3 rightCache = Vector3.right;
	Vector3 upCache = Vector3.up;
    Vector3 forwardCache = Vector3.forward;

    /// <summary>
    /// Returns the component from the most recent ParticleHitShow, or null.
    /// </summary>
    public CFX_AutoDestructShuriken GETParticle
    {
        get
        {
           if (particle01 != null)
           {
               return particle01;   
           }

           return null;
        }
    }

	// Use this for initialization
	protected override void AwakeInit () {
        base.AwakeInit();
	}

    protected override void Init()
    {
        base.Init();
        minValue = -0.5f;
        maxValue = 0.5f;
    }

    /// <summary>
    /// Also sets the effect's waitTime and plays its ParticleSystem if the prefab has the
    /// auto-destruct component.
    /// </summary>
    public Transform ParticleHitShow(string particleName , Transform target , bool isBackShow = false , float waitTime = 0.5f)
    {
        // For example, a target at (3, 2) with an offset of (0.2, -0.1) spawns the effect at (3.2,
        // 1.9, -1005).
        Vector3 tempValue = new Vector3(Random.Range(minValue, maxValue), Random.Range(minValue, maxValue));
        GameObject tempGameObject = UnitySingleton<ResourceManager>.instance.LoadPrefap(particleName , null, 
            rightCache * (target.position.x + tempValue.x) + upCache * (target.position.y + tempValue.y) + forwardCache * -1005);

        tempGameObject.transform.localRotation = Quaternion.identity;

        Transform tempTransform = tempGameObject.transform;

        if (tempTransform != null)
        {
            // isBackShow attaches the effect to the main game camera; otherwise it goes under the
            // particle camera's transform.
            if (isBackShow)
            {
                tempTransform.parent = UnitySingleton<InGamePlayManager>.instance.GETCamera.transform;
            }
            else
            {
                tempTransform.parent = UnitySingleton<InGamePlayManager>.instance.GETParticleCamera.GETCameraTransform;
            } 
        }

        // The ParticleSystem is only fetched and played when this component exists.
        particle01 = tempTransform.GetComponent<CFX_AutoDestructShuriken>();
        if (particle01)
        {
            particle01.waitTime = waitTime;
            particle01.ParticlePositionFlush(target, tempValue);
            particles = (ParticleSystem)tempTransform.GetComponent(typeof(ParticleSystem));
            particles.Play();
        }

        if (tempTransform != null)
        {
            return tempTransform;
        }

        return null;
    }


    /// <summary>
    /// Same spawn and parenting as ParticleHitShow, but hands the target and offset to a
    /// ParticleScaleController if one is present.
    /// </summary>
    public Transform ParticleScaleShow(string particleName, Transform target, bool isBackShow = false)
    {
        Vector3 tempValue = new Vector3(Random.Range(minValue, maxValue), Random.Range(minValue, maxValue));
        GameObject tempGameObject = UnitySingleton<ResourceManager>.instance.LoadPrefap(particleName, null,
            rightCache * (target.position.x + tempValue.x) + upCache * (target.position.y + tempValue.y) + forwardCache * -1005);

        tempGameObject.transform.localRotation = Quaternion.identity;

        Transform tempTransform = tempGameObject.transform;

        if (tempTransform != null)
        {
            if (isBackShow)
            {
                tempTransform.parent = UnitySingleton<InGamePlayManager>.instance.GETCamera.transform;
            }
            else
            {
                tempTransform.parent = UnitySingleton<InGamePlayManager>.instance.GETParticleCamera.GETCameraTransform;
            } 
        }

        ParticleScaleController p = tempTransform.GetComponent<ParticleScaleController>();
        if (p)
        {
            p.ParticlePositionFlush(target, tempValue);
        }

        if (tempTransform != null)
        {
            return tempTransform;
        }

        return null;
    }


    /// <summary>
    /// Same spawn and parenting, but the weapon controller receives isBackShow instead of the
    /// random offset.
    /// </summary>
    public Transform ParticleWeaponShow(string particleName, Transform target, bool isBackShow = false)
    {
        Vector3 tempValue = new Vector3(Random.Range(minValue, maxValue), Random.Range(minValue, maxValue));
        GameObject tempGameObject = UnitySingleton<ResourceManager>.instance.LoadPrefap(particleName, null,
            rightCache * (target.position.x + tempValue.x) + upCache * (target.position.y + tempValue.y) + forwardCache * -1005);

        tempGameObject.transform.localRotation = Quaternion.identity;

        Transform tempTransform = tempGameObject.transform;

        if (tempTransform != null)
        {
            if (isBackShow)
            {
                tempTransform.parent = UnitySingleton<InGamePlayManager>.instance.GETCamera.transform;
            }
            else
            {
                tempTransform.parent = UnitySingleton<InGamePlayManager>.instance.GETParticleCamera.GETCameraTransform;
            }
        }

        ParticleWeaponController p = tempTransform.GetComponent<ParticleWeaponController>();
        if (p)
        {
            p.ParticlePositionFlush(target, isBackShow);
        }

        if (tempTransform != null)
        {
            return tempTransform;
        }

        return null;
    }


    /// <summary>
    /// Damage effect
    /// </summary>
    /// <param name="targetSprite">sprite</param>
    /// <param name="target">character model</param>
    public void ParticleDamageEvent(tk2dSprite targetSprite, Transform target)
    {
        // Every case flashes the sprite from an attribute colour back to white with 0.2 and 1 as
        // arguments. Fire uses the scale effect, while electric and ice use the hit effect.
        switch (UnitySingleton<InGamePlayManager>.instance.WeaponAttribute)
        {
            case LANVAREX.WeaponAttributeType.FIRE:
                UnitySingleton<ParticleManager>.instance.ParticleScaleShow(LANVAREX.ParticlesPath.Hit_Fire, target);
                UnitySingleton<AudioManager>.instance.PlaySound("FireWeaponSwing");
                UnitySingleton<TK2DHelper>.instance.SetChangeColor(targetSprite, CustomColor.Red, Color.white, 0.2f , 1);
                break;
            case LANVAREX.WeaponAttributeType.ELECTRIC:
                UnitySingleton<ParticleManager>.instance.ParticleHitShow(LANVAREX.ParticlesPath.Hit_Electric, target);
                UnitySingleton<AudioManager>.instance.PlaySound("ElectricalWeaponSwing");
                UnitySingleton<TK2DHelper>.instance.SetChangeColor(targetSprite, CustomColor.Yellow, Color.white, 0.2f, 1);
                break;
            case LANVAREX.WeaponAttributeType.ICE:
                UnitySingleton<ParticleManager>.instance.ParticleHitShow(LANVAREX.ParticlesPath.Hit_Ice, target);
                UnitySingleton<AudioManager>.instance.PlaySound("IceWeaponSwing");
                UnitySingleton<TK2DHelper>.instance.SetChangeColor(targetSprite, CustomColor.BrightBlue, Color.white, 0.2f, 1);
                break;
            // NONE and any unlisted attribute give the same light red flash, with no particle or
            // sound.
            case LANVAREX.WeaponAttributeType.NONE:
                UnitySingleton<TK2DHelper>.instance.SetChangeColor(targetSprite, CustomColor.LightRed, Color.white, 0.2f, 1); 
                break;
            default:
                UnitySingleton<TK2DHelper>.instance.SetChangeColor(targetSprite, CustomColor.LightRed, Color.white, 0.2f , 1);
                break;
        }
    }


    public override void OnApplicationQuit()
    {
        base.OnApplicationQuit();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
