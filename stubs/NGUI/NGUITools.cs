// Stand-in for NGUI (not available here): NGUITools, the helper calls the game makes.
using UnityEngine;

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
            go.SetActive(state);
    }
}
