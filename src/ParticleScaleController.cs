/*
 * Shrinks a legacy particle effect to nothing and then destroys it. OnThisEnable records each
 * child emitter's sizes, velocities and local scale, applies a starting factor of 0.35, and starts
 * FireWallSlowSmall. That coroutine lowers the factor by 0.05 per pass and reapplies it against
 * the recorded values until the factor is no longer positive.
 */
using UnityEngine;
using System.Collections;

public class ParticleScaleController : ParticleControllerBase
{
    private ParticleEmitter[] particleEmitters;
    private float[] minsize;
    private float[] maxsize;
    private Vector3[] worldvelocity;
    private Vector3[] localvelocity;
    private Vector3[] rndvelocity;
    private Vector3[] scaleBackUp;

    private float scale = 1.0f;

    protected override void OnThisEnable()
    {
        base.OnThisEnable();
        scale = 0.35f;
        // true includes inactive children; the arrays below are indexed in step with this one and
        // capture whatever values the emitters hold at enable time.
        particleEmitters = GetComponentsInChildren<ParticleEmitter>(true);
        int a = particleEmitters.Length;
        minsize = new float[a];
        maxsize = new float[a];
        worldvelocity = new Vector3[a];
        localvelocity = new Vector3[a];
        rndvelocity = new Vector3[a];
        scaleBackUp = new Vector3[a];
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

        StartCoroutine("FireWallSlowSmall");
    }

    IEnumerator FireWallSlowSmall()
    {
        while (scale > 0.0f)
        {
            // From 0.35, reaching zero takes about seven passes; each pass spends one frame per
            // emitter plus 0.1 s, so three emitters make a pass of three frames plus 0.1 s.
            scale -= 0.05f;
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
            yield return new WaitForSeconds(0.1f);
        }
        if(gameObject != null)
        {
            // The effect removes itself once fully shrunk, and the recorded original values are
            // never written back.
            Destroy(gameObject);
        }
    }
}
