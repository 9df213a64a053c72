/*
 * Two kinds of openable interactive, Helf and Door, numbered 0 and 1.
 */
using GameS;

namespace GameS
{
    public enum OpenInteractiveType
    {
        Helf,
        Door
    }
}
