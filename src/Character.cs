using UnityEngine;

/// <summary>
/// A walking character on a floor. It walks from where it stands to a random point between its left
/// and right positions, and picks a new point every selectActionTime seconds.
/// </summary>
public class Character : MonoBehaviour
{
    public float MoveSpeed = 1f;

    protected float selectActionTime = 5f;

    protected Vector3 leftPos;
    protected Vector3 rightPos;
    protected Vector3 targetPos;
    protected bool isMoving = false;

    public virtual void Awake()
    {
    }

    protected virtual void Start()
    {
        Invoke("SelectAction", selectActionTime);
    }

    protected virtual void Update()
    {
        if (!isMoving)
        {
            return;
        }

        // Steps toward the target by MoveSpeed units a second and stops on it.
        Vector3 diff = targetPos - transform.position;
        float step = MoveSpeed * Time.deltaTime;
        if (diff.magnitude <= step)
        {
            transform.position = targetPos;
            isMoving = false;
        }
        else
        {
            transform.position = transform.position + diff * (step / diff.magnitude);
        }
    }

    public virtual void SetMovePosInfo(Vector3 left, Vector3 right)
    {
        leftPos = left;
        rightPos = right;
        SetMoveInfo();
    }

    public virtual void SetMoveInfo()
    {
        targetPos = leftPos + (rightPos - leftPos) * Random.Range(0f, 1f);
        isMoving = true;
    }

    public virtual void SelectAction()
    {
        SetMoveInfo();
        Invoke("SelectAction", selectActionTime);
    }

    public virtual void onClick()
    {
    }
}
