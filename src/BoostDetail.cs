using UnityEngine;

/// <summary>
/// 보스트 테이블에서 가져온 데이터.
/// </summary>
public class BoostDetail
{
	public int TableID = Constants.InvalidID;
	public int Level = Constants.InvalidLevel;
	/// <summary>
	/// 해당 부스트 효과를 적용시킬 층을 지정한다.
	/// </summary>
	public int TargetFloor = Constants.InvalidFloor;

	/// <summary>
	/// Only stores the values; no check that the table ID, level or floor is valid.
	/// </summary>
	public BoostDetail(int tableID, int level, int floor)
	{
		Set( tableID, level, floor);
	}

	public void Set(int tableID, int level, int floor)
	{
		TableID = tableID;
		Level = level;
		TargetFloor = floor;
	}
}
