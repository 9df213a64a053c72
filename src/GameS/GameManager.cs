/*
 * Base game manager for a Photon PUN scene, reached through a static Instance set in Awake. It
 * also declares the enums for language, missions, multiplayer mode and end conditions. EndGame
 * clears isGame and passes the condition to GameUIManager.Instance, so that singleton must exist
 * before any game ends.
 */
using UnityEngine;
using Photon.Pun;
using ExitGames.Client.Photon;
using DG.Tweening;
using Photon.Realtime;
using GameS;

namespace GameS
{
    public class GameManager : MonoBehaviourPunCallbacks
    {
        public static GameManager Instance;
        public bool isPause;
        public bool isGame;

        protected virtual void Awake()
        {
            // Each Awake overwrites Instance, so the manager that wakes last wins. A subclass
            // overriding Awake must call base.Awake to keep Instance set.
            Instance = this;
        }

        public virtual void EndGame(GameEndCondition condition)
        {
            // Cleared before the UI call, so isGame is already false while OnGame_End runs.
            isGame = false;
            GameUIManager.Instance.OnGame_End(condition);
        }
    }

    public enum GameLanguage
    {
        Ru,
        Eng
    }

    public enum MissionNames
    {
        Meeting_RIV,
        FindProofs_RIV,
        Escape_RIV,
        Infiltrate_the_house_SIN,
        Take_a_pets_place_SIN,
        Find_DoorKey_Night_SIN,
        Infiltrate_in_suspect_room_SIN,
        Find_something_strange_SIN,
        Find_a_book_SIN,
        Find_out_what_that_means_SIN,
        Dig_burial_SIN,
        Try_to_open_safe_SIN,
        Find_combination_SIN,
        Open_safe_SIN,
        Find_out_what_the_key_is_SIN,
        Break_a_rusted_lock_SIN,
        Enter_basement_SIN,
        Return_to_base_SIN,
        Collect_mushrooms_VAC,
        Kill_enemy_VAC
    }

    public enum MultiplayerGameMode
    {
        PlayerVsPlayer,
        PlayersVsAI
    }

    public enum GameEndCondition
    {
        Human_Win,
        Dog_Win,
        Player_Leave,
        SingleGame_End
    }
}
