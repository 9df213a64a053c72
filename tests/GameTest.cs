// Each test starts from a clean engine and clean game statics; tests run one at a time.
using System;
using System.IO;
using ExitGames.Client.Photon;
using GameS;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Host.Reset();
        Application.dataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"))).FullName;
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        Screen.resolutions = new[] { new Resolution { width = 1280, height = 720, refreshRate = 60 }, new Resolution { width = 1920, height = 1080, refreshRate = 60 } };
        Screen.currentResolution = Screen.resolutions[1];
        GameS.Scene.IsPhoton = GameS.Scene.isGameUI = false;
        GameManager.Instance = null;
        GameSettingsManager.currentGameLanguage = GameLanguage.Ru;
        GameNetworkManager.playerRole = PlayerType.Human;
        PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = null;
        Scenes.Register();
    }

    // Loads a scene as the engine does and runs it for a few frames.
    protected static void Load(string scene, float seconds = 0.1f)
    {
        SceneManager.LoadScene(scene);
        Host.Run(seconds);
    }

    // This client, `nickName`, makes a two-player room with these roles and map and, as its master, loads the map
    // from LoadingScene as the menu's start does; the other player has not joined yet.
    protected static GameNetworkManager LoadMatch(string nickName, string human, string dog, string map = "NightGameScene MP")
    {
        GameS.Scene.IsPhoton = true;
        PhotonNetwork.NickName = nickName;
        PhotonNetwork.ConnectUsingSettings();
        Host.Run(0.04f);
        PhotonNetwork.CreateRoom("1", new RoomOptions { MaxPlayers = 2, CustomRoomProperties = new Hashtable { { "Human", human }, { "Dog", dog }, { "Map", map } } });
        Host.Run(0.04f);
        Host.Build(Scenes.Audio);
        GameS.Scene.PhotonLoadScene();
        Host.Run(0.1f);
        return (GameNetworkManager)GameManager.Instance;
    }

    public void Dispose()
    {
        Assert.Empty(Host.Errors);
        Directory.Delete(Application.dataPath, true);
    }
}
