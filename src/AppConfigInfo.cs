/*
 * Plain data record that pairs a string ID with an integer value.
 */
using UnityEngine;

public class AppConfigInfo : baseInfo
{
    public string ID;
    public int Value;
}
