/*
 * Declares the row type for VIP grades, which holds a double Cost and a BoostID for each level.
 */
using UnityEngine;
using Newtonsoft.Json;

public class VipGradeInfo : baseInfo {
    public int ID;
    public int VIPID;
    public int Level;
    public double Cost;
    public int BoostID;
}
