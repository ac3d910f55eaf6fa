/*
 * Holds the full list of magic scrolls and hands out those the player currently owns. The scene's
 * controller is found once and cached in a static field.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagicController : MonoBehaviour
{
    public MagicScroll[] scrolls;

    //references
    private static MagicController controllerReference;

    //find
    public static MagicController Find()
    {
        if (controllerReference == null)
        {
            controllerReference = (MagicController)GameObject.FindObjectOfType(typeof(MagicController));
        }
        return controllerReference;
    }

    //getters
    public List<MagicScroll> GetPlayerScrolls()
    {
        // Builds a new list each call, keeping the order of the scrolls array; each count is read
        // from the player at call time.
        List<MagicScroll> playerScrolls = new List<MagicScroll>();

        for (int i = 0; i < scrolls.Length; i++)
        {
            MagicScroll scroll = scrolls[i];
            if (scroll.count > 0)
            {
                playerScrolls.Add(scroll);
            }
        }
        return playerScrolls;
    }
}
