/*
 * Describes one serializable row of super team gift settings and exposes all rows through a
 * CollectionSingleton keyed by int, whose indexer field ID is set to 2.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SuperTeamGiftModelInfo
{
    public byte id;
    public int productId;
    public byte scoreFactor;
    public short scoreEarn;
    public byte bannerType;
    public string bannerLanguage;
    public byte speakerFlag;
    public string speakerLanguage;
    public byte animationFlag;
    public string animationName;
    public int animationTime;
    public string animationContent;
    public string description;
    public short restrictNumber;
    public byte restrictFlag;
}

[System.Serializable]
public class SuperTeamGiftModel : CollectionSingleton<SuperTeamGiftModel, SuperTeamGiftModelInfo, int>
{
    protected override int indexerFieldID
    {
        get
        {
            return 2;
        }
    }
}
