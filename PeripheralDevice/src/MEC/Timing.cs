/*
 * Declares two option sets: three debug info modes and four singleton behaviors.
 */
namespace MEC
{
    public enum DebugInfoType
    {
        None = 0,
        SeperateCoroutines = 1,
        SeperateTags = 2,
    }

    public enum SingletonBehavior
    {
        Abort = 0,
        Overwrite = 1,
        Wait = 2,
        AbortAndUnpause = 3,
    }
}
