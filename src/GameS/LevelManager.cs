/*
 * Sets up the chosen house when the scene wakes and hands out its waypoints and area delays to AI
 * code. Awake must keep its order: InitLevel activates the house indexed by MissionData.houseID
 * and takes its areas manager, which SetuAreas and LoadWayPoints then use. FixedUpdate also
 * advances a level clock of minutes and seconds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameS
{
    public class LevelManager : MonoBehaviour
    {
        public static LevelManager Instance;
        public LevelManagerData data;


        void Awake()
        {
            Instance = this;

            InitLevel();
            SetuAreas();
            LoadWayPoints();
            SetupAI();
        }


        void InitLevel()
        {
            // houseID, which the mission menu sets, indexes data.houses directly, so it must be in
            // range.
            data.houses[MissionData.houseID].ActivateHouse();
            data.areasManager = data.houses[MissionData.houseID].AreasManager;
        }

        void SetuAreas()
        {
            data.areasManager.SetAreaDelayTime(AI_ObjectType.Human);
            data.areasManager.SetAreaDelayTime(AI_ObjectType.Dog);
        }

        void LoadWayPoints()
        {
            data.humanWayPoints = data.areasManager.GetWayPoints(AI_ObjectType.Human);
            data.dogWayPoints = data.areasManager.GetWayPoints(AI_ObjectType.Dog);
        }


        void SetupAI()
        {            

        }


        public void SpawnPlayers()
        {
            // Only the first entry in Players is activated.
            data.Players[0].SetActive(true);
        }

        public List<AreaWayPoint> GetWayPoints(AI_ObjectType type)
        {
            List<AreaWayPoint> output = new List<AreaWayPoint>();
            List<AreaWayPoint> input = new List<AreaWayPoint>();

            switch(type)
            {
                case AI_ObjectType.Human:
                    // Copies the stored list, so the removals below leave the level's waypoints
                    // untouched.
                    input = new List<AreaWayPoint>(data.humanWayPoints);
                    break;
                case AI_ObjectType.Dog:
                    input = new List<AreaWayPoint>(data.dogWayPoints);
                    break;
            }

            int r = 0;

            // Moving a random remaining element to the output until none are left gives a random
            // order: [A, B, C] might pick index 1 (B), then 0 (A), then C. A type without a case
            // returns an empty list.
            while(input.Count > 0)
            {
                r = Random.Range(0, input.Count);

                output.Add(input[r]);
                input.RemoveAt(r);
            }

            return output;
        }

        public float GetAreaDelay(int areaID, AI_ObjectType type)
        {
            // NaN is returned for a type without a case; areaID must be a valid index into areas.
            float output = float.NaN;

            switch(type)
            {
                case AI_ObjectType.Human:
                    output = data.areasManager.data.areas[areaID].data.humanDelayTime;
                    break;
                case AI_ObjectType.Dog:
                    output = data.areasManager.data.areas[areaID].data.dogDelayTime;
                    break;
            }

            return output;
        }




        ///////////////////
        //LEVEL TIME UPDATE
        ///////////////////

        void LevelTimeUpdate()
        {
            // Called from FixedUpdate, where Time.deltaTime gives the fixed step.
            data.levelTimeSeconds += Time.deltaTime;

            // Past 60 seconds the clock goes back to 0, dropping any fraction over 60, and minutes
            // wrap from 12 to 0, so minutes stay in 0 to 12.
            if(data.levelTimeSeconds > 60)
            {
                data.levelTimeSeconds = 0;
                data.levelTimeMinutes++;

                if(data.levelTimeMinutes > 12)
                    data.levelTimeMinutes = 0;

            }
        }

        void FixedUpdate()
        {
            LevelTimeUpdate();
        }
    }
}
