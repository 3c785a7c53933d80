/*
 * Serializable so Unity serializers such as JsonUtility can fill these public fields by name.
 */
using System;

[Serializable]
public class DailyChallengeData
{
    public string date;
    public int id;
    public DCLevelModel[] words;
}
