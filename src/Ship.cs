/*
 * A ship the hero can board and sail, registered in the world while idle and re-registered when a
 * path ends. Its location and heading are saved per player in PlayerPrefs, with keys that do not
 * include any ship id, so one saved position exists per player. While the hero is aboard it plays
 * a varying engine loop; its model bobs on a sine wave each physics step.
 */
using UnityEngine;

public class Ship : InteractiveElement
{
    private const float ACTIVE_DISTANCE = 2.5f;

    private static string LOCATION { get { return string.Format("player.{0}.ship.location", Player.id); } }
    private static string DIRECTION { get { return string.Format("player.{0}.ship.direction", Player.id); } }

    public const float HEIGHT = -1;

    public int price = 100;

    public Movement movement;
    public Hero hero;

    public Transform model;
    public float waveHeight;
    public float floatSpeed;

    public Vector3 landingPoint;

    //sound
    public AudioSource audioSource;
    public AudioClip[] moveClips;

    private int clipIndex;

    private Vector3 defaultPosition;

    //getters
    public World.Location location
    {
        get
        {
            // With no saved key the empty string is parsed; callers can check savedData first.
            return World.Location.Parse(PlayerPrefs.GetString(LOCATION, string.Empty));
        }
        private set
        {
            PlayerPrefs.SetString(LOCATION, value.Pack());
        }
    }

    public Quaternion direction
    {
        get
        {
            // Stores only the yaw, and a ship with no saved heading faces 30 degrees.
            return Quaternion.Euler(Vector3.up * PlayerPrefs.GetFloat(DIRECTION, 30));
        }
        private set
        {
            PlayerPrefs.SetFloat(DIRECTION, value.eulerAngles.y);
        }
    }

    public bool savedData  { get { return PlayerPrefs.HasKey(LOCATION); } }

    public Ship Instantiate(Vector3 position, Quaternion rotation)
    {
        return Instantiate(this, position, rotation);
    }

    void Start()
    {
        InitInWorld();
        movement.onPathCompleted += OnPathCompleted;
        defaultPosition = model.localPosition;
    }

    void Update()
    {
        if (hero != null)
        {
            // Pitch drifts toward 1.25 while moving and 0.75 while idle, so the sound changes over
            // about a second.
            audioSource.pitch = Mathf.Lerp(audioSource.pitch, movement.isMoving ? 1.25f : 0.75f, Time.deltaTime);
            if (!audioSource.isPlaying)
            {
                // The step is at least 1, so with three or more clips the next clip differs from
                // the one just played.
                clipIndex = (clipIndex + Random.Range(1, moveClips.Length - 1)) % moveClips.Length;
                audioSource.clip = moveClips[clipIndex];
                audioSource.Play();
            }
        }
    }

    void FixedUpdate()
    {
        // The bob is applied to the model child around its starting local position, so the ship's
        // own position in the world stays unchanged.
        model.localPosition = defaultPosition + Vector3.up * Mathf.Sin(Time.time * floatSpeed) * waveHeight;
    }

    private void OnPathCompleted(Movement movement)
    {
        InitInWorld();
    }

    public bool Move(Vector3 point)
    {
        return movement.Move(point);
    }

    public void Interrupt()
    {
        movement.Interrupt();
    }

    public override void Act(Player player)
    {
        // With the hero aboard, acting lands him only if the landing point is within 2.5 units of
        // him; otherwise the player uses the ship.
        if (hero != null)
        {
            if (Utils.IsRangeLow(landingPoint, hero.position, ACTIVE_DISTANCE))
            {
                hero.Landing(landingPoint);
            }
        }
        else
        {
            player.Use(this);
        }
    }

    public void Replace(Vector3 point, Quaternion rotate)
    {
        position = point;
        rotation = rotate;
        // Re-registers at the new cell so the world tracks where the ship now stands.
        InitInWorld();
    }

    public void SaveLocation(World world)
    {
        location = world.GetLocationInWorld(position);
        direction = rotation;
    }

    public override void GetInformation()
    {
        infoDialog.Show("Ship");
    }

    public void RemoveData()
    {
        PlayerPrefs.DeleteKey(LOCATION);
        PlayerPrefs.DeleteKey(DIRECTION);
    }
} 
