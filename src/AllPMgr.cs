/// <summary>
/// Singleton manager whose methods all have empty bodies; isOn always returns false.
/// </summary>
internal class AllPMgr : Singleton<AllPMgr>
{
    public void inputKey(int key, object o)
    {

    }

    public bool isOn()
    {
        return false;
    }

    public void changeNotes(int level)
    {

    }

    public void update()
    {

    }

    public void space()
    {

    }
}
