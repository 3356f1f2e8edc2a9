/*
 * Emits smoke only while the heat value is more than barSize - 8, checked every frame.
 */
using UnityEngine;

public class HeatBarSmoke : MonoBehaviour {
    public ParticleSystem smokeParticles;

    void Update() {
        ParticleSystem.EmissionModule smokeEmission = smokeParticles.emission;
        smokeEmission.enabled = (UIBar.heat.CurrentValue > UIBar.heat.barSize - 8);
    }
}
