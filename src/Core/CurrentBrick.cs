/*
 * Holds a brick's type string, integer type value and NPC id behind plain getters and setters, and
 * swaps the sprite shown by its SpriteRenderer.
 */
using UnityEngine;

public class CurrentBrick : MonoBehaviour
{
    public string type;
    public int TypeValue;
    public int npcID;
    private SpriteRenderer _img;
    // Start is called before the first frame update
    void Start()
    {
        // SetImg depends on _img, which is assigned only once Start has run.
        _img = GetComponent<SpriteRenderer>();
    }

    public string GetBrickType()
    {
        return type;
    }
    public void SetBrickType(string t)
    {
        type = t;
    }

    public int GetTypeValue()
    {
        return TypeValue;
    }
    public void SetTypeValue(int v)
    {
        TypeValue = v;
    }
    public int GetBrickNpcID()
    {
        return npcID;
    }

    public void SetBrickNpcID(int id)
    {
        npcID = id;
    }

    public void SetImg(Sprite _sprite)
    {
        print(_sprite);
        _img.sprite = _sprite;
    }
}
