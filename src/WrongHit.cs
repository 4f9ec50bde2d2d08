/*
 * Shows a miss: when a touch begins, a pooled particle effect plays at the raycast hit point with
 * a miss sound. Finished systems are reused; otherwise a new copy of indicator is parented here
 * and added to the pool.
 */
using UnityEngine;

using System.Collections.Generic;

public class WrongHit : ITouchAware {

    public ParticleSystem indicator;

    public List<ParticleSystem> pool = new List<ParticleSystem>();

    ParticleSystem GetSystem() {
        foreach (ParticleSystem particle in pool) {
            // A system is free once IsAlive is false, meaning its playback and particles are done.
            if (!particle.IsAlive()) {
                return particle;
            }
        }

        var newSys = GameObject.Instantiate(indicator);
        newSys.transform.parent = transform;
        pool.Add(newSys);
        return newSys;
    }

    public override bool OnTouch(TouchPhase phase, Vector2 position, RaycastHit hitInfo) {
        if (phase == TouchPhase.Began) {
            // play animation
            var system = GetSystem();
            system.transform.position = hitInfo.point;
            system.Play();
            SoundManager.PlaySfx("game_touchlet_miss");
        }
        // Returns false for every phase.
        return false;
    }

    public void Activate() {
        gameObject.SetActive(true);
    }

    public void Deactivate() {
        gameObject.SetActive(false);
    }
}
