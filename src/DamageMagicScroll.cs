/*
 * Deals damage from a scroll to a creature after a short hit delay, unless the creature resists.
 * The creature, power and turn are kept in fields so the Invoke callbacks can read them later. On
 * a resist, the turn is finished after DELAY; on a hit, the turn is initialised for the target and
 * Hit runs after HIT_DELAY.
 */
using UnityEngine;

public class DamageMagicScroll : MagicScroll
{
    private const float HIT_DELAY = 0.25f;
    private const float DELAY = 0.5f;

    public DamageType damageType;
    public float damage;
    public float damagePerRank;

    public Effect effect;
    public Effect resist;

    private Creature creature;
    private float power;

    private Turn turn;

    public override void Apply(Creature creature, Turn turn, float power, bool consumable = true)
    {
        // Every damage scroll can be resisted, whatever its damage type, with probability equal to
        // the creature's resistance.
        if (Random.value < creature.resistance)
        {
            if (resist != null)
            {
                resist.Instantiate(creature.position, Quaternion.identity);
            }
            this.turn = turn;
            Invoke("Finish", DELAY);
        }
        else
        {
            if (effect != null)
            {
                effect.Instantiate(creature.position, Quaternion.identity);
            }
            this.creature = creature;
            this.power = power;
            // On this branch the turn is passed the target, and nothing here calls turn.Finish.
            turn.Init(creature);
            Invoke("Hit", HIT_DELAY);
        }
        base.Apply(creature, turn, power, consumable);
    }

    private void Hit()
    {
        // Damage grows linearly with power: with damage 10, damagePerRank 2 and power 3 the strike
        // carries 10 + 3 * 2 = 16.
        creature.Hit(new Strike(damageType, damage + power * damagePerRank), null);
    }

    private void Finish()
    {
        turn.Finish();
    }
} 
