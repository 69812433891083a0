using Dalsaza.SpecialData;
using Dalsaza.Tool.ObjectPool;
using UnityEngine;

/// <summary>
/// Pooled particle effects, one pool per Particle value (in enum order).
/// </summary>
public class EffectManager : MonoBehaviour
{
    public static EffectManager instance;
    public ObjectPool<EffectController>[] pools;

    private void Awake()
    {
        instance = this;
        for (int i = 0; i < pools.Length; i++)
            pools[i].Init();
    }

    public void Show(Particle _particle, Vector3 _pos)
    {
        pools[(int)_particle].EmptyObject.Show(_pos);
    }
}
