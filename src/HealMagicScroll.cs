/*
 * Heals a creature half a second after showing the heal effect, then finishes the turn. The
 * creature, turn and power are kept in fields for the delayed Heal call.
 */
using UnityEngine;

public class HealMagicScroll : MagicScroll
{
    private const float HEAL_DELAY = 0.5f;

    public float heal;
    public float healPerRank;

    public Effect effect;

    private Creature creature;
    private Turn turn;
    private float power;

    public override void Apply(Creature creature, Turn turn, float power, bool consumable = true)
    {
        this.creature = creature;
        this.turn = turn;
        this.power = power;

        effect.Instantiate(creature.position, creature.rotation);
        Invoke("Heal", HEAL_DELAY);

        base.Apply(creature, turn, power, consumable);
    }

    private void Heal()
    {
        // Healing grows with power: heal 20, healPerRank 5 and power 2 give 20 + 2 * 5 = 30; the
        // turn is finished only after the heal is applied.
        creature.Heal(heal + power * healPerRank);
        turn.Finish();
    }
}
