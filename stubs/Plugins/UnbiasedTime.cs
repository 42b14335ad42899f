// Stand-in for the UnbiasedTime plug-in (a clock guarded against device clock changes); not the real thing.
// Gives this machine's local time, shifted by Offset, which only the host or a test sets.
using System;

public class UnbiasedTime
{
    public static TimeSpan Offset = TimeSpan.Zero;

    public static readonly UnbiasedTime Instance = new UnbiasedTime();

    public DateTime Now()
    {
        return DateTime.Now + Offset;
    }
}
