/*
 * Distributes copies of each magic scroll into random chests once, and saves the layout per player
 * so later loads put the same scrolls in the same chests. The saved layout is a flat array of
 * chest ids where scroll i, copy j, sits at index i * scrollCount + j. It runs when the world
 * builder reports the map loaded, after all chests exist.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollManager : WorldBuilderListener
{
    public MagicScroll[] scrolls;
    public int scrollCount;

    //references
    private static ScrollManager managerReference;

    private string SCROLLS_MAP { get { return string.Format("player.{0}.scroll.map", Player.id); } }

    //find
    public static ScrollManager Find()
    {
        if (managerReference == null)
        {
            managerReference = (ScrollManager)GameObject.FindObjectOfType(typeof(ScrollManager));
        }
        return managerReference;
    }

    //interface
    public override void OnMapLoaded(WorldBuilder worldBuilder)
    {
        //collect chests 
        List<Chest> chests = new List<Chest>(InteractiveElement.FindAll<Chest>());

        if (PlayerPrefs.HasKey(SCROLLS_MAP))
        {
            string[] map = PlayerPrefsX.GetStringArray(SCROLLS_MAP);

            for (int i = 0; i < scrolls.Length; i++)
            {
                for (int j = 0; j < scrollCount; j++)
                {
                    // Slots left empty when chests ran out, or missing from a map saved with fewer
                    // scrolls, stay null and are skipped.
                    string id = i * scrollCount + j < map.Length ? map[i * scrollCount + j] : null;
                    if (id != null)
                    {
                        for (int c = 0; c < chests.Count; c++)
                        {
                            if (chests[c].id == id)
                            {
                                chests[c].scroll = scrolls[i];
                                // A matched chest leaves the list, so each chest receives at most
                                // one scroll.
                                chests.RemoveAt(c);
                                break;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            string[] map = new string[scrolls.Length * scrollCount];
            //create map
            for (int i = 0; i < scrolls.Length; i++)
            {
                MagicScroll scroll = scrolls[i];
                for (int j = 0; j < scrollCount; j++)
                {
                    if (chests.Count > 0)
                    {
                        // Chests are picked without repeats; when they run out the rest of this
                        // scroll's copies are skipped, and later scrolls also find the list empty.
                        Chest chest = chests[Random.Range(0, chests.Count)];
                        chest.scroll = scroll;
                        chests.Remove(chest);
                        map[i * scrollCount + j] = chest.id;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            PlayerPrefsX.SetStringArray(SCROLLS_MAP, map);
        }
    }
}
