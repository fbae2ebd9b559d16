using System;

/// <summary>
/// One kind of doll: its name, the chance that it stays in the claw, and its description clips.
/// </summary>
[Serializable]
public class DollData
{
    public string Name;

    // 0 to 1: the chance that a grabbed doll stays in the claw.
    public float SuccessRate = 1;

    // Its colour clip in AudioPlyer.describeAudios, 0 for none.
    public int ColorAudioIndex;

    // Its kind's clip, counted from 1.
    public int TypeAudioIndex = 1;
}
