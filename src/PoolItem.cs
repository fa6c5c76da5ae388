/*
 * Caches its GameObject, Transform and Rigidbody2D on first access, through properties that hide
 * the inherited ones, so later reads return the stored reference. OnDestroy destroys whichever of
 * them were cached.
 */
using UnityEngine;

public class PoolItem : MonoBehaviour
{
    GameObject mGameObject;
    Transform mTran;
    Rigidbody2D mRig2D;

    public bool ActiveObject;
    public bool isNoneInActive;

	public GameObject gameObject
	{
        get
        {
            if (null == mGameObject)
                mGameObject = base.gameObject;

            return mGameObject;
        }
	}

	public Transform transform
	{
        get
        {
            if (null == mTran)
                mTran = base.transform;

            return mTran;
        }
	}

    public Rigidbody2D rigidbody2D
    {
        get
        {
            // A missing Rigidbody2D leaves the cache null, so each read repeats the lookup.
            if (null == mRig2D)
                mRig2D = base.rigidbody2D;

            return mRig2D;
        }
    }

    private void OnDestroy()
    {
        if (null != mGameObject)
            Destroy(mGameObject);

        if (null != mTran)
            Destroy(mTran);

        if (null != mRig2D)
            Destroy(mRig2D);
    }
}
