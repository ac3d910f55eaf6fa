/*
 * Removes every buff with positive negativity from a creature half a second after showing the
 * dispel effect, then finishes the turn. The creature and turn are kept in fields for the delayed
 * Dispel call.
 */
using UnityEngine;

public class DispelMagicScroll : MagicScroll
{
    private const float DISPEL_DELAY = 0.5f;

    public Effect effect;

    private Creature creature;

    private Turn turn;

    public override void Apply(Creature creature, Turn turn, float power, bool consumable)
    {
        this.creature = creature;
        this.turn = turn;

        effect.Instantiate(creature.position, creature.rotation);

        Invoke("Dispel", DISPEL_DELAY);

        base.Apply(creature, turn, power, consumable);
    }

    private void Dispel()
    {
        // The index is not advanced after RemoveBuff, so the loop expects that call to take the
        // buff out of creature.buffs and move the next one into slot i; positive buffs are stepped
        // over.
        for (int i = 0; i < creature.buffs.Count;)
        {
            Buff buff = creature.buffs[i];
            if (buff.negativity > 0)
            {
                buff.RemoveBuff(creature);
            }
            else
            {
                i++;
            }
        }
        turn.Finish();
    }
} 
