/*
 * Kinds of AI character, Human and Dog, numbered 0 and 1 in that order.
 */
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using Photon.Pun;
using GameS;

namespace GameS
{
    public enum AI_ObjectType
    {
        Human,
        Dog
    }
}
