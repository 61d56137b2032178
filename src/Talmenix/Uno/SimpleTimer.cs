namespace Talmenix.Uno
{
    /// <summary>
    /// The timer held by SimpleTimerMono.Core. The game only names the type (nothing creates a
    /// timer or calls one), so it has no members.
    /// </summary>
    public class SimpleTimer
    {
    }
}
