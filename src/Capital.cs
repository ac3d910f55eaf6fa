/*
 * Registers the capital at each transform in points, first marking that position as an obstacle
 * when obstacle is set; acting on it makes the player enter it.
 */
using UnityEngine;

/// <summary>
/// Capital.
/// </summary>
public class Capital : InteractiveElement
{
    public Transform[] points;

    void Start () {
        foreach (Transform point in points) {
            if (obstacle) {
                world.SetObstacle (point.position);
            }
            world.AddElement (this, point.position, true);
        }
    }

    public override void Act (Player player)
    {
        player.Enter (this);
    }

    public override void GetInformation()
    {
        infoDialog.Show ("Camelot", "King's Arthur castle");
    }
}
