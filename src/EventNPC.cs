using System;
using UnityEngine;

/// <summary>
/// A roaming reward character. It walks once from a start point to an end point in WalkTime seconds,
/// and calls back when it is tapped on the way or when it reaches the end.
/// </summary>
public class EventNPC : Character
{
    public float WalkTime = 10f;

    public int GroupID;
    public int InfoTableID;
    public int Category;

    protected Vector3 startPos;
    protected Vector3 endPos;
    protected bool worldPos;
    protected float walkedTime;
    protected Action<EventNPC> clickCallback;
    protected Action<EventNPC> finishCallback;

    /// <summary>
    /// isWorldPos true walks in world positions (along a floor); false walks in local positions
    /// under the parent (across the screen).
    /// </summary>
    public void StartMove(Vector3 start, Vector3 end, bool isWorldPos, Action<EventNPC> onClickNPC, Action<EventNPC> onFinish)
    {
        startPos = start;
        endPos = end;
        worldPos = isWorldPos;
        clickCallback = onClickNPC;
        finishCallback = onFinish;
        walkedTime = 0f;
        SetPos(start);
        gameObject.SetActive(true);
        isMoving = true;
    }

    protected override void Update()
    {
        if (!isMoving)
        {
            return;
        }

        walkedTime += Time.deltaTime;
        if (walkedTime >= WalkTime)
        {
            SetPos(endPos);
            isMoving = false;
            if (finishCallback != null)
            {
                finishCallback(this);
            }
            return;
        }

        SetPos(startPos + (endPos - startPos) * (walkedTime / WalkTime));
    }

    protected void SetPos(Vector3 pos)
    {
        if (worldPos)
        {
            transform.position = pos;
        }
        else
        {
            transform.localPosition = pos;
        }
    }

    public override void SetMovePosInfo(Vector3 left, Vector3 right)
    {
    }

    public override void SetMoveInfo()
    {
    }

    public override void SelectAction()
    {
    }

    public override void onClick()
    {
        if (!isMoving)
        {
            return;
        }

        isMoving = false;
        if (clickCallback != null)
        {
            clickCallback(this);
        }
    }
}
