// Stand-in for the tk2d 2D toolkit (tk2dSprite, tk2dAnimatedSprite): sprites that show one name of
// their sprite collection. The toolkit cannot be had here; there is no art, only sprite names.
using System.Collections.Generic;
using UnityEngine;

// The names of the sprites in one collection; a sprite id is an index into them.
public class tk2dSpriteCollectionData
{
    public List<string> spriteNames = new List<string>();

    public tk2dSpriteCollectionData(IEnumerable<string> names)
    {
        spriteNames.AddRange(names);
    }
}

public class tk2dSprite : MonoBehaviour
{
    public tk2dSpriteCollectionData collection;
    [SerializeField] int currentSpriteId;
    public Vector3 scale = Vector3.one;
    public Color color = Color.white;
    // This project's own addition: the authored collider size, kept by AutoResizePanel.
    public Vector3 sizeBoxCollider;

    public int spriteId
    {
        get => currentSpriteId;
        set
        {
            if (collection == null || value < 0 || value >= collection.spriteNames.Count)
            {
                Host.Print("error: " + name + ": no sprite with id " + value);
                return;
            }
            currentSpriteId = value;
        }
    }

    public string CurrentSpriteName => collection == null ? null : collection.spriteNames[currentSpriteId];

    // -1 when the collection has no sprite of that name.
    public int GetSpriteIdByName(string name) => collection == null ? -1 : collection.spriteNames.IndexOf(name);

    void Awake()
    {
        if (GetComponent<Renderer>() == null) gameObject.AddComponent<Renderer>();
    }

    public override string Describe() =>
        "sprite " + CurrentSpriteName + " scale " + scale + (color == Color.white ? "" : " colour " + color);
}

public class tk2dSpriteAnimationClip
{
    public string name;
    public string[] frames;
    public float fps = 30f;
}

public class tk2dSpriteAnimation
{
    public tk2dSpriteAnimationClip[] clips;
}

// Play(clip) shows the clip's frames over game time, then calls animationCompleteDelegate.
public class tk2dAnimatedSprite : tk2dSprite
{
    public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);

    public tk2dSpriteAnimation anim;
    public AnimationCompleteDelegate animationCompleteDelegate;
    int playing = -1;
    float startedAt;

    public void Play(string clipName)
    {
        playing = anim == null ? -1 : System.Array.FindIndex(anim.clips, c => c.name == clipName);
        if (playing < 0)
        {
            Host.Print("error: " + name + ": no animation clip " + clipName);
            return;
        }
        startedAt = Time.time;
        ShowFrame(0);
    }

    void ShowFrame(int frame) => spriteId = GetSpriteIdByName(anim.clips[playing].frames[frame]);

    void Update()
    {
        if (playing < 0) return;
        tk2dSpriteAnimationClip clip = anim.clips[playing];
        int frame = (int)((Time.time - startedAt) * clip.fps);
        if (frame < clip.frames.Length)
        {
            ShowFrame(frame);
            return;
        }
        int done = playing;
        playing = -1;
        if (animationCompleteDelegate != null) animationCompleteDelegate(this, done);
    }
}
