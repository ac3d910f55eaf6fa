/*
 * Full world map screen that renders the map, masks unexplored areas with a fog texture and draws
 * a rectangle for the current view. Start builds an all-white Alpha8 mask bound to the material's
 * _FogTex. Each Show rebuilds the mask from the fog-of-war grid and places the rectangle from the
 * fog position scaled into map view units.
 */
using UnityEngine;

public class WorldMapScreen : ScreenController {
  public UIButton doneButton;
  public Renderer mapRenderer;
  public UIView viewPortView;
  public PlaneNineEditor planeNineEditor;
  public int miniMapSize;
  public float mapWorldSize;
  public float mapViewSize;
  public int maskSize;

  Texture2D maskTexture;
  Material material;
  WorldMap worldMap;
  FogOfWar fogOfWar;
  World world;
  float miniMapRectSize;

  Color[] colors;
  float scaleRate;

  bool isFocused;

  void Start() {
    worldMap = WorldMap.Find();
    fogOfWar = FogOfWar.Find();
    world = World.Find();

    material = mapRenderer.material;
    colors = new Color[maskSize * maskSize];

    for (int i = 0; i < colors.Length; i++) {
      colors[i] = Color.white;
    }

    maskTexture = new Texture2D(maskSize, maskSize, TextureFormat.Alpha8, false);

    maskTexture.SetPixels(colors);
    maskTexture.Apply();

    material.SetTexture("_FogTex", maskTexture);

    doneButton.onClicked += delegate (UIButton arg0) {
      Close();
    };

    // Ratio of map view units to world units; the rectangle side is miniMapSize times two times
    // that ratio, rounded; e.g. view 256, world 512 and miniMapSize 20 give 0.5 and 20.
    scaleRate = mapViewSize / mapWorldSize;
    miniMapRectSize = Mathf.Round(scaleRate * miniMapSize * 2);
  }

  public override void Show() {
    worldMap.RenderWorldMap();

    bool[] map = fogOfWar.map;

    for (int i = 0; i < colors.Length; i++) {
      // Pixel i maps to x = i % maskSize and y = i / maskSize, used as world x and z; explored
      // cells clear the mask, and cells outside the grid stay white.
      int x = i % maskSize;
      int y = i / maskSize;
      World.Location location = world.GetLocationInWorld(new Vector3(x, 0, y));

      if (location.Contains(fogOfWar.cols, fogOfWar.rows)) {
        int index = location.GetIndex(fogOfWar.cols);
        colors[i] = map[index] ? Color.clear : Color.white;
      } else {
        colors[i] = Color.white;
      }
    }

    maskTexture.SetPixels(colors);
    maskTexture.Apply();

    UpdateMiniMapRect(fogOfWar.position * scaleRate);

    base.Show();
  }

  void UpdateMiniMapRect(Vector3 point) {
    Vector3 localPosition = viewPortView.localPosition;

    // Shifting by half the view size maps point 0 to the left or bottom edge at -mapViewSize / 2.
    localPosition.x = Mathf.Round(point.x - mapViewSize / 2);
    localPosition.y = Mathf.Round(point.z - mapViewSize / 2);

    Vector2 rectSize = new Vector2(miniMapRectSize, miniMapRectSize);

    // When the rectangle crosses an edge, it shrinks by the overshoot and moves inward by half of
    // it so it ends on the edge; e.g. view 256, rect 20, x = -135: delta = 145 - 128 = 17, x
    // becomes -126.5 and the width 3.
    if (localPosition.x - miniMapRectSize / 2 < -mapViewSize / 2) {
      float delta = Mathf.Abs(localPosition.x - miniMapRectSize / 2) - mapViewSize / 2;

      localPosition.x += delta / 2;
      rectSize.x -= delta;
    } else if (localPosition.x + miniMapRectSize / 2 > mapViewSize / 2) {
      float delta = localPosition.x + miniMapRectSize / 2 - mapViewSize / 2;

      localPosition.x -= delta / 2;
      rectSize.x -= delta;
    }

    // The same clipping is applied on y.
    if (localPosition.y - miniMapRectSize / 2 < -mapViewSize / 2) {
      float delta = Mathf.Abs(localPosition.y - miniMapRectSize / 2) - mapViewSize / 2;

      localPosition.y += delta / 2;
      rectSize.y -= delta;
    } else if (localPosition.y + miniMapRectSize / 2 > mapViewSize / 2) {
      float delta = localPosition.y + miniMapRectSize / 2 - mapViewSize / 2;

      localPosition.y -= delta / 2;
      rectSize.y -= delta;
    }

    viewPortView.localPosition = localPosition;

    // The size is written only when it changes.
    if (planeNineEditor.size != rectSize) {
      planeNineEditor.size = rectSize;
    }
  }

  void Update() {
    if (view.show) {
      if (Input.GetKeyDown(KeyCode.Escape)) {
        isFocused = true;
      }

      if (isFocused && Input.GetKeyUp(KeyCode.Escape)) {
        isFocused = false;
        Close();
      }
    }
  }
}
