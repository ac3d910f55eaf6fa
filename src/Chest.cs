using UnityEngine;

/// <summary>
/// Holds gold, or a scroll when ScrollManager puts one in; once opened it is gone for good.
/// </summary>
public class Chest : Item
{
    public int gold;
    public MagicScroll scroll;

    /// <summary>
    /// Hides Start of the base, as MapPiece does: a taken chest is neither shown nor registered.
    /// </summary>
    void Start()
    {
        if (taken)
        {
            show = false;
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

    public void Open()
    {
        show = false;
        RemoveFromWorld();
        SetObstacle(false);
        taken = true;
    }

    public override void GetInformation()
    {
        infoDialog.Show("Chest");
    }
}
