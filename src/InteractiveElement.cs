/*
 * Base for objects on the world map that the player can act on. Start can mark the object's cell
 * as an obstacle and register it with the world, then calls the virtual Init, which subclasses
 * override for their own setup. Dialog, world and player are found lazily and cached. Static
 * helpers find elements by type or id, and DistanceComparer sorts elements by distance to a point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InteractiveElement : AObject
{
    public string id;
    public bool obstacle;
    public bool initInWorld;

    //references
    private InfoDialog infoDialogReference;
    private World worldReference;
    private Player playerReference;

    //events
    public event System.Action<InteractiveElement> onAct;

    /// <summary>
    /// Looked up on first use and cached; it is looked up again while the cached value is null.
    /// </summary>
    protected InfoDialog infoDialog
    {
        get
        {
            if (infoDialogReference == null)
            {
                infoDialogReference = UIController.Find <InfoDialog>();
            }
            return infoDialogReference;
        }
    }

    protected World world
    {
        get
        {
            if (worldReference == null)
            {
                worldReference = World.Find();
            }
            return worldReference;
        }
    }

    protected Player player
    {
        get
        {
            if (playerReference == null)
            {
                playerReference = Player.Find();
            }
            return playerReference;
        }
    }

    public static T[] FindAll<T>() where T : InteractiveElement
    {
        return (T[])GameObject.FindObjectsOfType(typeof(T));
    }

    /// <summary>
    /// Linear scan of all loaded objects of type T; returns the first with a matching id, or null
    /// when none matches.
    /// </summary>
    public static T Find<T>(string id) where T : InteractiveElement
    {
        T[] elements = (T[])GameObject.FindObjectsOfType(typeof(T));
        for (int i = 0; i < elements.Length; i++)
        {
            if (elements[i].id == id)
            {
                return elements[i];
            }
        }
        return null;
    }

    void Start()
    {
        // Obstacle and world registration run before Init, so an override of Init can rely on
        // both.
        if (obstacle)
        {
            SetObstacle(true);
        }
        if (initInWorld)
        {
            InitInWorld();
        }
        Init();
    }

    public void InitInWorld()
    {
        world.AddElement(this, position, false);
    }

    public void RemoveFromWorld()
    {
        world.RemoveElement(this);
    }

    public virtual void Init()
    {
        
    }

    public virtual void Act(Player player)
    {
        if (onAct != null)
        {
            onAct(this);
        }
    }

    public virtual void GetInformation()
    {
        Debug.Log(name);
    }

    protected void SetObstacle(bool value)
    {
        if (value)
        {
            world.SetObstacle(position);
        }
        else
        {
            // Clearing an obstacle sets the cell weight back to 1 rather than restoring any
            // earlier weight.
            world.SetWeight(position, 1);
        }
    }

    [ContextMenu("Set location in the World")]
    protected void SetLocationInWorld()
    {
        if (world != null)
        {
            position = world.GetPosition(position);
        }
    }

    /// <summary>
    /// Snaps the position to the world grid whenever the object is selected in the editor.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        if (world != null)
        {
            position = world.GetPosition(position);
        }
    }

    /// <summary>
    /// Orders elements nearest first to the given point by comparing squared distances, which keeps
    /// the same order as real distances without a square root.
    /// </summary>
    public class DistanceComparer : Comparer<InteractiveElement>
    {
        public Vector3 point;

        public DistanceComparer(Vector3 point)
        {
            this.point = point;
        }

        public override int Compare(InteractiveElement a, InteractiveElement b)
        {
            float sqrMagnitudeA = (point - a.position).sqrMagnitude;
            float sqrMagnitudeB = (point - b.position).sqrMagnitude;
            return (sqrMagnitudeA < sqrMagnitudeB) ? -1 : (sqrMagnitudeA > sqrMagnitudeB) ? 1 : 0;
        }
    }
}
