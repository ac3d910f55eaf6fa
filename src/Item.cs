/*
 * A map element whose taken flag is saved in PlayerPrefs, keyed by the player id and the item id,
 * so it persists between sessions.
 */
using UnityEngine;
 
public class Item : InteractiveElement
{
    private string TAKEN { get { return string.Format("player.{0}.item.{1}.taken", Player.id, id); } }

    public bool taken
    {
        get
        {
            return PlayerPrefs.GetInt(TAKEN, 0) > 0;
        }
        set
        {
            PlayerPrefs.SetInt(TAKEN, value ? 1 : 0);
        }
    }
} 
