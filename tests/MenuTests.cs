using System.Linq;
using GameS;
using Photon.Pun;
using Photon.Realtime;
using Steamworks;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    MainMenuManagerData Menu => MainMenuManager.Instance.data;

    [Fact]
    public void MainMenuStartConnectsAndShowsRegion()
    {
        Load("MainMenuScene");
        Assert.Equal("mainMenuMusicClip", AudioManager.Instance.musicSource.clip.name);
        Assert.True(AudioManager.Instance.musicSource.isPlaying);
        Assert.Contains("welcome_ach", SteamHost.Achievements);
        Assert.Equal(ClientState.JoinedLobby, PhotonNetwork.NetworkClientState);
        Assert.All(Menu.multiplayerBtns, b => Assert.True(b.interactable));
        Assert.False(Menu.connectingToServersScreen.activeSelf);
        Assert.Equal("EU", Menu.regionDropdown.captionText.text);
        Assert.Equal(1, Menu.regionDropdown.value);
    }
}
