/*
 * Holds the player's health and ammo share and drives its animator. TakeDamage lowers Health,
 * clamped at 0, sets IsHurt and raises OnPlayerHealthChange. When Health reaches 0 the player is
 * marked dead and OnPlayerDied is called. Revive clears the dead flag, adds health up to
 * maxHealth, sets ammoPercent and returns the animator to Idle.
 */
using System;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [Header("Health")]
    public float maxHealth = 100;
    public float Health = 100;
    public bool IsHurt;
    public Action OnPlayerDied;

    [Header("Gun")]
    public float ammoPercent = 1f;
    public Animator animator;

    private bool isDead;

    public void TakeDamage(float damage)
    {
        // Damage to a dead player and damage of zero or less are both ignored, so OnPlayerDied
        // cannot fire twice before a revive.
        if (isDead || damage <= 0) return;

        Health = Math.Max(0, Health - damage);
        IsHurt = true;
        if (SoundManager.Instance != null) SoundManager.Instance.PlaySoundPlayerHurt();
        EventManager.Instance.TriggerEvent(new OnPlayerHealthChange { changeValue = -damage, currentHealth = Health, maxHealth = maxHealth });

        if (Health <= 0)
        {
            isDead = true;
            if (OnPlayerDied != null) OnPlayerDied();
        }
    }

    public void Revive(float bonusHealth, float ammoPercent)
    {
        isDead = false;
        // Example: with maxHealth 100, Health 0 plus a bonus of 50 gives 50, while Health 80 plus
        // 50 is clamped to 100.
        Health = Math.Min(maxHealth, Health + bonusHealth);
        this.ammoPercent = ammoPercent;
        EventManager.Instance.TriggerEvent(new OnPlayerHealthChange { changeValue = bonusHealth, currentHealth = Health, maxHealth = maxHealth });
        Play("Idle");
    }

    public void StopPlayerAndGun()
    {
        Play("Idle");
    }

    public void PlayAnimationVictory()
    {
        Play("Victory");
    }

    private void Play(string state)
    {
        // Layer -1 and normalized time 0 restart the state from its beginning even when it is
        // already playing.
        if (animator != null) animator.Play(state, -1, 0f);
    }
}
