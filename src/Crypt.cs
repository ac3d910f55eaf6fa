using UnityEngine;

/// <summary>
/// Guards an artifact; a crypt without one rewards a grail map piece.
/// </summary>
public class Crypt : Fortress
{
    public Artifact artifact;
    public int setting;
    public Barrack barrack;

    public override Enemy enemy
    {
        get { return new Enemy(Enemy.Type.Crypt, id, setting, army); }
    }

    public override void GetInformation()
    {
        if (defeated)
        {
            infoDialog.Show(name, "Plundered");
        }
        else
        {
            infoDialog.Show(name, army);
        }
    }
}
