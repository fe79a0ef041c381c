/*
 * Spawns and tracks the characters on a building's floors: one idol, any number of NPCs per floor,
 * and at most one VIP and one advisor per floor. Each Add method loads a prefab from Resources by
 * a constant prefix plus a resource name, instantiates it and records it. When the object carries
 * a ChangeSortingLayer, it also gets the floor's next sorting layer number. SaveGameData.Save
 * reads VIP IDs and levels straight from the VIP dictionary. ClearInfo destroys the tracked NPCs,
 * VIPs and advisors and empties every dictionary, so layer numbers start again at 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NPCManager
{
    /// <summary>
    /// The only idol. AddIdol destroys the previous object before replacing it, and RemoveIdol
    /// destroys and nulls it, so at most one exists.
    /// </summary>
    private   IdolCharacters                myIdol;
    private   object                        npcGO;
    private   Dictionary<int, VIP>          vips      = new Dictionary<int, VIP>();
    /// <summary>
    /// One advisor per floor number. AddAdvisor replaces an existing one, whereas AddVIP keeps one
    /// VIP per floor by rejecting the newcomer.
    /// </summary>
    private   Dictionary<int, Advisor>      advisors  = new Dictionary<int, Advisor>();
    private   Dictionary<int, List<Character>> NPCs   = new Dictionary<int, List<Character>>();
    /// <summary>
    /// Per-floor counter handed out by GetNextSortingLayer, so every character added to a floor
    /// draws on top of the ones added before it.
    /// </summary>
    private   Dictionary<int, int>             sortingLayers = new Dictionary<int, int>();

    public NPCManager() { }
    /// <summary>
    /// Returns the manager's own dictionary, not a copy, so changes made by callers alter what this
    /// manager tracks; GetAllVIPs works the same way.
    /// </summary>
    public Dictionary<int,Advisor> GetAllAdvisors()
    {
        return this.advisors;
    }
    public Dictionary<int,VIP> GetAllVIPs()
    {
        return this.vips;
    }

    /// <summary>
    /// Everything in the dictionaries is destroyed, but ClearInfo never touches myIdol, so the idol
    /// survives Init.
    /// </summary>
    public void Init()
    {
        this.ClearInfo();
    }
    
    public IdolCharacters GetMyIdol()
    {
        return this.myIdol;
    }

    /// <summary>
    /// Only a skin whose GroupID equals the group's ID is accepted, and a failed check changes
    /// nothing. The idol is removed before the new one is built, so if AddIdol fails no idol
    /// remains and NowIdolSkinID keeps the old skin.
    /// </summary>
    public void ChangeIdolSkin(GameStat stat,Floor idolRoom, Transform root, IdolGroupInfo groupInfo, IdolShapeInfo newSkinInfo)
    {
        if (stat == null)
        {
            return;
        }
        if (idolRoom == null || root == null) 
            return;
        if (groupInfo == null || newSkinInfo == null) 
            return;
        if (newSkinInfo.GroupID != groupInfo.ID) 
            return;

        this.RemoveIdol();
        if (this.AddIdol(idolRoom, root, groupInfo, newSkinInfo))
        {
            stat.NowIdolSkinID = newSkinInfo.ID;
        }
    }
    public void RemoveIdol()
    {
        if (this.myIdol == null) 
            return;

        UnityEngine.Object.DestroyImmediate(this.myIdol.gameObject);
        this.myIdol = null;
    }
    /// <summary>
    /// When the prefab is missing or lacks an IdolCharacters component, this returns false and the
    /// current idol is kept. Only after both steps succeed is the old idol destroyed and replaced.
    /// </summary>
    public bool AddIdol(Floor idolRoom, Transform root, IdolGroupInfo groupInfo, IdolShapeInfo skinInfo)
    {
        if (groupInfo == null || skinInfo == null)
        {
            return false;
        }

        if (idolRoom == null) 
            return false;

        // A background that is already assigned is left as is; only an empty one is filled from
        // the skin's room resource.
        if (idolRoom.StoreBG.sprite == null) 
        {
            idolRoom.SetStoreBG(Constants.PrefixIdolRoom + skinInfo.ResRoomName);
        }
        
        IdolCharacters idol = null;
        Debug.LogFormat("Idol load try  {0}, {1} error", groupInfo.ID, Constants.PrefixIdol + skinInfo.ResName);
        GameObject prefab = Resources.Load(Constants.PrefixIdol + skinInfo.ResName) as GameObject;
        GameObject go = prefab != null ? UnityEngine.Object.Instantiate(prefab) : null;
        if (go == null)
        {
            Debug.LogWarningFormat("addIdolerr  {0}, {1} error", groupInfo.ID, Constants.PrefixIdol + skinInfo.ResName);
            return false;
        }
        idol = go.GetComponent<IdolCharacters>();
        if (idol == null)
        {
            Debug.LogWarningFormat("addIdolerr script {0}, error", groupInfo.ID);
            return false;
        }

        if (this.myIdol != null)
        {
            UnityEngine.Object.DestroyImmediate(this.myIdol.gameObject);
            this.myIdol = null;
        }
        idol.SetData(groupInfo, skinInfo);
        idol.gameObject.transform.parent   = root;
        // The world position set first is overridden by localPosition, so the idol ends up at
        // root's own origin.
        idol.gameObject.transform.position = Vector3.zero;
        idol.gameObject.transform.localPosition = Vector3.zero;
        idol.gameObject.name = skinInfo.ResName;
        ChangeSortingLayer cl = go.GetComponent<ChangeSortingLayer>();
        if (cl != null)
        {
            // The idol draws from the same per-floor counter as NPCs, VIPs and advisors, keyed by
            // the floor the room reports.
            cl.InitCharLayer(GetNextSortingLayer(idolRoom.MyFloor));
        }

        myIdol = idol;
        return true;
    }

    /// <summary>
    /// Returns null and records nothing when the info is null, belongs to another floor, or its
    /// prefab can't be instantiated.
    /// </summary>
    public Character AddNPC(int floor, NPCInfo npcInfo, Transform root,Vector3 npcPosition, Vector3 maxLeftMove,Vector3 maxRightMove)
    {
        if(npcInfo == null)
            return null;
        if (npcInfo.FloorNum != floor)
            return null ;

        GameObject go = null;
        try
        {
            // For a missing prefab the cast gives null and Instantiate throws. The catch only
            // logs, so go stays null and the method returns null below.
            go = UnityEngine.Object.Instantiate(Resources.Load(Constants.PrefixNPC + npcInfo.ResName) as GameObject);
        }
        catch
        {
            Debug.LogWarningFormat("addPrefixNPC {0}f, {1}, {2} error",floor , npcInfo.ID,Constants.PrefixNPC + npcInfo.ResName);
        }
        if (go == null)
        {
            return null;
        }
        Character npc = go.AddComponent<Character>();
        if(npc == null)
        {
            Debug.LogWarningFormat("addPrefixNPCscript {0}f, {1}, {2} error", floor, npcInfo.ID, Constants.PrefixNPC + npcInfo.ResName);
            GameObject.Destroy(go);
            return null;
        }
        go.transform.parent = root;
        go.transform.localPosition = Vector3.zero;
        go.transform.position = npcPosition;
        npc.SetMovePosInfo(maxLeftMove, maxRightMove);
        npc.name = npcInfo.ResName;

        if (!NPCs.ContainsKey(floor))
        {
            NPCs.Add(floor, new List<Character>());
        }
        NPCs[floor].Add(npc);
        ChangeSortingLayer cl = npc.GetComponent<ChangeSortingLayer>();
        if (cl != null)
        {
            cl.InitCharLayer(GetNextSortingLayer(floor));
        }

        Singleton<EffResHolder>.Get().CreateEffect(Constants.EffCharSpawn, go.transform.position);

        return npc;
    }
    /// <summary>
    /// Follows AddNPC, except that VIP.Init sets up the VIP with its ID, level, parent and movement
    /// bounds, and a floor can hold only one VIP.
    /// </summary>
    public VIP AddVIP(int floor, int level, VipInfo vip,Transform root, Vector3 vipPosition, Vector3 maxLeftMove, Vector3 maxRightMove)
    {
        if (vip == null)
            return null;
        if (vip.FloorNum != floor)
            return null;

        GameObject go = null;
        try
        {
            go = UnityEngine.Object.Instantiate(Resources.Load(Constants.PrefixVIP + vip.ResName) as GameObject);
        }
        catch
        {
            Debug.LogWarningFormat("addVIP {0}f, {1}, {2} error", floor, vip.ID, Constants.PrefixVIP + vip.ResName);
        }
        if (go == null)
        {
            return null;
        }
        VIP createdVip = go.AddComponent<VIP>();
        if (createdVip == null)
        {
            Debug.LogWarningFormat("addVIP script {0}f, {1}, {2} error", floor, vip.ID, Constants.PrefixVIP + vip.ResName);
            GameObject.Destroy(go);
            return null;
        }
        createdVip.Init(vip.ID, level, root, vipPosition, maxLeftMove, maxRightMove);
        createdVip.name = vip.ResName;

        // For an occupied floor the new VIP is destroyed and null is returned; the existing VIP
        // stays.
        if (!vips.ContainsKey(floor))
        {
            vips.Add(floor, createdVip);
        }
        else
        {
            Debug.LogWarningFormat("{0}f : already exist vip", floor);
            GameObject.Destroy(go);
            return null;
        }


        ChangeSortingLayer cl = go.GetComponent<ChangeSortingLayer>();
        if (cl != null)
        {
            cl.InitCharLayer(GetNextSortingLayer(floor));
        }

        Singleton<EffResHolder>.Get().CreateEffect(Constants.EffCharSpawn, go.transform.position);

        return createdVip;
    }
    /// <summary>
    /// Only copies the grade's Level onto the floor's VIP. Returns false when the grade is null or
    /// the floor has no VIP.
    /// </summary>
    public bool LevelUpVIP(int floor, VipGradeInfo vipGradeInfo)
    {
        if (vipGradeInfo == null)
            return false;
        VIP curVip = this.GetVIP(floor);

        if (curVip == null)
            return false;
        curVip.Level = vipGradeInfo.Level;
        return true;
    }

    public bool IsInVIP(int floor)
    {
        return (GetVIP(floor) != null) ? true :  false;
    }
    public int  GetVIPLevel(int floor)
    {
        VIP vip = GetVIP(floor);
        if (vip != null)
        {
            return vip.Level;
        }
        return 0;
    }

    /// <summary>
    /// A missing key, a null entry, or a VIP whose object was destroyed (Unity's == treats it as
    /// null) all count as no VIP, so IsInVIP gives false and GetVIPLevel gives 0.
    /// </summary>
    public VIP GetVIP(int floor)
    {
        if (vips == null || !vips.ContainsKey(floor))
            return null;
        if (vips[floor] == null)
            return null;
        return vips[floor];
    }

    /// <summary>
    /// Unlike AddVIP, a duplicate floor doesn't fail. The old advisor's object is destroyed with
    /// Destroy, which takes effect at frame end, and the new advisor takes its slot.
    /// </summary>
    public Advisor AddAdvisor(int floor, AdvisorInfo advInfo,  Transform root, Vector3 advPosition, Vector3 maxLeftMove, Vector3 maxRightMove)
    {
        if (advInfo == null)
            return null;
        if (advInfo.FloorNum != floor)
            return null;

        GameObject go = null;
        try
        {
            go = UnityEngine.Object.Instantiate(Resources.Load(Constants.PrefixAdvisor + advInfo.ResName) as GameObject);
        }
        catch
        {
            Debug.LogWarningFormat("add adv {0}f, {1}, {2} error", floor, advInfo.FloorNum, Constants.PrefixVIP + advInfo.ResName);
        }
        if (go == null)
        {
            return null;
        }
        Advisor advisor = go.AddComponent<Advisor>();
        if (advisor == null)
        {
            Debug.LogWarningFormat("add adv script {0}f, {1}, {2} error", floor, advInfo.FloorNum, Constants.PrefixVIP + advInfo.ResName);
            GameObject.Destroy(go);
            return null;
        }
        advisor.Init(advInfo.FloorNum, advInfo.Level , root, advPosition, maxLeftMove, maxRightMove);
        advisor.name = advInfo.ResName;

        if (!advisors.ContainsKey(floor))
        {
            advisors.Add(floor, advisor);
        }
        else
        {
            Debug.LogWarningFormat("{0}f : already exist vip", floor);
            GameObject.Destroy(advisors[floor].gameObject);
            advisors[floor] = advisor; // 어드바이저는 레벨에 따라 다른 어드바이저가 나올수 있음
        }

        ChangeSortingLayer cl = go.GetComponent<ChangeSortingLayer>();
        if (cl != null)
        {
            cl.InitCharLayer(GetNextSortingLayer(floor));
        }

        Singleton<EffResHolder>.Get().CreateEffect(Constants.EffCharSpawn, go.transform.position);

        return advisor;
    }
    /// <summary>
    /// Destroys the current advisor at once and drops its key, so AddAdvisor finds the slot empty.
    /// Returns true when the new advisor was created.
    /// </summary>
    public bool LevelupAdvisor(int floor, AdvisorInfo advInfo, Transform root, Vector3 advPosition, Vector3 maxLeftMove, Vector3 maxRightMove)
    {
        if (advInfo == null)
            return false;

        if (advInfo.FloorNum != floor)
            return false;
        
        Advisor adv = GetAdvisor(floor);
        if(adv != null)
        {
            GameObject.DestroyImmediate(advisors[floor].gameObject);
            advisors.Remove(floor);
        }
        return (AddAdvisor(floor, advInfo, root, advPosition,maxLeftMove,maxRightMove) != null)  ? true : false;
    }


    public bool IsInAdvisor(int floor)
    {
        return (GetAdvisor(floor) != null) ? true : false;
    }
    public int GetAdvisorLevel(int floor)
    {
        Advisor adv = GetAdvisor(floor);
        if(adv != null)
        {
            return 0;
        }
        return 0;
    }
    public Advisor GetAdvisor(int floor)
    {
        if (advisors == null || !advisors.ContainsKey(floor))
            return null;
        if (advisors[floor] == null )
            return null;
        return advisors[floor];
    }


    public void ClearInfo()
    {
        foreach (var item in vips)
        {
            item.Value.DestroyVIP();
            GameObject.DestroyImmediate(item.Value.gameObject);
        }
        foreach (var item in advisors)
        {
            item.Value.DestroyAdvisor();
            GameObject.DestroyImmediate(item.Value.gameObject);
        }

        foreach (var item in NPCs)
        {
            if(item.Value != null)
            {
                if(item.Value.Count > 0)
                {
                    for (int i = 0; i < NPCs [item.Key].Count; i++) 
                    {
                        GameObject.DestroyImmediate (NPCs [item.Key] [i].gameObject);
                    }
                }
            }
        }
        // The dictionaries are emptied only after every loop, since changing a Dictionary while a
        // foreach enumerates it throws.
        this.advisors.Clear();
        this.vips.Clear();
        this.NPCs.Clear();
        // Resetting the counters makes the next character on each floor get layer 0 again.
        this.sortingLayers.Clear();
    }

    /// <summary>
    /// Gives 0 on a floor's first call and one more on each later call, so three spawns on floor 2
    /// get 0, 1 and 2. Numbers aren't reused before ClearInfo.
    /// </summary>
    public int GetNextSortingLayer(int floor)
    {
        if (!sortingLayers.ContainsKey(floor))
        {
            sortingLayers.Add(floor, 0);
        }
        else
        {
            sortingLayers[floor] = sortingLayers[floor] + 1;
        }
        return sortingLayers[floor];
    }
}
