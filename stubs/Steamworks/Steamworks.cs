// Stand-in for Steamworks.NET and its SteamManager: a sign-in service is not rebuilt.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized => Steamworks.SteamHost.Initialized;
    public static Sprite GetSmallAvatar(Steamworks.CSteamID id) => new Sprite("avatar " + id);
}

namespace Steamworks
{
    public struct CSteamID
    {
        public ulong m_SteamID;
        public CSteamID(ulong id) { m_SteamID = id; }
        public override string ToString() => m_SteamID.ToString();
    }

    public enum ELobbyType { k_ELobbyTypeFriendsOnly }

    public struct LobbyCreated_t { public ulong m_ulSteamIDLobby; }
    public struct GameLobbyJoinRequested_t { public CSteamID m_steamIDLobby; }
    public struct GameRichPresenceJoinRequested_t { }

    public class Callback<T>
    {
        public static Callback<T> Create(Action<T> handler)
        {
            SteamHost.Register(handler);
            return new Callback<T>();
        }
    }

    public static class SteamHost
    {
        public static bool Initialized = true;
        public static string PersonaName = "Player";
        public static readonly HashSet<string> Achievements = new HashSet<string>();
        public static readonly List<CSteamID> InviteDialogs = new List<CSteamID>();
        static readonly Dictionary<Type, List<Delegate>> handlers = new Dictionary<Type, List<Delegate>>();
        internal static ulong lobbies;

        static SteamHost()
        {
            Host.Resetting += () =>
            {
                Initialized = true;
                PersonaName = "Player";
                Achievements.Clear();
                InviteDialogs.Clear();
                handlers.Clear();
                lobbies = 0;
            };
        }

        internal static void Register<T>(Action<T> handler)
        {
            if (!handlers.TryGetValue(typeof(T), out var list)) handlers[typeof(T)] = list = new List<Delegate>();
            list.Add(handler);
        }

        public static void Post<T>(T callbackData)
        {
            if (!handlers.TryGetValue(typeof(T), out var list)) return;
            list.RemoveAll(d => d.Target is UnityEngine.Object o && o == null);
            foreach (Action<T> h in list.ToArray()) h(callbackData);
        }
    }

    public static class SteamMatchmaking
    {
        public static void CreateLobby(ELobbyType type, int maxMembers)
        {
            // Handlers run inside this call, whereas Steamworks answers later through its
            // callbacks; each lobby id is a fixed base plus a rising counter.
            SteamHost.Post(new LobbyCreated_t { m_ulSteamIDLobby = 109775240000000000UL + ++SteamHost.lobbies });
        }
    }

    public static class SteamUser
    {
        public static CSteamID GetSteamID() => new CSteamID(76561198000000001UL);
    }

    public static class SteamFriends
    {
        public static string GetPersonaName() => SteamHost.PersonaName;
        /// <summary>
        /// Only records the lobby; no overlay opens.
        /// </summary>
        public static void ActivateGameOverlayInviteDialog(CSteamID lobby) => SteamHost.InviteDialogs.Add(lobby);
    }

    public static class SteamUserStats
    {
        // Throws without Steam, as Steamworks.NET does.
        public static bool SetAchievement(string name)
        {
            if (!SteamHost.Initialized) throw new InvalidOperationException("Steamworks is not initialized.");
            SteamHost.Achievements.Add(name);
            return true;
        }
    }
}
