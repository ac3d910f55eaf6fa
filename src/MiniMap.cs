/*
 * Draws a minimap centred on the player by shifting the texture offsets of a private copy of the
 * map material, and places pooled marks for targets near the player. Marks are reused in list
 * order each physics step; extra ones are hidden and new ones are created only when more targets
 * are in range than marks exist. Texture offsets are recalculated in Start and every LateUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniMap : UIContainer
{
    public Renderer mapRenderer;
    public float visibleRange;
    public float mapSize = 200;
    public float mapScale = 1;

    public Mark markPrefab;

    public List<AObject> targets;
    public List<Mark> marks;

    //references
    private Player player;
    private Material material;
    private static MiniMap miniMapReference;

    //calcs
    private float scaleRate;

    public static MiniMap Find()
    {
        if (miniMapReference == null)
        {
            miniMapReference = (MiniMap)GameObject.FindObjectOfType(typeof(MiniMap));
        }
        return miniMapReference;
    }
     
    void Start()
    {
        //init material
        material = (Material)Object.Instantiate(mapRenderer.material);
        mapRenderer.material = material;
        
        // The fraction of the texture shown: with mapScale 1 and mapSize 200 it is 0.005, so the
        // map shows 1/200 of the texture.
        scaleRate = mapScale / mapSize;
        material.SetTextureScale("_MainTex", Vector2.one * scaleRate);
        material.SetTextureScale("_FogTex", Vector2.one * scaleRate);

        player = Player.Find();
        UpdateLocation();
    }

    void FixedUpdate()
    {
        int activeCount = 0;

        Vector3 origin = player.position;
        for (int i = 0; i < targets.Count; i++)
        {
            Vector3 position = targets[i].position;
            if (IsRangeLow(position, origin, visibleRange))
            {
                Mark mark = (activeCount < marks.Count) ? marks[activeCount] : InstantiateMark();
                activeCount++;
                // World offset is divided by scaleRate, so with scaleRate 0.005 a target 2 units
                // east sits 400 units right; world z maps to the mark's local y.
                Vector3 vectorToShow = (position - origin) / scaleRate;
                mark.SetEnable(true);
                mark.localPosition = new Vector3(vectorToShow.x, vectorToShow.z, 0);
            }
        }

        for (int i = activeCount; i < marks.Count; i++)
        {
            marks[i].SetEnable(false);
        }
    }

    public void AddTarget(AObject target)
    {
        targets.Add(target);
    }

    public void RemoveTarget(AObject target)
    {
        targets.Remove(target);
    }

    void LateUpdate()
    {
        UpdateLocation();
    }

    Mark InstantiateMark()
    {
        Mark mark = markPrefab.Instantiate(position, rotation, uiTransform);
        mark.SetVisible(show);
        marks.Add(mark);
        return mark;
    }

    void UpdateLocation()
    {
        Vector3 position = player.position;
        float x = position.x / mapSize;
        float y = position.z / mapSize;

        // Subtracting half the visible fraction puts the player at the centre of the shown area
        // rather than its corner: at x 100 the offset is 0.5 - 0.0025.
        x -= scaleRate / 2;
        y -= scaleRate / 2;

        Vector2 offset = new Vector2(x, y);
        material.SetTextureOffset("_MainTex", offset);
        material.SetTextureOffset("_FogTex", offset);
    }

    bool IsRangeLow(Vector3 pointA, Vector3 pointB, float range)
    {
        // A square test on x and z only; height is ignored and points exactly at the range are
        // outside.
        return Mathf.Abs(pointA.x - pointB.x) < range && Mathf.Abs(pointA.z - pointB.z) < range;
    }
}
