/*
 * Base for a usable magic scroll: its count is the number the player holds under this object's
 * name. Subclasses override Apply to schedule their effect and call this base at the end, which
 * spends one scroll from the player when consumable is true.
 */
using UnityEngine;

public class MagicScroll : MonoBehaviour
{
    public Texture icon;
    public MagicTarget target;
    public int price;
    public string description;

    //references
    private Player playerReference;

    protected Player player
    {
        get
        {
            if(playerReference == null)
            {
                playerReference = Player.Find();
            }
            return playerReference;
        }
    }

    public int count
    {
        get
        {
            // The scroll is identified to the player by its GameObject name, so renaming the
            // object changes which count is read.
            return player.GetScrollCount(name);
        }
    }

    public virtual void Apply(Creature creature, Turn turn, float power, bool consumable = true)
    {
        if (consumable)
        {
            player.UseScroll(name);
        }
    }
}
