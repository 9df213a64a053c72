/*
 * Collects the child Areas and gives out per-type random delays and each area's active waypoints
 * for Human or Dog AIs. SetAreaDelayTime refreshes the area list itself. GetWayPoints reads
 * data.areas as last filled, so it depends on an earlier SetAreaDelayTime call or on data set
 * elsewhere.
 */
using System;
using System.Collections.Generic;
using GameS;
using UnityEngine;

namespace GameS
{
    public class AreasManager : MonoBehaviour
    {
        public AreasManagerData data;
        
        private void GetAreas() => data.areas = GetComponentsInChildren<Area>();

        public void SetAreaDelayTime(AI_ObjectType type)
        {
            GetAreas();
            // A 12-second budget is split across the areas. Every area but the last takes a random
            // 1 to half of what remains, and the last takes the rest. Example with three areas: 4
            // leaves 8, then 3 leaves 5, and the last gets 5. A single area gets all 12.
            float  time = 12;
            for (int i = 0; i < data.areas.Length; i++)
            {
                float delay;
                
                if (i >= data.areas.Length - 1) delay = time;
                else
                {
                    delay = UnityEngine.Random.Range(1f, time / 2);
                    time = time - delay;
                }
                
                switch (type)
                {
                    case AI_ObjectType.Human:
                        data.areas[i].data.humanDelayTime = delay;
                        break;
                    case AI_ObjectType.Dog:
                        data.areas[i].data.dogDelayTime = delay;
                        break;
                }
            }
        }

        public List<AreaWayPoint> GetWayPoints(AI_ObjectType type)
        {
            List<AreaWayPoint> wayPoints = new List<AreaWayPoint>();
           
            switch (type)
            {
                case AI_ObjectType.Human:
                    for (int i = 0; i < data.areas.Length; i++)
                    {
                        if (data.areas[i].data.humanWayPoint.isActive) 
                            wayPoints.Add(data.areas[i].data.humanWayPoint); 
                    }
                    break;
                case AI_ObjectType.Dog:
                    for (int i = 0; i < data.areas.Length; i++)
                    {
                        if (data.areas[i].data.dogWayPoint.isActive) 
                            wayPoints.Add(data.areas[i].data.dogWayPoint); 
                    }
                    break;
            }

            return wayPoints;
        }

    }
}
