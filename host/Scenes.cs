// The start: the game's scenes, built in code with the objects and components its scripts look up.
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

public static class Scenes
{
    // Scene 0 first, as in the build settings.
    public static void Register()
    {
        EngineHost.RegisterScene("Title", BuildTitle);
        EngineHost.RegisterScene("Main", BuildMain);
        EngineHost.RegisterScene("ZalnotroExampleScene01", BuildAdsExample);
        EngineHost.RegisterScene("ZalnotroExampleScene02", BuildAdsExample);
    }

    // Title: AppStarter with its title screen, the privacy window and the loading window.
    static void BuildTitle()
    {
        GameObject root = new GameObject(Constants.UIRoot);
        AppStarter starter = root.AddComponent<AppStarter>();
        starter.GDPRWin.gameObject.SetActive(false);
        starter.LoadingWin.gameObject.SetActive(false);
    }

    // The ads example's scenes: the demo screen and nothing else.
    static void BuildAdsExample()
    {
        new GameObject("ZalnotroExample").AddComponent<ZalnotroExample>();
    }

    // Main: the UI root with every window, the floor root, and MainApplication with the game node
    // (the building) and the camera. MainApplication is made last: its Awake starts the game and
    // finds everything else already awake.
    static void BuildMain()
    {
        GameObject uiRoot = new GameObject(Constants.UIRoot);
        uiRoot.AddComponent<UIManager>();
        GameObject uiCamera = Child(uiRoot.transform, "Camera");
        uiCamera.AddComponent<Camera>();
        uiCamera.AddComponent<UICamera>();
        Dictionary<string, UIElement> windows = Windows.Build(uiRoot.transform);

        new GameObject(Constants.FloorRootName);

        GameObject appObject = new GameObject("MainApplication");
        MainApplication app = appObject.AddComponent<MainApplication>();
        Set(app, "main", null);   // made by InitializeState
        Building building = Child<Building>(app.GameMainNode, "Building");
        BuildBuilding(building);

        GameObject cameraObject = app.MainCamera.gameObject;
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();
        cameraObject.transform.localPosition = new Vector3(0f, 2f, -10f);

        // What the windows point at outside the UI.
        Set(windows[WinNames.TopHUD], "Camera2D", app.MainCamera);
        Set(((DummyBuildingWin)windows[WinNames.BuildingWin]).idolNamePanel, "AttachPos", building.IdolRoom.UIPositionLT);
    }

    // The building: its special floors stacked around the regular ones (which the game adds under
    // the floor root from floor 1 at height 0 upward), the trophy and the ad billboard.
    static void BuildBuilding(Building building)
    {
        float storey = Constants.FloorHeight + Constants.FloorUIHeight;
        float top = (Constants.DefaultFloor - 1) * storey;
        Place(building.UnderGround, -2f * storey);
        Place(building.Lobby, -storey);
        Place(building.IdolRoom, top);
        Place(building.Roof, top + storey);
        building.BizTrophy.transform.localPosition = new Vector3(-2f, top + storey, 0f);

        // One billboard on the roof; custom ads are shown on it by their position 0.
        GameObject board = Child(building.transform, "AdButton");
        board.transform.localPosition = new Vector3(2f, top + storey, 0f);
        ADLinkButton ad = board.AddComponent<ADLinkButton>();
        Set(ad, "Renderer", board.AddComponent<SpriteRenderer>());
        Set(ad, "MyCollider", board.AddComponent<BoxCollider2D>());
        building.AdButtons.Add(ad);
    }

    static void Place(Floor floor, float y)
    {
        floor.transform.localPosition = new Vector3(0f, y, 0f);
        Prefabs.LayOutFloor(floor);
    }
}
