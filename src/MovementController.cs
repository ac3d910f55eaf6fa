using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps a path of world cells for each Movement, found by cell weight around obstacles for the
/// movement's type (land, sea, air).
/// </summary>
public class MovementController : MonoBehaviour
{
    Dictionary<Movement, List<Vector3>> paths = new Dictionary<Movement, List<Vector3>>();
    World worldReference;

    static MovementController controllerReference;

    public static MovementController Find()
    {
        if (controllerReference == null)
        {
            controllerReference = (MovementController) FindObjectOfType(typeof(MovementController));
        }
        return controllerReference;
    }

    World world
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

    public void Init(Movement movement)
    {
        if (!paths.ContainsKey(movement))
        {
            paths[movement] = new List<Vector3>();
        }
    }

    public void Remove(Movement movement)
    {
        paths.Remove(movement);
    }

    /// <summary>
    /// Finds the cheapest way from the cell of from to the cell of to. A goal the mover cannot stand
    /// on (an obstacle, or the other of land and sea) is aimed at but left out, so the path ends
    /// beside it. Returns false, with an empty path, when there is no way.
    /// </summary>
    public bool InitPath(Movement movement, Vector3 from, Vector3 to)
    {
        Init(movement);
        List<Vector3> path = paths[movement];
        path.Clear();

        World.Location start = world.GetLocationInWorld(from);
        World.Location goal = world.GetLocationInWorld(to);
        if (!world.Contains(start) || !world.Contains(goal))
        {
            return false;
        }

        int cols = world.cols, count = cols * world.rows;
        float[] cost = new float[count];
        int[] previous = new int[count];
        for (int i = 0; i < count; i++)
        {
            cost[i] = float.MaxValue;
        }
        int startIndex = start.GetIndex(cols), goalIndex = goal.GetIndex(cols);
        cost[startIndex] = 0;
        previous[startIndex] = -1;
        bool goalPassable = world.IsPassable(goal, movement.type);

        // Dijkstra over 8 neighbours; a diagonal step may not cut the corner of a blocked cell,
        // except the last step toward a goal the mover stops beside.
        SortedSet<int> open = new SortedSet<int>(Comparer<int>.Create((a, b) => cost[a] != cost[b] ? cost[a].CompareTo(cost[b]) : a.CompareTo(b)));
        open.Add(startIndex);
        while (open.Count > 0)
        {
            int current = open.Min;
            open.Remove(current);
            if (current == goalIndex)
            {
                break;
            }
            int cx = current % cols, cz = current / cols;
            for (int dx = -1; dx <= 1; dx++)
            {
                for (int dz = -1; dz <= 1; dz++)
                {
                    World.Location next = new World.Location(cx + dx, cz + dz);
                    if ((dx == 0 && dz == 0) || !world.Contains(next))
                    {
                        continue;
                    }
                    int index = next.GetIndex(cols);
                    bool beside = index == goalIndex && !goalPassable;
                    if (!beside && !world.IsPassable(next, movement.type))
                    {
                        continue;
                    }
                    if (dx != 0 && dz != 0 && !beside && !(Free(cx + dx, cz, movement.type) && Free(cx, cz + dz, movement.type)))
                    {
                        continue;
                    }
                    float value = cost[current] + (dx != 0 && dz != 0 ? 1.41f : 1f) * Mathf.Max(1, world.GetWeight(next));
                    if (value < cost[index])
                    {
                        open.Remove(index);
                        cost[index] = value;
                        previous[index] = current;
                        open.Add(index);
                    }
                }
            }
        }
        if (cost[goalIndex] == float.MaxValue)
        {
            return false;
        }

        for (int i = goalPassable ? goalIndex : previous[goalIndex]; i >= 0 && i != startIndex; i = previous[i])
        {
            path.Insert(0, world.GetPosition(new World.Location(i % cols, i / cols)));
        }
        return true;
    }

    bool Free(int x, int z, Movement.Type type)
    {
        return world.IsPassable(new World.Location(x, z), type);
    }

    public Vector3 GetNextPoint(Movement movement)
    {
        List<Vector3> path = paths[movement];
        Vector3 point = path[0];
        point.y = movement.position.y;
        path.RemoveAt(0);
        return point;
    }

    public bool IsPathComplete(Movement movement)
    {
        List<Vector3> path;
        return !paths.TryGetValue(movement, out path) || path.Count == 0;
    }

    /// <summary>
    /// The length still to go: to the current destination, then along the rest of the path.
    /// </summary>
    public float GetPathDistance(Movement movement)
    {
        List<Vector3> path;
        if (!paths.TryGetValue(movement, out path))
        {
            return 0;
        }
        Vector3 last = movement.position;
        float distance = movement.isMoving ? Vector3.Distance(last, last = movement.destination) : 0;
        foreach (Vector3 point in path)
        {
            distance += Vector3.Distance(last, last = point);
        }
        return distance;
    }

    /// <summary>
    /// Drops the rest of the path, so the movement stops at the cell it is heading for.
    /// </summary>
    public void InterruptMovement(Movement movement)
    {
        List<Vector3> path;
        if (paths.TryGetValue(movement, out path))
        {
            path.Clear();
        }
    }
}
