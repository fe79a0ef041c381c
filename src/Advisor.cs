/*
 * Character that stores an ID and level, parents itself under a root, moves to a given world
 * position and takes its left and right movement limits.
 */
using UnityEngine;

public class Advisor : Character
{
	public int ID;
	public int Level;
	public void Init(int id, int level, UnityEngine.Transform root, Vector3 position, Vector3 maxLeftMove, Vector3 maxRightMove)
	{
		ID = id;
		Level = level;
		gameObject.transform.parent = root;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.position = position;
		SetMovePosInfo(maxLeftMove, maxRightMove);

	}
	
	public void DestroyAdvisor()
	{
	}
}
