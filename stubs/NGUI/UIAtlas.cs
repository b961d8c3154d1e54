// Stand-in for NGUI: the atlas and font assets. See README.md.
using System.Collections.Generic;
using UnityEngine;

/// <summary>One named sprite of an atlas.</summary>
public class UISpriteData
{
    public string name;
}

/// <summary>A set of named sprites.</summary>
public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    /// <summary>The sprite of that name, or null.</summary>
    public UISpriteData GetSprite(string name)
    {
        return spriteList.Find(s => s.name == name);
    }
}

/// <summary>A bitmap font.</summary>
public class UIFont : MonoBehaviour
{
}
