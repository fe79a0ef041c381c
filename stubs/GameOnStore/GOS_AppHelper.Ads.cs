// Stand-in for the GameOnStore SDK (the game's server and store SDK, not available here): the custom ads
// and the more-games list, read from the server-data folder (customad.json, moregame.json and the images).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

public partial class GOS_AppHelper
{
    private const string CustomADFile = "customad.json";
    private const string MoreGameFile = "moregame.json";

    public class CustomADInfo
    {
        public int position;
        public string ad_data_url;
        public string ad_link_url;
        [JsonIgnore]
        public Sprite texture;
    }

    public class MoreGameData
    {
        public int idx_info;
        public string app_id;
        public string link_url_aos;
        public string img_url;
    }

    public class LoadedSpriteInfo
    {
        public int idx_info;
        public Texture texture;
    }

    public bool isLoadedMoreGame { get; private set; }

    /// <summary>
    /// The more-games list by idx_info.
    /// </summary>
    public Dictionary<int, MoreGameData> List_MoreGame { get; private set; } = new Dictionary<int, MoreGameData>();

    /// <summary>
    /// One entry per game of the list whose image could be loaded, in the list's order.
    /// </summary>
    public List<LoadedSpriteInfo> List_ImageMoreGame { get; private set; } = new List<LoadedSpriteInfo>();

    /// <summary>
    /// Answers the custom ads of the server, or null when it has none to give.
    /// </summary>
    public void DownloadCustomADImage(string nickname, Action<List<CustomADInfo>> onComplete)
    {
        Later(() =>
        {
            string text = ReadServerData(CustomADFile);
            onComplete((text == null) ? null : JsonConvert.DeserializeObject<List<CustomADInfo>>(text));
        });
    }

    /// <summary>
    /// Loads the more-games list and the images of its games (imageWidth: the width the images are asked in).
    /// </summary>
    public void Init_MoreGame(int imageWidth)
    {
        Debug.Log("[GOS] Init_MoreGame " + imageWidth);
        Later(() =>
        {
            string text = ReadServerData(MoreGameFile);
            if (text == null)
                return;

            List_MoreGame.Clear();
            List_ImageMoreGame.Clear();
            foreach (MoreGameData game in JsonConvert.DeserializeObject<List<MoreGameData>>(text))
            {
                List_MoreGame[game.idx_info] = game;
                Texture2D image = LoadImage(game.img_url);
                if (image != null)
                    List_ImageMoreGame.Add(new LoadedSpriteInfo() { idx_info = game.idx_info, texture = image });
            }
            isLoadedMoreGame = true;
        });
    }

    /// <summary>
    /// The image downloaded with the engine's WWW, named after its file; null when the server has no such image.
    /// </summary>
    private static Texture2D LoadImage(string url)
    {
        string file = ServerFile(url);
        WWW www = new WWW(url);
        if (www.error != null)
            return null;

        Texture2D texture = www.texture;
        texture.name = Path.GetFileName(file);
        return texture;
    }
}
