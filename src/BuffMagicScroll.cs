/*
 * Applies a scroll's buff to a creature, or shows a resist effect instead, then ends the turn
 * after a short delay. For a buff with positive negativity, the target may resist with probability
 * equal to its resistance. The turn is kept in a field because Finish runs later through Invoke.
 */
using UnityEngine;

public class BuffMagicScroll : MagicScroll
{
    private const float DELAY = 0.5f;

    public Buff buff;

    public Effect effect;
    public Effect resist;

    private Turn turn;

    public override void Apply(Creature creature, Turn turn, float power, bool consumable = true)
    {
        // Stored before either branch, because both branches schedule Finish, which reads this
        // field half a second later.
        this.turn = turn;
        // Only buffs with positive negativity can be resisted; Random.value lies in 0 to 1, so a
        // resistance of 0.3 blocks about 30% of them.
        if (buff.negativity > 0 && Random.value < creature.resistance)
        {
            if (resist != null)
            {
                resist.Instantiate(creature.position, Quaternion.identity);
            }
            Invoke("Finish", DELAY);
        }
        else
        {
            if (effect != null)
            {
                effect.Instantiate(creature.position, Quaternion.identity);
            }
            creature.AddBuff(buff);
            Invoke("Finish", DELAY);
        }
        // Runs after the effect is scheduled; the base call spends one scroll when consumable is
        // true.
        base.Apply(creature, turn, power, consumable);
    }

    private void Finish()
    {
        turn.Finish();
    }
} 
