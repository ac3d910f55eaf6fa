using UnityEngine;

/// <summary>
/// A container that is one layer of a screen.
/// </summary>
public class UILayer : UIContainer {
}
