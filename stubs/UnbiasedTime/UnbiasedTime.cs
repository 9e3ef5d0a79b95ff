// Stand-in for the UnbiasedTime plugin: a time source that reads the machine's clock.
using System;

public class UnbiasedTime
{
    private static readonly UnbiasedTime _instance = new UnbiasedTime();

    public static UnbiasedTime Instance { get { return _instance; } }

    public DateTime Now() { return DateTime.Now; }
}
