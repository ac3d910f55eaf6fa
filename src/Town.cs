/*
 * A town on the map that the player can enter, holding crypts, a contract and a port location. Its
 * crypt property returns the first crypt that still has an artifact and is not defeated, or null
 * when none is left. In the editor, selecting it draws the port and links to crypts and snaps town
 * and port to the world grid.
 */
using UnityEngine;

public class Town : InteractiveElement 
{
    private const string INFO_FORMAT = "Town of {0}";

    public Crypt[] crypts;

    public Contract contract;

    public Transform portLocation;

    public Crypt crypt
    {
        get
        {
            // Array order decides which crypt is offered, so earlier crypts are offered first.
            for (int i = 0; i < crypts.Length; i++)
            {
                if (crypts[i].artifact != null && !crypts[i].defeated)
                {
                    return crypts[i];
                }
            }
            return null;
        }
    }

    public override void Act(Player player)
    {
        player.Enter(this);
    }

    public override void GetInformation()
    {
        infoDialog.Show(string.Format(INFO_FORMAT, name));
    }

    void OnDrawGizmosSelected()
    {
        if (portLocation != null)
        {
            Gizmos.color = Color.cyan;
            Gizmos.DrawSphere(portLocation.position, 0.5f);
            Gizmos.DrawLine(portLocation.position, portLocation.position + portLocation.forward);
            if (world != null)
            {
                // Selecting the town in the editor moves it and its port onto world grid cells,
                // not just draws them.
                position = world.GetPosition(world.GetLocationInWorld(position));
                portLocation.position = world.GetPosition(world.GetLocationInWorld(portLocation.position));
            }
        }
        Gizmos.color = Color.yellow;
        for (int i = 0; i < crypts.Length; i++)
        {
            if (crypts[i] != null)
            {
                Gizmos.DrawLine(crypts[i].position, position);
            }
        }
    }

    [ContextMenu("Set port location in the World")]
    void SetPortLocationInWorld()
    {
        if (world != null && portLocation != null)
        {
            portLocation.position = world.GetPosition(world.GetLocationInWorld(portLocation.position));
        }
    }
} 
