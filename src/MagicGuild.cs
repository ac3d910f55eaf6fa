/*
 * A map building holding scrolls for sale; entering it is passed to the player, and its crystal
 * model spins each physics step at crystalRotate degrees per second.
 */
using UnityEngine;

public class MagicGuild : InteractiveElement
{
    public MagicScroll[] scrolls;

    public Transform crystal;
    public Vector3 crystalRotate;

    void FixedUpdate()
    {
        if (crystal != null)
        {
            crystal.Rotate(crystalRotate * Time.deltaTime);
        }
    }

    public override void Act(Player player)
    {
        player.Enter(this);
    }

    public override void GetInformation()
    {
        infoDialog.Show("Magic Guild", "Buy Magic Scrolls");
    }
}
