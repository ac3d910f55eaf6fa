/*
 * Spawns a gang at its own position once the hero comes within spawnRange or the spot is visible
 * through the fog of war. Awake subscribes to the hero controller's init event unless the
 * spawner's saved defeated flag is set; that handler either spawns at once or subscribes to the
 * hero's turn-ended event and checks range after each turn. Each handler unsubscribes itself
 * before spawning, so a gang is spawned once per load. The defeated flag is stored per player and
 * id in PlayerPrefs.
 */
using UnityEngine;

public class GangSpawner : AObject
{
    private const float RADIUS = 0.25f;

    public string id;

    public Gang gangPrefab;
    public Gang gang;
    public int level;
    public float leadership;
    public int magicPower;

    public int reward;

    public Color gizmisColor = Color.red;
    public float spawnRange = 1;

    private string DEFEATED { get { return string.Format("player.{0}.enemy.{1}.defeated", Player.id, id); } }

    public bool defeated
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

    /// <summary>
    /// Scans all spawners in the scene and returns the reward of the first with a matching id, or 0
    /// when none matches.
    /// </summary>
    public static int GetReward(string id)
    {
        GangSpawner[] spawners = (GangSpawner[])GameObject.FindObjectsOfType(typeof(GangSpawner));
        for (int i = 0; i < spawners.Length; i++)
        {
            if (spawners[i].id == id)
            {
                return spawners[i].reward;
            }
        }
        return 0;
    }

    void Awake()
    {
        if (defeated)
        {
            // A defeated spawner subscribes to nothing, so it never spawns a gang.
            enabled = false;
        }
        else
        {
            HeroController heroController = HeroController.Find();
            if (heroController != null)
            {
                heroController.onHeroInited += OnHeroInited;
            }
        }
    }

    private void OnHeroInited(HeroController heroController, Hero hero)
    {
        // Unsubscribed first, since the spawner only needs the hero's first initialisation.
        heroController.onHeroInited -= OnHeroInited;

        if (Utils.IsQuadRangeLow(hero.position, position, spawnRange))
        {
            SpawnGang();
        }
        else
        {
            // The fog check is made only here, on the hero's first init; later turn ends test
            // range alone.
            FogOfWar fogOfWar = FogOfWar.Find();
            if (fogOfWar != null && fogOfWar.IsVisible(position))
            {
                SpawnGang();
            }
            else
            {
                hero.onTurnEnded += OnHeroTurnEnded;
            }
        }
    }

    private void OnHeroTurnEnded(Hero hero)
    {
        if (Utils.IsQuadRangeLow(hero.position, position, spawnRange))
        {
            hero.onTurnEnded -= OnHeroTurnEnded;
            SpawnGang();
        }
    }

    private void SpawnGang()
    {
        // The gang receives the spawner id, and its home location, army from level and leadership,
        // and magic power all come from this spawner.
        gang = gangPrefab.Instantiate(position, rotation, id);
        gang.SetDefaultLocation(position);
        gang.GenerateArmy(level, leadership);
        gang.magicPower = magicPower;
    }

    [ContextMenu("Set location in the World")]
    protected void SetLocationInWorld()
    {
        World world = World.Find();
        if (world != null)
        {
            position = world.GetPosition(world.GetLocationInWorld(position));
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = gizmisColor;
        Gizmos.DrawSphere(position, RADIUS);
    }

    /// <summary>
    /// Besides drawing, this snaps position to the world grid each time the object is selected in
    /// the editor; the wire square spans spawnRange on each side of the spawner.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        World world = World.Find();
        if (world != null)
        {
            position = world.GetPosition(world.GetLocationInWorld(position));
        }
        Gizmos.color = Color.blue;
        Gizmos.DrawWireCube(position, new Vector3(spawnRange * 2, 0, spawnRange * 2));
    }
} 
