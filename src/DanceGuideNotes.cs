/*
 * Guide note setup: a fresh normal notes object, initialised with 1 and 6.
 */
using UnityEngine;
using MyJSON;

public class DanceGuideNotes : DanceNotes
{
    protected override void InitData(object[] args)
    {
        danceNotesAbstract = new DanceNotesNormal();

        danceNotesAbstract.InitData(1, 6);
    }
}
