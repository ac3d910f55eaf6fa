/*
 * A collectible map piece: while not taken it is registered in the world and blocks its cell; when
 * taken it hides its model, leaves the world, clears the obstacle and saves the taken flag. Acting
 * on it hands it to the player, which takes it.
 */
using UnityEngine;

public class MapPiece : Item
{
    public AObject model;
    public string description;

    void Start()
    {
        // A piece already taken in a saved game is hidden and never registered, so it cannot be
        // acted on again.
        if (taken)
        {
            model.show = false;
        }
        else
        {
            InitInWorld();
            SetObstacle(true);
        }
    }

    public override void Act(Player player)
    {
        player.Take(this);
    }

    public void Take()
    {
        model.show = false;
        RemoveFromWorld();
        SetObstacle(false);
        taken = true;
    }

    public override void GetInformation()
    {
        infoDialog.Show(description);
    }
}
