/*
 * An AI_Object subclass that adds nothing to the base behaviour.
 */
using UnityEngine;

namespace GameS
{
    public class DogAI : AI_Object
    {
    }
}
