/*
 * Keeps each contract's completed flag in prefs per player, keyed by the object's name, and finds
 * a scene contract by that name.
 */
using UnityEngine;

/// <summary>
/// A wanted person; taken when player.contract holds its name, completed once per player.
/// </summary>
public class Contract : MonoBehaviour
{
    public string person;
    public string location;
    public string crime;
    public int reward;

    /// <summary>
    /// The key uses the object's name, not person, so objects sharing a name share one flag.
    /// </summary>
    private string COMPLETED { get { return string.Format("player.{0}.contract.{1}.completed", Player.id, name); } }

    public bool completed
    {
        get { return PlayerPrefs.GetInt(COMPLETED, 0) > 0; }
        set { PlayerPrefs.SetInt(COMPLETED, value ? 1 : 0); }
    }

    public static Contract Find(string name)
    {
        // The first match in scene search order wins; no match gives null.
        foreach (Contract contract in (Contract[])FindObjectsOfType(typeof(Contract)))
        {
            if (contract.name == name)
            {
                return contract;
            }
        }
        return null;
    }
}
