/*
 * Plays and stops the character's four serialized effects by DevilEffectType. Start fills a
 * dictionary from the inspector fields, and PlayEffect, StopEffect and StopAllEffects look effects
 * up in it. Calls made before Start find an empty map and do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// このコンポーネントが付いているオブジェクトについているEffectを管理
/// </summary>
public class DevilEffects : MonoBehaviour
{
    [SerializeField]
    private Effect waitEffect;                  // 待機時のエフェクト
    [SerializeField]
    private Effect runEffect;                   // 走行時のエフェクト
    [SerializeField]
    private Effect punchEffect;                 // パンチ時のエフェクト
    [SerializeField]
    private Effect chargeEffect;                // レーザーを貯めている時のエフェクト

    // エフェクトの種類
    private Dictionary<DevilEffectType, Effect> effectMap = new Dictionary<DevilEffectType, Effect>();

    // Start is called before the first frame update
    private void Start()
    {
        // Init uses Dictionary.Add, which throws on a duplicate key, so it must run only once.
        Init();
    }

    /// <summary>
    /// エフェクトMap初期化
    /// </summary>
    private void Init()
    {
        effectMap.Add(DevilEffectType.Wait, waitEffect);
        effectMap.Add(DevilEffectType.Run, runEffect);
        effectMap.Add(DevilEffectType.Punch, punchEffect);
        effectMap.Add(DevilEffectType.Charge, chargeEffect);
    }

    /// <summary>
    /// エフェクトを再生する
    /// </summary>
    /// <param name="type"></param>
    public void PlayEffect(DevilEffectType type)
    {
        // Types not in the map are ignored rather than throwing.
        if (effectMap.ContainsKey(type))
        {
            float delay = 0f;

            //　待機モーションは開始時に少し遅延させる
            if(type == DevilEffectType.Wait)
            {
                // The Wait effect starts 0.2 seconds late; other types play at once.
                delay = 0.2f;
            }

            effectMap[type].Play(delay);
        }
    }
    
    // エフェクトを停止する
    public void StopEffect(DevilEffectType type)
    {
        if (effectMap.ContainsKey(type))
        {
            effectMap[type].StopEffect();
        }
    }

    // 全てのエフェクトを停止する
    public void StopAllEffects()
    {
        foreach(Effect effect in effectMap.Values)
        {
            // Inspector fields left empty are stored as null and skipped here.
            if(effect != null)
            {
                effect.StopEffect();
            }
        }
    }
}
