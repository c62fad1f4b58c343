/*
 * Declares QTELibraryMode, a CollectionSingleton over QTELibrary records with int as its key type
 * argument and indexerFieldID 1. Both handler overrides only return or call the base
 * implementation, adding no behaviour.
 */
using UnityEngine;

public class QTELibraryMode:CollectionSingleton<QTELibraryMode, QTELibrary, int>
{
    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }

    protected override bool OnInformationHanlder(QTELibrary information)
    {
        return base.OnInformationHanlder(information);
    }

    protected override void AllInformationHanlder()
    {
        base.AllInformationHanlder();
    }
}

public class QTELibrary
{
    /// <summary>
    /// 表ID
    /// </summary>
    public int id;

    /// <summary>
    /// Load到内存后那么类型
    /// </summary>
    public int type = 0;

    public string arrange;
}
