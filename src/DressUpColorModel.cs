/*
 * Stores keyed RGB colour entries in a collection singleton and turns them into Unity colours for
 * dress-up labels and chat bubble text.
 */
using UnityEngine;

public class DressUpColorInfo
{
    public string key;
    public int R, G, B;
    public DressUpColorInfo()
    { }


}

public class DressUpColorModel : CollectionSingleton<DressUpColorModel, DressUpColorInfo, string>
{
    public DressUpColorModel()
    {
    }
    protected override int indexerFieldID
    {

        get { return 1; }
    }

    public Color GetColor(string key)
    {
        if (_informations.ContainsKey(key))
        {
            return new Color(_informations[key].R / 255f, _informations[key].G / 255f, _informations[key].B / 255f);
        }
        return Color.white;
    }
}
