// Each test starts from a clean engine and clean game statics; tests run one at a time.
using System;
using System.IO;
using GameS;
using Photon.Pun;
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

    public void Dispose()
    {
        Assert.Empty(Host.Errors);
        Directory.Delete(Application.dataPath, true);
    }
}
