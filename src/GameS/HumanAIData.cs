/*
 * A serializable struct with no fields, so it carries no data.
 */
namespace GameS
{
    [System.Serializable]
    public struct HumanAIData
    {
    }
}
