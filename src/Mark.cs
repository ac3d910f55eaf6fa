/*
 * A minimap marker taken from and returned to the shared SceneResources pool instead of being
 * created and destroyed. SetEnable toggles the mesh renderer, while SetVisible toggles the UI
 * element.
 */
using UnityEngine;

public class Mark : AObject
{
    public UIElement uiElement;
    public Renderer meshRenderer;

    public Mark Instantiate(Vector3 position, Quaternion rotation, Transform root)
    {
        // The pooled object is reactivated and its UI element reparented under root, since a
        // reused object keeps its earlier state.
        GameObject go = SceneResources.Pop(gameObject, position, rotation);
        go.SetActiveRecursively(true);

        Mark mark = go.GetComponent<Mark>();
        mark.uiElement.parent = root;
        return mark;
    }

    public void Remove()
    {
        gameObject.SetActiveRecursively(false);
        SceneResources.Push(gameObject);
    }

    public void SetEnable(bool value)
    {
        meshRenderer.enabled = value;
    }

    public void SetVisible(bool value)
    {
        uiElement.show = value;
    }
}
