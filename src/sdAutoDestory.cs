using UnityEngine;

// Puts an effect back in its pool when its life runs out or the actor it belongs to dies.
public class sdAutoDestory : MonoBehaviour
{
    EffectControl control;
    sdGameActor actor;
    float life;

    public void SetEffectControl(EffectControl effect) { control = effect; }

    public void SetLife(float life, sdGameActor actor)
    {
        this.life = life;
        this.actor = actor;
    }

    void Update()
    {
        life -= Time.deltaTime;
        if (life <= 0f || (actor != null && actor.IsDead()))
        {
            enabled = false;
            EffectPool.Instance.Hide(control);
        }
    }
}
