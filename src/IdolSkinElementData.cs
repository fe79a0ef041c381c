/*
 * Bundles what one skin-list cell needs to draw itself: the idol group row, the skin row, the
 * boost table for its bonus, and the controller for strings and player stats.
 */
using System;
using UnityEngine;

public class IdolSkinElementData : IReuseCellData
{
    int _index;
    public IdolGroupInfo GroupInfo;
    public IdolShapeInfo ShapeInfo;
    public BoostInfoTable BoostTable;
    public UIController Controller;

    public IdolSkinElementData(IdolGroupInfo groupInfo, IdolShapeInfo shapeInfo, BoostInfoTable boostTable, UIController controller)
    {
        this.GroupInfo = groupInfo;
        this.ShapeInfo = shapeInfo;
        this.BoostTable = boostTable;
        this.Controller = controller;
    }

    #region IReuseCellData interface implementation...

    public int Index { get { return this._index; } set { this._index = value; } }

    #endregion
}
