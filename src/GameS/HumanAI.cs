/*
 * An AI_Object subclass that adds a HumanAIData field to the base.
 */
using DG.Tweening;
using UnityEngine;

namespace GameS
{
    public class HumanAI : AI_Object
    {
        public HumanAIData humanData;
    }
}
