// Starts the game as the engine would: MainMenuScene, then Play Solo into MissionMenuScene, its accept, and a walk of the spawned player.
using System;
using System.IO;
using System.Linq;
using GameS;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;

// CreateDirectory returns the folder even when it already exists, so reruns reuse the same
// temporary data path. Streaming assets are read from beside the executable.
Application.dataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-example")).FullName;
Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
Screen.resolutions = new[] { new Resolution { width = 1280, height = 720, refreshRate = 60 }, new Resolution { width = 1920, height = 1080, refreshRate = 60 } };
// Index 1 makes 1920 × 1080 the current resolution.
Screen.currentResolution = Screen.resolutions[1];
// The scene builders must be registered before LoadScene asks for a scene by name.
Scenes.Register();
SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine($"Loaded scene: {scene.name} ({mode})");

SceneManager.LoadScene("MainMenuScene");
// After each load or click, Host.Run advances time before the state is read and printed.
Host.Run(0.3f);
MainMenuManagerData menu = MainMenuManager.Instance.data;
Console.WriteLine($"Photon: {PhotonNetwork.NetworkClientState}, region {PhotonNetwork.CloudRegion}, region dropdown shows {menu.regionDropdown.captionText.text}");
Console.WriteLine($"Connecting screen shown: {menu.connectingToServersScreen.activeSelf}, music: {AudioManager.Instance.musicSource.clip}");
foreach (var button in menu.multiplayerBtns) Console.WriteLine($"  button {button.name}: interactable {button.interactable}");
Console.WriteLine("  button PlaySolo: clicked");

MainMenuManager.Instance.OnClick_PlaySolo();
Host.Run(0.3f);
Console.WriteLine($"Mission menu: human object {MissionData.humanObjectName}, dog object {MissionData.dogObjectName}, house {MissionData.houseID}");
Console.WriteLine("  button AcceptMission: clicked");

UnityEngine.Object.FindObjectOfType<MissionMenuManager>().OnClick_AcceptMission();
Host.Run(0.3f);
Console.WriteLine($"Mission: {MissionsManager.Instance.currentMission}: {GameUIManager.Instance.data.missionText.text}");
PlayerController player = LevelManager.Instance.data.Players[0].GetComponent<PlayerController>();
Vector3 start = player.transform.position;
// The Vertical axis is held at 1 for one second of run time, then released. The distance from the
// start position shows how far the player moved.
Input.SetAxis("Vertical", 1);
Host.Run(1);
Input.SetAxis("Vertical", 0);
string ais = string.Join(", ", UnityEngine.Object.FindObjectsOfType<AI_Object>().Select(ai => $"{ai.name} at {ai.transform.position} heading to {ai.GetComponent<UnityEngine.AI.NavMeshAgent>().destination}"));
Console.WriteLine($"Player: {player.playerType}, walked {Vector3.Distance(start, player.transform.position):0.0} m under input; patrolling: {ais}");
// The number of errors the host collected during the whole run.
Console.WriteLine($"Errors: {Host.Errors.Count}");
