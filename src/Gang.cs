using UnityEngine;

/// <summary>
/// A spawned band on the map. Its traitor, a troop split off its army, offers to join the hero;
/// turned down, it fights with the gang again.
/// </summary>
public class Gang : InteractiveElement
{
    public int setting = 1;
    public float traitorChance = 0.5f;
    public int magicPower;

    public Army army;
    public Army.Troop traitor;

    /// <summary>
    /// The id is the spawner's, so a beaten gang marks its spawner defeated.
    /// </summary>
    public Enemy enemy
    {
        get { return new Enemy(Enemy.Type.Gang, id, setting, army, magicPower); }
    }

    public Gang Instantiate(Vector3 position, Quaternion rotation, string id)
    {
        Gang gang = Instantiate<Gang>(position, rotation);
        gang.id = id;
        return gang;
    }

    /// <summary>
    /// Snaps the gang to the cell of that point, before Start registers it there.
    /// </summary>
    public void SetDefaultLocation(Vector3 point)
    {
        position = world.GetPosition(point);
    }

    public void GenerateArmy(int level, float leadership)
    {
        army = ArmyGenerator.Find().Generate(level, leadership);
        traitor = null;
        // A new army fills its slots from the first, so any index below troopCount is a troop.
        if (army.troopCount > 1 && Random.value < traitorChance)
        {
            Army.Troop troop = army.troops[Random.Range(0, army.troopCount)];
            traitor = new Army.Troop(troop.type, troop.count);
            army.Dismiss(troop);
        }
    }

    /// <summary>
    /// The traitor offers itself only when the hero has room for it; otherwise it stays out of
    /// the fight.
    /// </summary>
    public override void Act(Player player)
    {
        if (traitor != null && player.CheckCreature(traitor.type))
        {
            player.Join(this);
        }
        else
        {
            Attack(false);
        }
    }

    /// <summary>
    /// refused: the traitor was turned down and fights with the gang.
    /// </summary>
    public void Attack(bool refused)
    {
        if (refused && traitor != null)
        {
            army.AddCreature(traitor.type, traitor.count);
            traitor = null;
        }
        player.Attack(enemy, position);
    }

    /// <summary>
    /// The gang leaves for good: its spawner is marked defeated.
    /// </summary>
    public void Dismiss()
    {
        enemy.defeated = true;
        RemoveFromWorld();
        SetObstacle(false);
        Destroy(gameObject);
    }

    public override void GetInformation()
    {
        infoDialog.Show(army);
    }
}
