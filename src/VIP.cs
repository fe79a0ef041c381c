using UnityEngine;

/// <summary>
/// A VIP guest walking on its floor. ID and Level are stored as given.
/// </summary>
public class VIP : Character
{
    public int ID;
    public int Level;

    public void Init(int id, int level, Transform root, Vector3 position, Vector3 maxLeftMove, Vector3 maxRightMove)
    {
        ID = id;
        Level = level;
        gameObject.transform.parent = root;
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.position = position;
        SetMovePosInfo(maxLeftMove, maxRightMove);
    }

    public void DestroyVIP()
    {
    }
}
