/*
 * Pooled particle effect: Show activates it, plays the particles at a position and starts a
 * countdown, and FixedUpdate hides it once time seconds have passed.
 */
using UnityEngine;

public class EffectController : MonoBehaviour, Dalsaza.Tool.ObjectPool.ObjectPoolInterface
{
    public ParticleSystem particle;
    public float time = 3;
    private float cash;

    public bool GetState()
    {
        return gameObject.activeSelf;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show(Vector2 _pos)
    {
        gameObject.SetActive(true);
        particle.Play(true);
        transform.position = _pos;
        // Resetting the countdown gives each reuse from the pool the full time.
        cash = time;
    }

    private void FixedUpdate()
    {
        cash -= Time.fixedDeltaTime;
        if (cash < 0)
        {
            Hide();
        }
    }
}
