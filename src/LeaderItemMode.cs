/// <summary>
/// Two leader item modes: Avatar is 0 and Shower is 1.
/// </summary>
public enum LeaderItemMode { Avatar, Shower }
