using System;

/// <summary>What an upgrade costs in the two level currencies.</summary>
[Serializable]
public struct Price
{
    public int pc;
    public int sc;
}

/// <summary>A daily reward in the two level currencies, as the level config on the server gives it.</summary>
[Serializable]
public class Reward
{
    public int pc;
    public int sc;
}
