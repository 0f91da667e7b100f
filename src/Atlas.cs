/*
 * Maps sprite names to sprites by copying the serialized list into a dictionary; Init must run
 * before GetSpriteByName.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct SpritePair {
    public string name;
    public Sprite sprite;

    public SpritePair(string name, Sprite sprite) {
        this.name = name;
        this.sprite = sprite;
    }
}

public class Atlas : MonoBehaviour {
    public List<SpritePair> sprites = new List<SpritePair>();
    Dictionary<string, Sprite> m_spriteDict = new Dictionary<string, Sprite>();

    public void Init() {
        m_spriteDict.Clear();

        for(int i = 0; i < sprites.Count; i++) {
            // Dictionary.Add throws on a repeated name, so each name in sprites must be unique.
            m_spriteDict.Add(sprites[i].name, sprites[i].sprite);
        }
    }

    public Sprite GetSpriteByName(string name) {
        // Throws KeyNotFoundException for an unknown name or before Init.
        return m_spriteDict[name];
    }
}
