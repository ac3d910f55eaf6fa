/*
 * A map element whose army and defeated flag are saved in PlayerPrefs under keys built from the
 * player id and the element id. On first Init the army is generated from level and leadership and
 * packed into PlayerPrefs; later Inits unpack the saved army, so it stays the same across
 * sessions. Acting on it makes the player enter it.
 */
using UnityEngine;

public class Fortress : InteractiveElement
{
    public Army army;
    public float leadership;
    public int level;

    /// <summary>
    /// Uses the same key pattern as GangSpawner's defeated flag, so a fortress and a spawner with
    /// the same id share one flag.
    /// </summary>
    protected string DEFEATED { get { return string.Format("player.{0}.enemy.{1}.defeated", Player.id, id); } }
    protected string ARMY { get { return string.Format("player.{0}.fortess.{1}.army", Player.id, id); } }

    public virtual bool defeated
    {
        get
        {
            return PlayerPrefs.GetInt(DEFEATED, 0) > 0;
        }
        set
        {
            PlayerPrefs.SetInt(DEFEATED, value ? 1 : 0);
        }
    }

    public virtual Enemy enemy
    {
        get
        {
            return null;
        }
    }

    public override void Init()
    {
        // Once saved, the army is never regenerated unless the key is deleted, so later changes to
        // level or leadership do not apply.
        if (PlayerPrefs.HasKey(ARMY))
        {
            army = new Army(PlayerPrefs.GetString(ARMY));
        }
        else
        {
            ArmyGenerator generator = ArmyGenerator.Find();
            army = generator.Generate(level, leadership);
            PlayerPrefs.SetString(ARMY, army.Pack());
        }
    }

    public override void Act(Player player)
    {
        player.Enter(this);
    }

    [ContextMenu("Reset")]
    void ResetArmy()
    {
        PlayerPrefs.DeleteKey(DEFEATED);
        PlayerPrefs.DeleteKey(ARMY);
    }
}
