/*
 * Holds one idol group table row and its list position, as the data a reusable scroll cell is
 * filled from.
 */
using System;
using UnityEngine;

public class IdolSelectElementData : IReuseCellData
{
    public int myIndex;

    private IdolGroupInfo tableInfo;

    public IdolSelectElementData(IdolGroupInfo groupInfo)
    {
        this.tableInfo = groupInfo;
    }

    #region IReuseCellData interface implementation...

    /// <summary>
    /// Index reads and writes myIndex; the picker window sets it to the zero-based loop counter.
    /// </summary>
    public int Index { get { return myIndex; } set { this.myIndex = value; } }

    public IdolGroupInfo GetData() { return this.tableInfo; }

    public void SetData(IdolGroupInfo groupInfo) { this.tableInfo = groupInfo; }

    #endregion
}
