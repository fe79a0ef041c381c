using UnityEngine;

/// <summary>
/// Draws a character above the ones added to its floor before it: layer n raises the sorting order
/// of each of its sprites by n * LayerGap, so its own sprites keep their order among themselves.
/// </summary>
public class ChangeSortingLayer : MonoBehaviour
{
    public int LayerGap = 10;

    private SpriteRenderer[] renderers;
    private int[] baseOrders;

    public void InitCharLayer(int layer)
    {
        if (renderers == null)
        {
            renderers = GetComponentsInChildren<SpriteRenderer>();
            baseOrders = new int[renderers.Length];
            for (int i = 0; i < renderers.Length; i++)
            {
                baseOrders[i] = renderers[i].sortingOrder;
            }
        }

        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].sortingOrder = baseOrders[i] + layer * LayerGap;
        }
    }
}
