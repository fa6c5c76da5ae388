// Stand-in for 2D Toolkit's sprites, sprite collections, attach points and the static batcher: they keep their state and draw nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class tk2dSpriteDefinition
{
    public enum ColliderType { Unset, None, Box, Mesh }

    public string name = "";
    public Vector3[] boundsData = new Vector3[0];
    public Vector3[] colliderVertices = new Vector3[0];
    public ColliderType colliderType;
    public tk2dSpriteDefinition.AttachPoint[] attachPoints = new tk2dSpriteDefinition.AttachPoint[0];

    [Serializable]
    public class AttachPoint
    {
        public string name = "";
        public Vector3 position;
        public float angle;
    }
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
    public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
    public Material[] materialInsts;

    // A name the collection lacks gives sprite 0, as 2D Toolkit does.
    public int GetSpriteIdByName(string name)
    {
        for (int i = 0; i < spriteDefinitions.Length; i++)
            if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name) return i;
        return 0;
    }

    public tk2dSpriteDefinition GetSpriteDefinition(string name)
    {
        foreach (tk2dSpriteDefinition d in spriteDefinitions)
            if (d != null && d.name == name) return d;
        return null;
    }

    // No textures are loaded in the stand-in, so there is nothing to release.
    public void UnloadTextures() { }
}

public class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField] tk2dSpriteCollectionData collection;
    [SerializeField] Color _color = Color.white;
    [SerializeField] Vector3 _scale = Vector3.one;
    [SerializeField] int _spriteId;
    [SerializeField] int _sortingOrder;
    string spriteName; // as SetSprite(string) was given it, found in the collection or not

    public tk2dSpriteCollectionData Collection { get { return collection; } set { collection = value; } }
    public Color color { get { return _color; } set { _color = value; } }
    public Vector3 scale { get { return _scale; } set { _scale = value; } }
    public int SortingOrder { get { return _sortingOrder; } set { _sortingOrder = value; } }
    internal int spriteId { get { return _spriteId; } }

    // Flipping is the sign of the scale's x.
    public bool FlipX { get { return _scale.x < 0f; } set { if (value != FlipX) _scale.x = -_scale.x; } }

    public int GetSpriteIdByName(string name) { return collection != null ? collection.GetSpriteIdByName(name) : 0; }

    public void SetSprite(int newSpriteId) { SetSprite(collection, newSpriteId); }

    // Keeps the name even when the collection (or its data) lacks it; then the id stays as it was.
    public bool SetSprite(string name)
    {
        bool found = collection != null && collection.GetSpriteDefinition(name) != null;
        if (found) _spriteId = collection.GetSpriteIdByName(name);
        spriteName = name;
        return found;
    }

    internal void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
    {
        collection = newCollection;
        _spriteId = newSpriteId;
        spriteName = null;
        UpdateCollider();
        UpdateAttachPoints();
    }

    // The sprite's attach points place the tk2dSpriteAttachPoint transforms of the same name (a weapon that follows the frames).
    void UpdateAttachPoints()
    {
        tk2dSpriteAttachPoint holder = GetComponent<tk2dSpriteAttachPoint>();
        tk2dSpriteDefinition d = collection != null && _spriteId >= 0 && _spriteId < collection.spriteDefinitions.Length ? collection.spriteDefinitions[_spriteId] : null;
        if (holder == null || d == null) return;
        foreach (tk2dSpriteDefinition.AttachPoint a in d.attachPoints)
            foreach (Transform t in holder.attachPoints)
                if (t != null && t.name == a.name)
                {
                    t.localPosition = a.position;
                    t.localEulerAngles = new Vector3(0f, 0f, a.angle);
                }
    }

    // A sprite with a Box collider (colliderVertices: centre, half size) shapes and turns on the object's BoxCollider2D; one with None turns it off.
    void UpdateCollider()
    {
        tk2dSpriteDefinition d = collection != null && _spriteId >= 0 && _spriteId < collection.spriteDefinitions.Length ? collection.spriteDefinitions[_spriteId] : null;
        BoxCollider2D box = d != null && (d.colliderType == tk2dSpriteDefinition.ColliderType.Box || d.colliderType == tk2dSpriteDefinition.ColliderType.None) ? GetComponent<BoxCollider2D>() : null;
        if (box == null) return;
        box.enabled = d.colliderType == tk2dSpriteDefinition.ColliderType.Box;
        if (box.enabled && d.colliderVertices.Length >= 2)
        {
            box.center = d.colliderVertices[0];
            box.size = d.colliderVertices[1] * 2f;
        }
    }
}

public class tk2dSprite : tk2dBaseSprite
{
    // Nothing is drawn, so there is no mesh to rebuild.
    public void ForceBuild() { }
}

public class tk2dTiledSprite : tk2dBaseSprite { }

public class tk2dSpriteAttachPoint : MonoBehaviour
{
    public List<Transform> attachPoints = new List<Transform>();
}

[Serializable]
public class tk2dBatchedSprite
{
    public Vector3 position;
}

public class tk2dStaticSpriteBatcher : MonoBehaviour
{
    public tk2dBatchedSprite[] batchedSprites = new tk2dBatchedSprite[0];
}
