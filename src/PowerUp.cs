/*
 * Pooled pickup that grants stat buffs. Awake hooks SpawnDelegate into the pool so every respawn
 * restores the emission, glow, rotation, scale and collider that GrabAnimation switches off or
 * tweens away. GetBuffDict turns the two parallel inspector lists into a stat-to-amount map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PowerUp : Collectable
{
    public string nameStr;
    public float duration;
    public List<CharacterBase.BuffableStats> statsToBuff;
    public List<float> amountToBuffList;
    public GameObject glowObject;
    public GameObject grabEffectObject;
    public ParticleSystem particleEmitter;

    private Hashtable animationOptions;
    private Vector3 originalScale;

    void Awake()
    {
        this.animationOptions = new Hashtable();
        this.cachedPoolManaged.spawnDelegate += SpawnDelegate;
        // Read before any grab shrinks the object, so SpawnDelegate can undo the tween to zero
        // scale.
        this.originalScale = this.transform.localScale;
    }

    private void SpawnDelegate()
    {
        this.particleEmitter.enableEmission = true;
        this.glowObject.SetActive(true);
        this.transform.rotation = Quaternion.identity;
        this.transform.localScale = this.originalScale;
        this.GetComponent<Collider>().enabled = true;
    }

    public Dictionary<CharacterBase.BuffableStats, float> GetBuffDict()
    {
        Dictionary<CharacterBase.BuffableStats, float> buffDict = new Dictionary<CharacterBase.BuffableStats, float>();

        // Lists pair by index: amountToBuffList must be at least as long as statsToBuff, and a
        // repeated stat makes Dictionary.Add throw.
        for(int i = 0; i < this.statsToBuff.Count; i++)
        {
            float amount;

            if(this.amountToBuffList[i] != 0f)
            {
                amount = this.amountToBuffList[i];
            }
            else
            {
                // Zero stands for 1, e.g. amounts 0 and 2.5 yield 1 and 2.5.
                amount = 1f;
            }

            buffDict.Add(this.statsToBuff[i], amount);
        }

        return buffDict;
    }

    public void GrabAnimation()
    {
        this.particleEmitter.enableEmission = false;
        this.glowObject.SetActive(false);
        this.particleEmitter.Clear();

        GameObject grabEffectGo = Instantiate(this.grabEffectObject, this.transform.position, Quaternion.identity) as GameObject;
        grabEffectGo.GetComponent<ParticleSystem>().startColor = this.particleEmitter.startColor;
        grabEffectGo.AddComponent<AutoDestroyParticles>();

        // Stays off until SpawnDelegate turns it back on at the next spawn.
        this.GetComponent<Collider>().enabled = false;

        // The shared table is cleared before each tween so keys from the previous one don't carry
        // over.
        this.animationOptions.Clear();
        this.animationOptions.Add("y", 50f);
        this.animationOptions.Add("time", 2f);
        this.animationOptions.Add("easetype", iTween.EaseType.linear);
        // iTween.RotateBy counts amounts in full turns, so 50 spins the pickup fifty times around
        // y over the two seconds while it shrinks and rises.
        iTween.RotateBy(this.gameObject, this.animationOptions);

        this.animationOptions.Clear();
        this.animationOptions.Add("scale", Vector3.zero);
        this.animationOptions.Add("time", 2f);
        this.animationOptions.Add("easetype", iTween.EaseType.linear);
        iTween.ScaleTo(this.gameObject, this.animationOptions);

        this.animationOptions.Clear();
        this.animationOptions.Add("y", 1f);
        this.animationOptions.Add("time", 2f);
        this.animationOptions.Add("space", Space.Self);
        this.animationOptions.Add("easetype", iTween.EaseType.linear);
        iTween.MoveBy(this.gameObject, this.animationOptions);
    }
}
