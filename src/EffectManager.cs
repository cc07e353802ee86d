/*
 * Keeps a pool of child Effects grouped by GameObject name and hands out an idle one on request.
 * Instance returns the cached manager, or else one found in the scene, or else a copy of a prefab
 * loaded from Resources. Awake builds the pool. Borrow picks the first idle effect for a key,
 * moves it and plays it. OnDestroy clears the cache so the next scene looks up its own manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : MonoBehaviour
{
    // 唯一の実体へのポインタ
    private static EffectManager instance;             
    
    // エフェクトを再生するのに使うコンポーネントを取得する
    public Dictionary<string, List<Effect>> effectsMap = new Dictionary<string, List<Effect>>();

    /// <summary>
    /// //唯一のクラスにアクセスする
    /// </summary>
    public static EffectManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<EffectManager>();
                
                // instanceがnullなら自動で生成する
                if(instance == null)
                {
                    GameObject prefab = Resources.Load<GameObject>("Prehub/EffectManager");
                    GameObject obj = Instantiate(prefab);
                    instance = obj.GetComponent<EffectManager>();
                }
            }

            return instance;
        }
    }


    private void OnDestroy()
    {
        // シーンが切り替わったらinstanceにnullを代入
        instance = null;
    }

    private void Awake()
    {
        Init();
    }

    // 初期化
    private void Init()
    {
        Effect[] effects = GetComponentsInChildren<Effect>(true);

        for(int count = 0; count < effects.Length; count++)
        {
            // Effects that share a name go in the same list; for example, three children named
            // ef_hit give one key with three entries.
            if (effectsMap.ContainsKey(effects[count].name))
            {
                effectsMap[effects[count].name].Add(effects[count]);
            }
            else
            {
                effectsMap.Add(effects[count].name, new List<Effect>());
                effectsMap[effects[count].name].Add(effects[count]);
            }
        }
    }
    
    // 使われてないエフェクトを借りる
    public void Borrow(string key, Vector3 position)
    {
        // nameが存在していない場合はスルー
        if (!effectsMap.ContainsKey(key))
        {
            return;
        }

        // If every effect for the key is playing, nothing is played.
        foreach (Effect effect in effectsMap[key])
        {
            if(effect == null)
            {
                continue;
            }

            // 使われていない場合は
            if (!effect.IsPlaying())
            {
                //　指定の場所に移動させる
                effect.transform.position = position;

                effect.Play();

                break;
            }
        }
    }
}
