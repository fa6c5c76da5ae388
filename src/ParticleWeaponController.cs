/*
 * Weapon effect that follows a target and reacts to the player's death and to the target toggling
 * on and off. On enable it records legacy emitter values and animator forces, scales the emitters
 * to 0.6, and records each ParticleSystem's start size. When animators exist, PlayerDieConfirm
 * repeats for the object's life: while the player is dead it clears the x and z force of every
 * animator, and it restores the recorded forces once the player is alive again. When the base
 * follow loop ends, ParticleDeActivate either shrinks the emitters and regrows them when the
 * target returns, or zeroes ParticleSystem sizes until then. Both branches resume following, so
 * the cycle repeats.
 */
using UnityEngine;
using System.Collections;

public class ParticleWeaponController : ParticleControllerBase
{
    private ParticleEmitter[] particleEmitters;
    private ParticleAnimator[] particleAnimators;
    private float[] minsize;
    private float[] maxsize;
    private Vector3[] worldvelocity;
    private Vector3[] localvelocity;
    private Vector3[] rndvelocity;
    private Vector3[] scaleBackUp;
    private Vector3[] force;

    private ParticleSystem[] particleSystems;
    private float[] particleScale;

    private float scale = 1.0f;

    protected override void AwakeInit()
    {
        base.AwakeInit();
    }

    protected override void OnThisEnable()
    {
        base.OnThisEnable();
        scale = 0.6f;
        particleEmitters = GetComponentsInChildren<ParticleEmitter>(true);
        // Animators and their forces are gathered only when at least one emitter exists; otherwise
        // particleAnimators stays null and PlayerDieConfirm stops at its first check.
        if (particleEmitters != null && particleEmitters.Length > 0)
        {
            particleAnimators = GetComponentsInChildren<ParticleAnimator>(true);
            int a = particleAnimators.Length;
            // force is filled from particleAnimators in the same order, so force[i] holds the
            // original force of particleAnimators[i].
            force = new Vector3[a];
            for (int i = 0; i < a; i++)
            {
                force[i] = particleAnimators[i].force;
            }

            int b = particleEmitters.Length;
            minsize = new float[b];
            maxsize = new float[b];
            worldvelocity = new Vector3[b];
            localvelocity = new Vector3[b];
            rndvelocity = new Vector3[b];
            scaleBackUp = new Vector3[b];
            for (int i = 0; i < particleEmitters.Length; i++)
            {
                minsize[i] = particleEmitters[i].minSize;
                maxsize[i] = particleEmitters[i].maxSize;
                worldvelocity[i] = particleEmitters[i].worldVelocity;
                localvelocity[i] = particleEmitters[i].localVelocity;
                rndvelocity[i] = particleEmitters[i].rndVelocity;
                scaleBackUp[i] = particleEmitters[i].transform.localScale;
                particleEmitters[i].minSize = minsize[i] * scale;
                particleEmitters[i].maxSize = maxsize[i] * scale;
                particleEmitters[i].worldVelocity = worldvelocity[i] * scale;
                particleEmitters[i].localVelocity = localvelocity[i] * scale;
                particleEmitters[i].rndVelocity = rndvelocity[i] * scale;
                particleEmitters[i].transform.localScale = scaleBackUp[i] * scale;
            }
        }


        particleSystems = GetComponentsInChildren<ParticleSystem>(true);
        if (particleSystems != null && particleSystems.Length > 0)
        {
            particleScale = new float[particleSystems.Length];
            for (int i = 0, iMax = particleSystems.Length; i < iMax; i++)
            {
                if (particleSystems[i] != null)
                {
                    // A null entry leaves particleScale at 0; ParticleSystemActive skips the same
                    // nulls, so that 0 is never applied.
                    particleScale[i] = particleSystems[i].startSize;
                }
            }
        }
    }

    protected override void Init()
    {
        base.Init();
        // Start runs after OnEnable, so particleAnimators and force are filled before this
        // coroutine reads them.
        StartCoroutine("PlayerDieConfirm");
    }

    IEnumerator PlayerDieConfirm()
    {
        while(!UnitySingleton<InGamePlayManager>.instance.GetPlayer.DieConfirm())
        {
            yield return null;
        }

        if (particleAnimators != null && particleAnimators.Length > 0)
        {
            for (int i = 0; i < particleAnimators.Length; i++)
            {
                if (particleAnimators[i] != null)
                {
                    // Keeps only the y component of the current force, and changes one animator
                    // per frame.
                    particleAnimators[i].force = Vector3.right * 0.0f + Vector3.up * particleAnimators[i].force.y;
                }
                yield return null;
            }
        }
        else
        {
            // With no animators, the coroutine stops here and nothing starts it again.
            StopCoroutine("PlayerDieConfirm");
            yield break;
        }

        while(UnitySingleton<InGamePlayManager>.instance.GetPlayer.DieConfirm())
        {
            yield return null;
        }

        if (particleAnimators != null && particleAnimators.Length > 0)
        {
            for (int i = 0; i < particleAnimators.Length; i++)
            {
                if (particleAnimators[i] != null)
                {
                    particleAnimators[i].force = force[i];
                }
                yield return null;
            }
        }
        else
        {
            StopCoroutine("PlayerDieConfirm");
            yield break;
        }

        // Restarting by name keeps the coroutine stoppable through its string name and begins
        // another death-and-revive cycle.
        StartCoroutine("PlayerDieConfirm");
    }

    protected override void ParticleDeActivate()
    {
        base.ParticleDeActivate();
        // Called by the base class once the followed target is gone or inactive: emitter effects
        // shrink and wait, while ParticleSystem effects shrink their particles to zero instead.
        if(particleEmitters != null && particleEmitters.Length > 0)
        {
            StartCoroutine("FireWallSlowSmall");
            StartCoroutine("TargetActiveWait", targetObject);
        }
        else
        {
            StartCoroutine("ParticleSystemDeActive");
        }
    }

    IEnumerator TargetActiveWait(Transform target)
    {
        if(target != null)
        {
            // Once the target is active again, the emitters grow back and following resumes, which
            // later triggers another ParticleDeActivate.
            while(!target.gameObject.activeSelf)
            {
                yield return null;
            }
            
            StartCoroutine("FireWallSlowBig");
            StartCoroutine(PositionSetting(target, Vector3.zero));
        }
    }

    IEnumerator ParticleSystemActive()
    {
        if(targetObject != null)
        {
            while(!targetObject.gameObject.activeSelf)
            {
                yield return null;
            }

            if (particleSystems != null && particleSystems.Length > 0)
            {
                for (int i = 0; i < particleSystems.Length; i++)
                {
                    if (particleSystems[i] != null)
                    {
                        particleSystems[i].startSize = particleScale[i];
                    }
                }
            }

            StartCoroutine(PositionSetting(targetObject, Vector3.zero));
        }
    }

    IEnumerator ParticleSystemDeActive()
    {
        if(targetObject != null)
        {
            // Usually exits at once, because ParticleDeActivate runs after the target has gone
            // inactive; a startSize of 0 gives newly emitted particles zero size.
            while(targetObject.gameObject.activeSelf)
            {
                yield return null;
            }

            if (particleSystems != null && particleSystems.Length > 0)
            {
                for (int i = 0; i < particleSystems.Length; i++)
                {
                    if (particleSystems[i] != null)
                    {
                        particleSystems[i].startSize = 0.0f;
                    }
                }
            }

            StartCoroutine("ParticleSystemActive");
        }
    }

    IEnumerator FireWallSlowSmall()
    {
        // Each resize coroutine stops the other by name, so only one changes scale at a time; both
        // are started with string names, which StopCoroutine(string) requires.
        StopCoroutine("FireWallSlowBig");
        while (scale > 0.0f)
        {
            // From 0.6 the factor drops in 0.1 steps to about zero, with each pass taking one
            // frame per emitter plus one more frame.
            scale -= 0.1f;
            for (int i = 0; i < particleEmitters.Length; i++)
            {
                particleEmitters[i].minSize = minsize[i] * scale;
                particleEmitters[i].maxSize = maxsize[i] * scale;
                particleEmitters[i].worldVelocity = worldvelocity[i] * scale;
                particleEmitters[i].localVelocity = localvelocity[i] * scale;
                particleEmitters[i].rndVelocity = rndvelocity[i] * scale;
                particleEmitters[i].transform.localScale = scaleBackUp[i] * scale;
                yield return null;
            }
            yield return null;
        }
    }

    IEnumerator FireWallSlowBig()
    {
        StopCoroutine("FireWallSlowSmall");
        // Grows only to about 0.5, not the 0.6 set on enable; starting from zero, that takes five
        // passes of 0.1.
        while (scale < 0.5f)
        {
            scale += 0.1f;
            for (int i = 0; i < particleEmitters.Length; i++)
            {
                particleEmitters[i].minSize = minsize[i] * scale;
                particleEmitters[i].maxSize = maxsize[i] * scale;
                particleEmitters[i].worldVelocity = worldvelocity[i] * scale;
                particleEmitters[i].localVelocity = localvelocity[i] * scale;
                particleEmitters[i].rndVelocity = rndvelocity[i] * scale;
                particleEmitters[i].transform.localScale = scaleBackUp[i] * scale;
                yield return null;
            }
            yield return null;
        }
    }

    protected override void OnThisDestroy()
    {
        base.OnThisDestroy();
    }
}
