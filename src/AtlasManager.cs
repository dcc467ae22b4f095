/*
 * Builds the Resources path Atlas/<atlas name>/<sprite name> and caches each loaded sprite under
 * that path, so later requests skip Resources.Load. Init empties the cache.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 图集管理：精灵从Resources的"Atlas/图集名/精灵名"加载，加载过的缓存起来。
/// </summary>
public class AtlasManager : MonoSingletonBase<AtlasManager>
{
    private Dictionary<string, Sprite> spriteDict = new Dictionary<string, Sprite>();

    public override void Init()
    {
        spriteDict.Clear();
    }

    public Sprite GetSprite(AtlasType atlasType, string spriteName)
    {
        string path = "Atlas/" + atlasType.ToString() + "/" + spriteName;
        Sprite sprite;
        if (!spriteDict.TryGetValue(path, out sprite))
        {
            sprite = Resources.Load<Sprite>(path);
            // A null result is cached as well, so a missing sprite is looked up only once until
            // the next Init.
            spriteDict[path] = sprite;
        }
        return sprite;
    }
}
