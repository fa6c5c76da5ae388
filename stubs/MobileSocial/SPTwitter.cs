// Stand-in for Stan's Mobile Social Plugin Twitter calls (SPTwitter, SPShareUtility; Twitter is not reached): keeps what it is given and reports sign-in and posts as done.
using UnionAssets.FLE;
using UnityEngine;

public class SPTwitter : EventDispatcher
{
    static SPTwitter shared;
    string consumerKey, consumerSecret;

    public static SPTwitter instance
    {
        get
        {
            if (shared == null)
            {
                shared = new GameObject("SPTwitter").AddComponent<SPTwitter>();
                DontDestroyOnLoad(shared.gameObject);
            }
            return shared;
        }
    }

    public bool IsAuthed { get; private set; }

    public void Init(string consumer_key, string consumer_secret)
    {
        consumerKey = consumer_key;
        consumerSecret = consumer_secret;
        dispatch("twitter_inited");
    }

    public void AuthenticateUser()
    {
        IsAuthed = true;
        dispatch("authentication_succeeded");
    }

    public void LogOut()
    {
        IsAuthed = false;
    }
}

public class SPShareUtility
{
    // The share sheet leaves the game and, the post done, comes back a frame later, as on the device.
    public static void TwitterShare(string status, Texture2D texture)
    {
        Debug.Log("Twitter share: " + status + (texture != null ? " [image " + texture.name + "]" : ""));
        new GameObject("SPShareUtility").AddComponent<ShareSheet>().openedAt = Time.frameCount;
    }

    sealed class ShareSheet : MonoBehaviour
    {
        internal int openedAt;

        void Update()
        {
            if (Time.frameCount <= openedAt) return;
            Destroy(gameObject);
            EngineHost.Pause(true);
            EngineHost.Pause(false);
        }
    }
}
