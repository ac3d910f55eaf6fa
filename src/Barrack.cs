using UnityEngine;

/// <summary>
/// Recruits one creature type; the labels of the recruit dialog come from that creature.
/// </summary>
public class Barrack : InteractiveElement
{
    public int type;
    public int price;
    public int rank;
    public int defaultPopulation;

    private string POPULATION { get { return string.Format("player.{0}.barrack.{1}.population", Player.id, id); } }

    /// <summary>
    /// Kept per player; starts at defaultPopulation and only recruiting lowers it.
    /// </summary>
    public int population
    {
        get { return PlayerPrefs.GetInt(POPULATION, defaultPopulation); }
        set { PlayerPrefs.SetInt(POPULATION, value); }
    }

    private Creature creature { get { return CreatureResource.GetCreatureByIndex(type); } }

    public Texture icon { get { return creature.icon; } }
    public string title { get { return creature.name; } }
    public string special { get { return creature.special; } }
    public string hitPoints { get { return Mathf.RoundToInt(creature.hitPoints).ToString(); } }
    public string speed { get { return creature.speed.ToString(); } }
    public string fee { get { return creature.fee.ToString(); } }
    public int race { get { return (int)creature.moraleGroup; } }

    /// <summary>
    /// The damage at medium morale, e.g. "2-4".
    /// </summary>
    public string damage
    {
        get
        {
            return string.Format("{0}-{1}", Mathf.RoundToInt(creature.attackLogic.GetMinDamage(1)), Mathf.RoundToInt(creature.attackLogic.GetMaxDamage(1)));
        }
    }

    public void Recruit(int count)
    {
        population = Mathf.Max(population - count, 0);
    }

    public override void Act(Player player)
    {
        player.Enter(this);
    }

    public override void GetInformation()
    {
        infoDialog.Show(name, "Recruit " + title);
    }
}
