/*
 * Runs login-time work on entry: counts a new calendar day of play, starts the helper service and
 * begins platform sign-in. Once the helper is ready, it asks for custom ad images and the weekly
 * ranking, then moves to the Game state without waiting for either reply. Ad images are later
 * downloaded by a coroutine on the owner and handed to GameMain as a whole dictionary. A ranking
 * reply overwrites the building's POP value. Sign-in success sets up in-app purchasing with
 * product IDs gathered from the shop and package tables.
 */
using GameOnStore;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Purchasing;

public class LogInState : State<MainApplication>
{
    protected override void OnEnter()
    {
        long lastLogin = SaveGameData.data.LastLoginTicks;
        TimeSpan lastLoginTime = System.TimeSpan.FromTicks(lastLogin);
        TimeSpan now = System.TimeSpan.FromTicks(DateTime.Now.Ticks);

        // Ticks turned into a TimeSpan give whole days since DateTime's zero point, so this
        // compares calendar days, not 24-hour gaps. A last login at 23:00 and now at 01:00 the
        // next day count as a new day; two logins on the same day do not.
        if (now.Days > lastLoginTime.Days)
        {
            SocialService.LogAnalytics("Daily_AppStart", "Days", SaveGameData.data.LoginCount);
            // The event above reports the count before today is added: a stored 4 is logged as 4
            // and then becomes 5.
            ++SaveGameData.data.LoginCount;
            SaveGameData.data.LastLoginTicks = DateTime.Now.Ticks;
        }

        SetupHelper();
        Login();
    }

    private void SetupHelper()
    {
        // The first callback runs once the helper is ready. refreshUIbyPacket is passed on and
        // runs after the remote config arrives, so the HUD picks up the new EventActive.
        SocialService.InitHelper(() =>
        {
            GOS_AppHelper.Instance.DownloadCustomADImage(SaveGameData.data.NickName, DownLoadCustomAD);
            GOS_AppHelper.Instance.Rank_GetWeeklyRanking(1, SaveGameData.data.NickName, (result, dic) =>
            {
                // 미전달 시 처리 안함
                if (!result)
                    return;
                if (dic == null)
                    return;

                if (!dic.ContainsKey("data"))
                    return;
                Dictionary<string, object> res = dic["data"] as Dictionary<string, object>;
                if (res == null || res.Count == 0)
                    return;

                if (res.ContainsKey("accPoint"))
                {
                    // The cast and double.Parse throw if accPoint is not a numeric string.
                    self.main.CurrentBuilding.Stat.POP = double.Parse((string)res["accPoint"]);
                }
            }
            );
            // The state moves on at once, so the ranking and ad callbacks may arrive while Game is
            // already running.
            GoNextState();
        }, refreshUIbyPacket);
    }

    private void refreshUIbyPacket()
    {
        DummyHUD hud = self.main.UIMgr.GetWindow(WinNames.TopHUD) as DummyHUD;
        hud.SetupEventUI((int)SocialService.EventActive);
    }

    private void Login()
    {
        if (!Social.localUser.authenticated)
        {
            // On success, products are collected and purchasing is initialized; the failure
            // callback and the IAP completion callback take no action.
            SocialService.Authenticate(() =>
            {
                var productDic = GetIAPProducts();
                SocialService.InitializeIAP(productDic, () =>
                {
                });

            },
            () =>
            {
            });
        }
    }

    /// <summary>
    /// Only an item with both platform IDs set is included, but only its AOS ID becomes the key. An
    /// ID that repeats within or across the two tables is added once. Returns null when TableData
    /// is absent.
    /// </summary>
    private Dictionary<string, bool> GetIAPProducts()
    {
        Dictionary<string, bool> productDic = new Dictionary<string, bool>();
        var tableData = self.main.CurrentBuilding.TableData;
        if (tableData == null)
            return null;

        var shopTable = tableData.GetTable(TableDataID.ShopInfo) as ShopInfoTable;
        foreach (var v in shopTable.Datas.Values)
        {
            if (v == null)
                continue;

            if (string.IsNullOrEmpty(v.AOS_ProductID) || string.IsNullOrEmpty(v.IOS_ProductID))
                continue;

            if (productDic.ContainsKey(v.AOS_ProductID) == false)
                productDic.Add(v.AOS_ProductID, true);
        }

        var packageTable = tableData.GetTable(TableDataID.PackageInfo) as PackageInfoTable;
        foreach (var v in packageTable.Datas.Values)
        {
            if (v == null)
                continue;

            if (string.IsNullOrEmpty(v.AOS_ProductID) || string.IsNullOrEmpty(v.IOS_ProductID))
                continue;

            if (productDic.ContainsKey(v.AOS_ProductID) == false)
                productDic.Add(v.AOS_ProductID, true);
        }

        return productDic;
    }

    private void GoNextState()
    {
        self._stateMachine.Run(MainApplication.SceneState.Game);
    }

    public void DownLoadCustomAD(List<GOS_AppHelper.CustomADInfo> ads)
    {
        if (ads != null)
            self.StartCoroutine(LoadCustomImage(ads));
        else
            Debug.Log("null");
    }

    /// <summary>
    /// Downloads run one at a time in list order. An entry is skipped if its position is already in
    /// self.ADs or its URL is shorter than two characters, so each position is stored at most once.
    /// </summary>
    IEnumerator LoadCustomImage(List<GOS_AppHelper.CustomADInfo> newADs)
    {
        for (int n = 0; n < newADs.Count; n++)
        {
            if (!self.ADs.ContainsKey(newADs[n].position) && !string.IsNullOrEmpty(newADs[n].ad_data_url) && newADs[n].ad_data_url.Length > 1)
            {
                WWW www = null;

                try
                {
                    // If the constructor throws, the entry is logged and the loop moves on to the
                    // next one.
                    www = new WWW(newADs[n].ad_data_url);
                }
                catch
                {
                    if (www != null)
                    {
                        Debug.Log("error to download :" + www.url);
                        www.Dispose();
                    }
                    else
                    {
                        Debug.Log("error to download : no url");
                    }

                    continue;
                }

                // The coroutine waits here until the request has finished.
                yield return www;

                // A failed download stores nothing, so the position can be tried again later.
                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.Log("error to download :" + www.url);
                    www.Dispose();
                    continue;
                }
                // The sprite covers the whole downloaded texture, with its pivot at the centre.
                Sprite img = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
                if (img != null)
                {
                    newADs[n].texture = img;
                    self.ADs.Add(newADs[n].position, newADs[n]);
                }

                www.Dispose();
            }

        }

        // The full ADs dictionary is passed on, including entries stored by earlier runs.
        if (self.main != null)
            self.main.SetCustomAD(self.ADs);
    }
}
