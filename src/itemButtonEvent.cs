/*
 * Grid item handlers that call the FileBrowser singleton: buttonEvent opens the subdirectory whose
 * index follows '|' in the item's name, and backButton moves to the parent folder.
 */
using UnityEngine;

public class itemButtonEvent : MonoBehaviour {

    protected FileBrowser m_fileBrowser;

	private void buttonEvent()
    {
        //The clicking object gameObject name = gridItem|*  
        string[] Strarray = this.transform.gameObject.name.Split('|');

        // For gridItem|3 this gives 3; int.Parse throws if no number follows '|'.
        int index = int.Parse(Strarray[1]);

        //jump into next Director
        FileBrowser.GetInstance().CurrentDirectoryWith(index);
    }

    private void imageEvent()
    {
    }

	private void backButton()
	{
		FileBrowser.GetInstance().backCurrentDirectoryWith();
	}


	public void test()
	{
	}
}
