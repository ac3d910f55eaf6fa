/*
 * A fortress that, as an enemy, reports its id, setting and army. Asked for information, it shows
 * "Captured" once defeated and its army otherwise, under the title "Castle" and its name.
 */
using UnityEngine;

public class Castle : Fortress
{
    private const string TITLE_FORMAT = "Castle {0}";

    public int reward;
    public int setting = 2;
    public Contract contract;
    public Barrack barrack;

    public override Enemy enemy
    {
        get { return new Enemy(Enemy.Type.Castle, id, setting, army); }
    }

    public override void GetInformation()
    {
        if (defeated)
        {
            infoDialog.Show(string.Format(TITLE_FORMAT, name), "Captured");
        }
        else
        {
            infoDialog.Show(string.Format(TITLE_FORMAT, name), army);
        }
    }
}
